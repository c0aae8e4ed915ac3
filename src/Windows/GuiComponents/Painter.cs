using System.Windows.Forms;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// The paint routine a display panel runs from OnPaint.
	/// </summary>
	internal delegate void Painter(PaintEventArgs e);
}
