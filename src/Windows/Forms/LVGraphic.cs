using System.Drawing;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// The basic graphic screen. It does nothing more than what is done by it's parent, LVGraphicDrawable.
    /// </summary>
    internal class LVGraphic : LVGraphicDrawable
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public LVGraphic()
        {
        }

        #endregion   

        /// <summary>
        /// Draw of graphic
        /// </summary>
        /// <param name="g">The graphic element where to paint</param>
        [System.Runtime.InteropServices.ComVisible(true)]
        public override void Draw(Graphics g)
        {
            // All drawing is left to LVGraphicDrawable; this class adds nothing on top.
            base.Draw(g);
        }

        /// <summary>
        /// Method used when a display draw is desired
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void OnDisplayDraw()
        {
        }

        /// <summary>
        /// Method used when a display resize is desired
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public void OnDisplayResize()
        {
        }
    }
}
