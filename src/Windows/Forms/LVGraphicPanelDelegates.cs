namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Left button pressed on an area of a graphic panel, at x, y, with the drawables of its
    /// main area.
    /// </summary>
    internal delegate void ObjectClick(object sender, int x, int y, LVGraphicDrawable[] objs);

    /// <summary>
    /// Mouse moved with the left button down on an area of a graphic panel.
    /// </summary>
    internal delegate void ObjectMove(object sender, int x, int y);

    /// <summary>
    /// Left button released on an area of a graphic panel.
    /// </summary>
    internal delegate void ObjectMouseUp();
}
