namespace RaltaLia.Settings
{
    /// <summary>
    /// RemoveElementHandler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void RemoveElementHandler(object sender, OnRemoveEventArgs e);
}
