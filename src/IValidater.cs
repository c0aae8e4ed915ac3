/*
 * Contract that checks an untyped value and reports pass or fail.
 */
namespace RaltaLia
{
    internal interface IValidater
    {
        bool Validate(object val);
    }
}
