/*
 * Delegate with the same shape as IValidator.Validate, taking a value and a SettingModifier.
 */
namespace RaltaLia.Settings
{
    delegate object ValidateOperation(object obj, SettingModifier modifier);

}
