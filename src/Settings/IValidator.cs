namespace RaltaLia.Settings
{
    /// <summary>
    /// Interface used for Validation value
    /// </summary>
    interface IValidator
    {
        /// <summary>
        /// Do validation
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="modifier"></param>
        /// <returns></returns>
        object Validate(object obj, SettingModifier modifier);

    }
}
