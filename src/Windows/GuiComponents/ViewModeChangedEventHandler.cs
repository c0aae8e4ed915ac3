namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Raised by LVInteractiveDisplayPanel each time its mouse mode is set.
	/// </summary>
	internal delegate void ViewModeChangedEventHandler(object sender, LVInteractiveDisplayPanel.MouseMode mode);
}
