using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Descripción breve de LVAntiFlickerPanel.
	/// </summary>
	internal class LVAntiFlickerPanel : System.Windows.Forms.Panel
	{
		public LVAntiFlickerPanel() : base()
		{
			// Needed or flickering will be very apparent when the BackgroundImage is set
			// ne-pas-effacer-le-fond-quand-on-peut-lafficher-directement dasn-le-controle (only apply drawing operation if the values is different from the last one):
			SetStyle(ControlStyles.ResizeRedraw, true);
			// DoubleBuffer works together with AllPaintingInWmPaint and UserPaint. The background
			// erase is skipped, and each paint is drawn off-screen and then copied in one step.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.UserPaint,true);
		}
	}
}
