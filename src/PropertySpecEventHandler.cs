namespace RaltaLia
{
    /// <summary>
    /// Same sender-and-arguments shape as FileEventHandler, carrying PropertySpecEventArgs.
    /// </summary>
    internal delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
