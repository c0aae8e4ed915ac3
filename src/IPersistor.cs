/*
 * Contract for opening, closing, reading by key, and writing stored values.
 */
namespace RaltaLia
{
    internal interface IPersistor
    {
        object Open();

        void Close();

        object Read(object key);

        void Write(object val);
    }
}
