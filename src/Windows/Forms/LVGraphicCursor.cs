using System;
using System.Drawing;
using System.Runtime.InteropServices;
namespace RaltaLia.Windows.Forms
{
    /// <summary>
    ///     Graphic cursor that can be use to measure a position on an axis
    /// </summary>
    [ComVisible(true)]
    internal class LVGraphicCursor : LVGraphicDrawable
    {
        /// <summary>
        ///     Cursor orientation enumeration
        /// </summary>
        [ComVisible(true)]
        public enum CursorOrientation
        {
            /// <summary>
            ///     Horizontal
            /// </summary>
            [ComVisible(true)]
            Horizontal = 0,
            /// <summary>
            ///     Vertical
            /// </summary>
            [ComVisible(true)]
            Vertical = 1
        }
        #region ComEvents
        /// <summary>
        ///     Fire when the cursor value or position change
        /// </summary>
        [method: ComVisible(true)]
        public event EventHandler PositionChanged;
        #endregion
        #region Members

        /// <summary>
        ///     Triangle color from cursor
        /// </summary>
        protected Color mTriangleColor;
        /// <summary>
        ///     Triangle pen
        /// </summary>
        protected Pen mTrianglePen;
        /// <summary>
        ///     Indicates if triangle are displayed in both end of the cursor
        /// </summary>
        protected bool mTriangles;
        /// <summary>
        ///     Cursor position
        /// </summary>
        protected float mPosition;
        /// <summary>
        /// Cursor width in pixel. (If Wide Cursor property is true);
        /// </summary>
        protected float mCursorWidth;
        /// <summary>
        ///     Wide brush
        /// </summary>
        protected SolidBrush wideBrush;
        /// <summary>
        ///     Cursor orientation
        /// </summary>
        protected CursorOrientation mOrientation;
        /// <summary>
        ///     Axis which the position will change with
        /// </summary>
        protected LVGraphicAxis mAxis;
        /// <summary>
        ///     Paint a wide cursor
        /// </summary>
        protected bool mWideCursor;
        #endregion
        /// <summary>
        ///     Create new instance
        /// </summary>
        public LVGraphicCursor()
        {
            // Both end triangles are drawn by default, and the band is 20 pixels wide once
            // WideCursor is turned on.
            mTriangles = true;
            mCursorWidth = 20;
            mTrianglePen = new Pen(Color.Black, 1);
            mTriangleColor = Color.Black;
            mOrientation = CursorOrientation.Vertical;
            // The band colour is taken from the base pen at construction with alpha fixed at 128,
            // so changing the pen colour later does not recolour the band; use WideBandColor for
            // that.
            wideBrush = new SolidBrush(Color.FromArgb(128, mPen.Color));
        } //New
        /// <summary>
        /// The finalizer disposes the triangle pen and band brush, so nothing may use them once the
        /// cursor has been collected.
        /// </summary>
        ~LVGraphicCursor()
        {
            mTrianglePen.Dispose();
            wideBrush.Dispose();
        } //~

        #region Properties
        /// <summary>
        /// Property wich define which axis the cursor will be measure on
        /// </summary>
        [ComVisible(true)]
        public LVGraphicAxis Axis
        {
            [ComVisible(true)]
            get { return mAxis; }
            [ComVisible(true)]
            set
            {
                // No position is recomputed here; the new axis only affects the next Draw, which
                // requires a non-null axis.
                mAxis = value;
            }
        } //Axis

        /// <summary>
        /// Cursor position
        /// </summary>
        [ComVisible(true)]
        public float Position
        {
            [ComVisible(true)]
            get { return mPosition; }
            [ComVisible(true)]
            set
            {
                // PositionChanged fires on every assignment, even when the new value equals the
                // old one.
                mPosition = value;
                if (PositionChanged != null)
                    PositionChanged(this, new EventArgs());
            }
        } //Position

        /// <summary>
        ///     Get or Set the TriangleColor of the cursor
        /// </summary>
        [ComVisible(true)]
        public Color TriangleColor
        {
            [ComVisible(true)]
            get { lock (mTrianglePen) { return mTrianglePen.Color; } }
            [ComVisible(true)]
            set { lock (mTrianglePen) { mTrianglePen.Color = value; } }
        } //TriangleColor

        /// <summary>
        ///     Get or Set the wide color of the cursor
        /// </summary>
        [ComVisible(true)]
        public Color WideBandColor
        {
            [ComVisible(true)]
            get { lock (wideBrush) { return wideBrush.Color; } }
            // Alpha is forced to 128 so the band stays half transparent over the curves; any alpha
            // passed in is dropped.
            [ComVisible(true)]
            set { lock (wideBrush) { wideBrush.Color = Color.FromArgb(128, value); } }
        } //WideBandColor

        /// <summary>
        ///     Get or Set if the cursor will display triangles at both ends
        /// </summary>
        [ComVisible(true)]
        public bool DrawTriangles
        {
            [ComVisible(true)]
            get { return mTriangles; }
            [ComVisible(true)]
            set { mTriangles = value; }
        } //DrawTriangles

        /// <summary>
        ///     Get or Set the orientation of the cursor
        /// </summary>
        [ComVisible(true)]
        public CursorOrientation Orientation
        {
            [ComVisible(true)]
            get { return mOrientation; }
            [ComVisible(true)]
            set { mOrientation = value; }
        } //Orientation

        /// <summary>
        ///     Rather the cursor is wide or not
        /// </summary>
        [ComVisible(true)]
        public bool WideCursor
        {
            [ComVisible(true)]
            get { return mWideCursor; }
            [ComVisible(true)]
            set { mWideCursor = value; }
        } //WideCursor
        /// <summary>
        /// Cursor width in pixel. (If Wide Cursor property is true);
        /// </summary>
        [ComVisible(true)]
        public float CursorWidth
        {
            [ComVisible(true)]
            get { return mCursorWidth; }
            [ComVisible(true)]
            set { mCursorWidth = value; }
        } //CursorWidth
        #endregion

        #region Methodes
        /// <summary>
        ///     Draw this cursor
        /// </summary>
        /// <param name="g">Graphic used to draw this cursor</param>
        [ComVisible(true)]
        public override void Draw(Graphics g)
        {
            // Horizontal means the line spans the full window width at the image coordinate of
            // mPosition on Axis; any other enum value draws nothing but still reaches base.Draw.
            if (mOrientation == CursorOrientation.Horizontal)
            {
                if (WideCursor)
                {
                    // The band is centred on the line: with a width of 20 it runs from 10 pixels
                    // above the line to 10 pixels below it.
                    lock (wideBrush) g.FillRectangle(wideBrush, 0, Axis.GetImgDataFromAxisData(mPosition) - mCursorWidth / 2, WindowSize.Width, mCursorWidth);
                }
                // The band is filled before the line so that the line stays visible on top of the
                // half-transparent band.
                lock (mPen)
                    g.DrawLine(mPen, new Point(0, Axis.GetImgDataFromAxisData(mPosition)), new Point(WindowSize.Width, Axis.GetImgDataFromAxisData(mPosition)));
                if (mTriangles)
                {
                    // Each triangle is 10 pixels deep and 12 pixels tall, with its tip pointing
                    // inward from the window edge at the cursor line.
                    lock (mTrianglePen)
                        g.FillPolygon(mTrianglePen.Brush, new Point[3] {new Point(10 , 
                        Axis.GetImgDataFromAxisData(mPosition)), new Point(0, Axis.GetImgDataFromAxisData(mPosition) - 6), new Point(0, 
                        Axis.GetImgDataFromAxisData(mPosition) + 6)});
                    lock (mTrianglePen)
                        g.FillPolygon(mTrianglePen.Brush, new Point[3] {new Point(WindowSize.Width - 10 , 
                        Axis.GetImgDataFromAxisData(mPosition)), new Point(WindowSize.Width, Axis.GetImgDataFromAxisData(mPosition) - 6), 
                        new Point(WindowSize.Width, Axis.GetImgDataFromAxisData(mPosition) + 6)});
                }
            }
            else if (mOrientation == CursorOrientation.Vertical)
            {
                if (WideCursor)
                {
                    // The band is centred on the line the same way as in the horizontal case,
                    // spanning the full window height.
                    lock (wideBrush) g.FillRectangle(wideBrush, Axis.GetImgDataFromAxisData(mPosition) - mCursorWidth/2, 0, mCursorWidth, WindowSize.Height);
                }
                lock (mPen)
                    g.DrawLine(mPen, new Point(Axis.GetImgDataFromAxisData(mPosition), 0),
                        new Point(Axis.GetImgDataFromAxisData(mPosition), WindowSize.Height));
                if (mTriangles)
                {
                    lock (mTrianglePen)
                    {
                        // The triangles point down from the top edge and up from the bottom edge,
                        // with a base 12 pixels wide centred on the line.
                        g.FillPolygon(mTrianglePen.Brush, new Point[3] {new Point(Axis.GetImgDataFromAxisData(mPosition), 10), 
                        new Point(Axis.GetImgDataFromAxisData(mPosition) - 6, 0) , new Point(Axis.GetImgDataFromAxisData(mPosition) + 6, 0)});
                        g.FillPolygon(mTrianglePen.Brush, new Point[3] {new Point(Axis.GetImgDataFromAxisData(mPosition), WindowSize.Height - 10), 
                        new Point(Axis.GetImgDataFromAxisData(mPosition) - 6, WindowSize.Height) , new Point(Axis.GetImgDataFromAxisData(mPosition) + 6, WindowSize.Height)});
                    }
                }
            }
           // Base drawing runs last, so whatever it paints lies above the cursor.
           base.Draw(g);
        } //Draw

        #endregion

    } //LVGraphicCursor
} //RaltaLia.Windows.Forms
