namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// The kind of mouse action an interaction with a drawing object was.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	internal enum MouseEvent
	{
		MouseDown,
		MouseUp,
		DoubleClick
	}
}
