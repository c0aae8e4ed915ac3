using System.Drawing;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// A bitmap with an optional rectangular frame. Location and size are always taken directly as
    /// drawing coordinates.
    /// </summary>
    class LVGraphicImage : LVGraphicDrawable
    {
        protected bool usePixelUnits;
        protected bool drawFrame;

        protected Bitmap image;

        protected PointF location;
        protected SizeF size;


        public LVGraphicImage()
        {
            // Size starts at 0 by 0, so nothing visible is drawn until Size is set. Location and
            // size are drawing coordinates, so the image is drawn unless UsePixelUnits is cleared.
            usePixelUnits = true;
            location = new PointF(0, 0);

            size = new SizeF(0, 0);
        }

        #region Properties set / get
        public bool UsePixelUnits
        {
            get
            {
                return usePixelUnits;
            }
            set
            {
                usePixelUnits = value;
            }
        }

        public bool DrawFrame
        {
            get
            {
                return drawFrame;
            }
            set
            {
                drawFrame = value;
            }
        }

        public Bitmap Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        public System.Drawing.PointF Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }

        public System.Drawing.SizeF Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }
        #endregion

        /// <summary>
        /// The method that draws the image (and the frame)
        /// </summary>
        /// <param name="g">Graphic object used to draw the image</param>
        public override void Draw(Graphics g)
        {
            // Draw the image as is if the image exists
           if (image != null)
           {
               // If the user demands it, display the image as is it if its location and size are given in pixels
               if (usePixelUnits)
               {
                    // The image is drawn only when pixel units are selected. Otherwise only the
                    // frame, if enabled, is drawn.
                    g.DrawImage(image, location.X, location.Y, size.Width, size.Height);
               }

               // If the user demands it, display the frame
               if (drawFrame)
               {
                    // The lock serialises use of the shared pen with other code that locks on it.
                    lock (mPen)
                    {
                        // The frame is drawn only when an image is set, and it uses the same
                        // rectangle as the image.
                        g.DrawRectangle(mPen, location.X, location.Y, size.Width, size.Height);
                    }
               }
           }

            base.Draw(g);
        }
    }

}
