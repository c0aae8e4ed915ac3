/*
 * Contract for an initialization step that returns an integer result.
 */
namespace RaltaLia
{
    internal interface IInitializable
    {
        int Initialize();
    }
}
