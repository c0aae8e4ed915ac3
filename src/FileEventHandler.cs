/*
 * Callback signature for file events that pass FileEventArgs data.
 */
namespace RaltaLia
{
    internal delegate void FileEventHandler(object sender, FileEventArgs e);
}
