using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// The PictureBox Class derivated to have a smoother image drawing
    /// </summary>
    /// <seealso cref="System.Windows.Forms.PictureBox"/>
    internal class LVSmoothImage : PictureBox
    {

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.PictureBox.Paint" /> event.
        /// </summary>
        /// <param name="pe">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // These settings must be made before base.OnPaint draws the image with this Graphics.
            // They favour smooth scaling and edges over drawing speed.
            pe.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            pe.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            pe.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            base.OnPaint(pe);
        }
    }
}
