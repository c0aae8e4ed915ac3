namespace RaltaLia.Settings
{
    /// <summary>
    /// InsertComplete
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void InsertComplete(object sender, OnInsertEventArgs e);
}
