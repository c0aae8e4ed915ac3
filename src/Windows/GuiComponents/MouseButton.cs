namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// The mouse button an interaction with a drawing object came from.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	internal enum MouseButton
	{
		Left,
		Middle,
		Right
	}
}
