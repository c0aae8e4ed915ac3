/*
 * Adds interactive navigation and probe placement to a drawing display panel. Mouse, wheel and
 * keyboard input pan, zoom, window-zoom and rotate the view, and can save each view on a bounded
 * undo history. Probe images are dragged over the drawing, snap onto compatible test points, dock
 * there and can then be selected, re-dragged or removed. Named interactive objects are hit-tested
 * and reported through InteractiveMouseClick. Every handler works on one shared view state: zoom
 * factor, pan offsets and a list of recorded rotations, which the paint methods turn into a single
 * world transform. Handlers move the panel between MouseMode values through the Mode property,
 * which also swaps the cursor and raises ViewModeChanged.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Reflection;
using System.Runtime.InteropServices;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Drawing;


namespace RaltaLia.Windows.GuiComponents
{
    internal class LVInteractiveDisplayPanel : LVAdvancedDisplayPanel
    {

        /// <summary>
        /// Current mouse behaviour of the panel. Pan, Zoom, Rotate and ZoomWindow decide what a
        /// left-button drag does in OnMouseDown. Probe is set while a probe is being dragged,
        /// OverProbe while the cursor is over a docked or selected probe, and Interaction while it
        /// is over an interactive object. The Mode setter assigns no cursor for Probe or Rotate, so
        /// the current cursor stays.
        /// </summary>
        [ComVisible(true)]
        public enum MouseMode
        {
            [ComVisible(true)]
            Pan,
            [ComVisible(true)]
            Zoom,
            [ComVisible(true)]
            ZoomWindow,
            [ComVisible(true)]
            Rotate,
            [ComVisible(true)]
            Probe,
            [ComVisible(true)]
            Interaction,
            [ComVisible(true)]
            OverProbe,
            [ComVisible(true)]
            Select
        }

        /// <summary>
        /// Life cycle of one probe. DragProbe sets Dragging. StickProbe sets Sticked near a
        /// compatible test point, and a left release then docks it (Docked). A left press on a
        /// docked probe gives DockedDragOrSelected, which becomes Selected on release without a
        /// move, or DockedDragging once the mouse moves. Escape, Delete, DeleteProbe and other
        /// mouse buttons return it to NotInUse.
        /// </summary>
        [ComVisible(true)]
        public enum ProbeState
        {
            [ComVisible(true)]
            NotInUse,
            [ComVisible(true)]
            Dragging,
            [ComVisible(true)]
            Sticked,
            [ComVisible(true)]
            Docked,
            [ComVisible(true)]
            DockedDragging,
            [ComVisible(true)]
            Selected,
            [ComVisible(true)]
            DockedDragOrSelected
        }

        /// <summary>
        /// Which corner or the centre of the probe image is its tip. The tip is laid on a test
        /// point's dock position when the probe is drawn or hit-tested.
        /// </summary>
        [ComVisible(true)]
        public enum ProbeEnd
        {
            [ComVisible(true)]
            TopLeft,
            [ComVisible(true)]
            TopRight,
            [ComVisible(true)]
            BottomLeft,
            [ComVisible(true)]
            BottomRight,
            [ComVisible(true)]
            Center
        }

        /// <summary>
        /// Which corner or the centre of the probe image stays under the mouse cursor while the
        /// probe is dragged.
        /// </summary>
        [ComVisible(true)]
        public enum ProbeGrab
        {
            [ComVisible(true)]
            TopLeft,
            [ComVisible(true)]
            TopRight,
            [ComVisible(true)]
            BottomLeft,
            [ComVisible(true)]
            BottomRight,
            [ComVisible(true)]
            Center
        }

        /// <summary>
        /// One probe slot: an image, a state and the test point it is stuck or docked on. A new
        /// probe is NotInUse, and its test point stays null until StickProbe assigns one.
        /// </summary>
        [ComVisible(true)]
        public class LVProbe
        {
            protected LVInteractiveDisplayPanel.LVProbeImage mImage;
            protected LVInteractiveDisplayPanel.ProbeState mState;
            protected LVTestPoint mTP;
            public LVProbe( LVInteractiveDisplayPanel.LVProbeImage image )
            {
                mImage = image;
                mState = LVInteractiveDisplayPanel.ProbeState.NotInUse;
            }

            [ComVisible(true)]
            public LVInteractiveDisplayPanel.LVProbeImage ProbeImage{
                [ComVisible(true)]
                get{
                    return mImage;
                }
                [ComVisible(true)]
                set{
                    mImage = value;
                }
            }
            [ComVisible(true)]
            public LVInteractiveDisplayPanel.ProbeState State{
                [ComVisible(true)]
                get{
                    return mState;
                }
                [ComVisible(true)]
                set{
                    mState = value;
                }
            }
            [ComVisible(true)]
            public LVTestPoint TP{
                [ComVisible(true)]
                get{
                    return mTP;
                }
                [ComVisible(true)]
                set{
                    mTP = value;
                }
            }
        }
        /// <summary>
        /// Probe bitmaps plus the two anchor rules (tip and grab). The helper methods below convert
        /// between these anchors and the image's top-left corner, which is where it is drawn.
        /// </summary>
        [ComVisible(true)]
        public class LVProbeImage
        {
            protected Bitmap mImage;
            protected Bitmap mSelectedImage; 
            protected LVInteractiveDisplayPanel.ProbeEnd mExtremity;
            protected LVInteractiveDisplayPanel.ProbeGrab mGrab;
            protected LVInstruments mInstrument;
            public LVProbeImage( Bitmap image , Bitmap selectedImage , LVInteractiveDisplayPanel.ProbeEnd extremity , LVInteractiveDisplayPanel.ProbeGrab grab , LVInstruments instrument )
            {
                mExtremity = extremity;
                mImage = image;
                mSelectedImage = selectedImage;
                mGrab = grab;
                mInstrument = instrument;
            }
            [ComVisible(true)]
            public Bitmap Image{
                [ComVisible(true)]
                get{
                    return mImage;
                }
                [ComVisible(true)]
                set{
                    mImage = value;
                }
            }
            [ComVisible(true)]
            public Bitmap SelectedImage{
                [ComVisible(true)]
                get{
                    return mSelectedImage;
                }
                [ComVisible(true)]
                set{
                    mSelectedImage = value;
                }
            }
            [ComVisible(true)]
            public LVInteractiveDisplayPanel.ProbeEnd Extremity{
                [ComVisible(true)]
                get{
                    return mExtremity;
                }
                [ComVisible(true)]
                set{
                    mExtremity = value;
                }
            }
            [ComVisible(true)]
            public LVInteractiveDisplayPanel.ProbeGrab Grab{
                [ComVisible(true)]
                get{
                    return mGrab;
                }
                [ComVisible(true)]
                set{
                    mGrab = value;
                }
            }
            [ComVisible(true)]
            public RaltaLia.LVInstruments Instrument{
                [ComVisible(true)]
                get{
                    return mInstrument;
                }
                [ComVisible(true)]
                set{
                    mInstrument = value;
                }
            }

            /// <summary>
            /// The point is in image-local pixels, with the top-left at (0,0). It counts as a hit
            /// only inside the bitmap and on a fully opaque pixel. Anti-aliased or translucent edge
            /// pixels (alpha below 255) do not count. Only the normal image is tested, never
            /// SelectedImage.
            /// </summary>
            [ComVisible(true)]
            public bool IsPointOnProbe( Point point )
            {
                // The bounds check has to come first, because Bitmap.GetPixel throws for
                // coordinates outside the image.
                if ( point.X < 0 || point.X >= mImage.Width || point.Y < 0 || point.Y >= mImage.Height )
                {
                    return false;
                }

                if ( mImage.GetPixel( point.X , point.Y ).A != 255 )
                {
                    return false;
                }

                return true;
            }
            /// <summary>
            /// Takes the tip position and returns the top-left corner at which to draw the image.
            /// For example, a 32x32 image with a BottomRight tip at (100,100) is drawn from
            /// (68,68), and a Center tip at (100,100) gives (84,84).
            /// </summary>
            [ComVisible(true)]
            public Point ExtremityFromPoint( Point origine )
            {
                switch ( Extremity )
                {
                case ProbeEnd.BottomLeft :
                    return new Point( origine.X , origine.Y - Image.Height );
                case ProbeEnd.BottomRight :
                    return new Point( origine.X - Image.Width , origine.Y - Image.Height );
                case ProbeEnd.Center :
                    // Integer division: with an odd width such as 33, half is 16, so the centre
                    // falls one pixel left of the true middle.
                    return new Point( origine.X - Image.Width / 2 , origine.Y - Image.Height / 2 );
                case ProbeEnd.TopLeft :
                    return origine;
                case ProbeEnd.TopRight :
                    return new Point( origine.X - Image.Width , origine.Y );
                default :
                    return origine;
                }
            }
            /// <summary>
            /// Takes the cursor position and returns the top-left corner at which to draw the
            /// dragged image. For example, with a Center grab on a 32x32 image, a cursor at (50,50)
            /// gives (34,34), so the image straddles the cursor.
            /// </summary>
            [ComVisible(true)]
            public Point GrabFromPoint( Point origine )
            {
                switch ( Grab )
                {
                case ProbeGrab.BottomLeft :
                    return new Point( origine.X , origine.Y - Image.Height );
                case ProbeGrab.BottomRight :
                    return new Point( origine.X - Image.Width , origine.Y - Image.Height );
                case ProbeGrab.Center :
                    return new Point( origine.X - Image.Width / 2 , origine.Y - Image.Height / 2 );
                case ProbeGrab.TopLeft :
                    return origine;
                case ProbeGrab.TopRight :
                    return new Point( origine.X - Image.Width , origine.Y );
                default :
                    return origine;
                }
            }
            /// <summary>
            /// Finds where the tip would land for a given cursor position. First the cursor is
            /// turned into the image's top-left corner using Grab, then that corner is turned into
            /// the tip using Extremity. For example, Grab Center and Extremity BottomLeft on a
            /// 32x32 image with the cursor at (50,50) give temp (34,34) and a tip of (34,66).
            /// </summary>
            [ComVisible(true)]
            public Point ExtremityFromGrab( Point grab )
            {
                Point temp;

                switch ( Grab )
                {
                case ProbeGrab.BottomLeft :
                    temp = new Point( grab.X , grab.Y - Image.Height );
                    break;
                case ProbeGrab.BottomRight :
                    temp = new Point( grab.X - Image.Width , grab.Y - Image.Height );
                    break;
                case ProbeGrab.Center :
                    temp = new Point( grab.X - Image.Width / 2 , grab.Y - Image.Height / 2 );
                    break;
                case ProbeGrab.TopLeft :
                    temp = grab;
                    break;
                case ProbeGrab.TopRight :
                    temp = new Point( grab.X - Image.Width , grab.Y );
                    break;
                default :
                    temp = grab;
                    break;
                }

                // The second switch undoes the first kind of offset, this time using the tip
                // anchor, so the signs are + where the first switch used -.
                switch ( Extremity )
                {
                case ProbeEnd.BottomLeft :
                    return new Point( temp.X , temp.Y + Image.Height );
                case ProbeEnd.BottomRight :
                    return new Point( temp.X + Image.Width , temp.Y + Image.Height );
                case ProbeEnd.Center :
                    return new Point( temp.X + Image.Width / 2 , temp.Y + Image.Height / 2 );
                case ProbeEnd.TopLeft :
                    return temp;
                case ProbeEnd.TopRight :
                    return new Point( temp.X + Image.Width , temp.Y );
                default :
                    return temp;
                }
            }
            /// <summary>
            /// Same arithmetic as ExtremityFromPoint. The mouse handlers use it to find where a
            /// docked probe's image starts, so that a click can be turned into image-local
            /// coordinates for IsPointOnProbe.
            /// </summary>
            [ComVisible(true)]
            public Point OrigineFromExtremity( Point extremity )
            {
                switch ( Extremity )
                {
                case ProbeEnd.BottomLeft :
                    return new Point( extremity.X , extremity.Y - Image.Height );
                case ProbeEnd.BottomRight :
                    return new Point( extremity.X - Image.Width , extremity.Y - Image.Height );
                case ProbeEnd.Center :
                    return new Point( extremity.X - Image.Width / 2 , extremity.Y - Image.Height / 2 );
                case ProbeEnd.TopLeft :
                    return extremity;
                case ProbeEnd.TopRight :
                    return new Point( extremity.X - Image.Width , extremity.Y );
                default :
                    return extremity;
                }
            }
        }

        /// <summary>
        /// OnMouseMove wraps the angle in 1-degree steps. Going above 359 resets it to 0, and going
        /// below 0 sets it to 359, so 360 is never stored.
        /// </summary>
        [ComVisible(true)]
        public const float MAX_ANGLE = 359.0f;    //The Rotate control has rotation up to 359.0 degrees
        [ComVisible(true)]
        public const float MIN_ANGLE = 0.0f;      //The Rotate control has rotation down to 0.0 degrees

        /// <summary>
        /// Renders the current view, probes included, into a new bitmap the size of the client
        /// area. It uses PaintNormal, not the fading painter, so layers are drawn only when
        /// strictly inside their zoom range. The caller owns the returned bitmap. On a zero-sized
        /// client area the Bitmap constructor throws.
        /// </summary>
        [ComVisible(true)]
        public Bitmap Print()
        {
            Bitmap image = new Bitmap( this.ClientRectangle.Width , this.ClientRectangle.Height );
            Graphics gfx = Graphics.FromImage( image );
            // PaintNormal draws into the back buffer and then onto gfx. If no back buffer exists
            // yet, this first call also creates it and runs FitToWindow, which changes the view.
            this.PaintNormal( new PaintEventArgs ( gfx , this.ClientRectangle ) );
            gfx.Dispose();

            return image;
        }

        /// <summary>
        /// Pushes the current view onto the history before fitting, so PreviousView can return to
        /// it. This happens only when MaxPreviousViews is greater than 0.
        /// </summary>
        [ComVisible(true)]
        public void FitToWindowSaveView()
        {
            SaveThisView();
            FitToWindow();
        }

        /// <summary>
        /// Snapshot of one view: zoom factor and the two pan offsets. The parameterless constructor
        /// gives zoom 1 with offsets 0.
        /// </summary>
        protected class LVPreviousView
        {
            protected float mZoomFactor = 1.0f;
            protected float mX;
            protected float mY;
            public LVPreviousView()
            {
            }
            public LVPreviousView( float zoomFactor , float x , float y )
            {
                mZoomFactor = zoomFactor;
                mX = x;
                mY = y;
            }
            [ComVisible(true)]
            public float ZoomFactor{
                [ComVisible(true)]
                get{
                    return mZoomFactor;
                }
                [ComVisible(true)]
                set{
                    mZoomFactor = value;
                }
            }
            [ComVisible(true)]
            public float X{
                [ComVisible(true)]
                get{
                    return mX;
                }
                [ComVisible(true)]
                set{
                    mX = value;
                }
            }
            [ComVisible(true)]
            public float Y{
                [ComVisible(true)]
                get{
                    return mY;
                }
                [ComVisible(true)]
                set{
                    mY = value;
                }
            }
        }

        /// <summary>
        /// The six cursors below are all set to Arrow by the constructors, until a host assigns
        /// them through the matching properties.
        /// </summary>
        protected Cursor mCursorPan;
        protected Cursor mCursorGrab;
        protected Cursor mCursorZoom;
        protected Cursor mCursorZoomWindow;
        protected Cursor mCursorPutProbe;
        protected Cursor mCursorSelect;
        /// <summary>
        /// Backing field for Mode. The constructors write it directly, so no ViewModeChanged is
        /// raised for the initial Pan.
        /// </summary>
        protected MouseMode mMode;
        /// <summary>
        /// LVProbe entries. A probe's position in this list is the probe index carried by every
        /// probe event, and it is rebuilt by SetProbeImages.
        /// </summary>
        protected ArrayList mProbes;
        /// <summary>
        /// Last mouse position in client pixels. (-1,-1) marks the cursor as outside the panel.
        /// DrawProbes only draws a dragged probe when both coordinates are above 0, and
        /// ContextMenu_Popup hit-tests at this point.
        /// </summary>
        protected Point mCursorPosition;
        /// <summary>
        /// Mode to return to when a probe drag ends, whether by docking, release or cancel.
        /// </summary>
        protected MouseMode mLastMode;
        /// <summary>
        /// Names of objects that take part in hit-testing, looked up through GetObject. Scans run
        /// from the last entry down to the first.
        /// </summary>
        protected ArrayList mInteractiveObjects;
        /// <summary>
        /// Name found by the most recent successful hit test. It is kept between events, so
        /// OnDoubleClick reports it without testing again.
        /// </summary>
        protected string InteractiveObject;
        /// <summary>
        /// Button of the most recent press. OnDoubleClick relies on it because a double click event
        /// carries no button.
        /// </summary>
        protected MouseButton mLastButton;
        /// <summary>
        /// Saved views, newest at index 0. SaveThisView caps the list at mMaxPreviousViews.
        /// </summary>
        protected ArrayList mPreviousViews;

        [ComVisible(true)]
        public Cursor CursorPan{
            [ComVisible(true)]
            get{
                return mCursorPan;
            }
            [ComVisible(true)]
            set{
                mCursorPan = value;
            }
        }
        [ComVisible(true)]
        public Cursor CursorGrab{
            [ComVisible(true)]
            get{
                return mCursorGrab;
            }
            [ComVisible(true)]
            set{
                mCursorGrab = value;
            }
        }
        [ComVisible(true)]
        public Cursor CursorZoom{
            [ComVisible(true)]
            get{
                return mCursorZoom;
            }
            [ComVisible(true)]
            set{
                mCursorZoom = value;
            }
        }
        [ComVisible(true)]
        public Cursor CursorZoomWindow{
            [ComVisible(true)]
            get{
                return mCursorZoomWindow;
            }
            [ComVisible(true)]
            set{
                mCursorZoomWindow = value;
            }
        }
        [ComVisible(true)]
        public Cursor CursorPutProbe{
            [ComVisible(true)]
            get{
                return mCursorPutProbe;
            }
            [ComVisible(true)]
            set{
                mCursorPutProbe = value;
            }
        }
        [ComVisible(true)]
        public Cursor CursorSelect{
            [ComVisible(true)]
            get{
                return mCursorSelect;
            }
            [ComVisible(true)]
            set{
                mCursorSelect = value;
            }
        }

        /// <summary>
        /// Raised on every assignment to Mode, even when the value does not change. OnMouseMove
        /// assigns Mode on most moves in Pan, so handlers receive repeated notices with the same
        /// mode.
        /// </summary>
        [method: ComVisible(true)]
        public event ViewModeChangedEventHandler ViewModeChanged;

        /// <summary>
        /// Writes the zoom directly: no clamping to MinZoomFactor/MaxZoomFactor and no repaint. A
        /// caller who changes it has to Invalidate.
        /// </summary>
        [ComVisible(true)]
        public float ZoomFactor{
            [ComVisible(true)]
            get{
                return this.mZoomFactor;
            }
            [ComVisible(true)]
            set{
                this.mZoomFactor = value;
            }
        }
        [ComVisible(true)]
        public float MinZoomFactor{
            [ComVisible(true)]
            get{
                return this.mMinZoomFactor;
            }
            [ComVisible(true)]
            set{
                this.mMinZoomFactor = value;
            }
        }
        [ComVisible(true)]
        public float MaxZoomFactor{
            [ComVisible(true)]
            get{
                return this.mMaxZoomFactor;
            }
            [ComVisible(true)]
            set{
                this.mMaxZoomFactor = value;
            }
        }
        /// <summary>
        /// Amount added or removed per zoom step by the wheel, the +/- keys and button-zoom drags.
        /// The constructors set it to 15. It also scales the fade calculation in PaintFading.
        /// </summary>
        [ComVisible(true)]
        public float ZoomStepFactor{
            [ComVisible(true)]
            get{
                return this.mZoomStepFactor;
            }
            [ComVisible(true)]
            set{
                this.mZoomStepFactor = value;
            }
        }
        /// <summary>
        /// Zoom distance beyond a layer's MinVisibleZoom/MaxVisibleZoom within which PaintFading
        /// still draws that layer, faded. Defaults to 1.
        /// </summary>
        [ComVisible(true)]
        public float FadingFactor{
            [ComVisible(true)]
            get{
                return this.mFadingFactor;
            }
            [ComVisible(true)]
            set{
                this.mFadingFactor = value;
            }
        }
        /// <summary>
        /// CurrentX and CurrentY are pan offsets in drawing units. The paint methods translate by
        /// them before scaling by the zoom, so screen x = (drawing x + CurrentX) * ZoomFactor when
        /// there is no rotation.
        /// </summary>
        [ComVisible(true)]
        public float CurrentX{
            [ComVisible(true)]
            get{
                return this.mCurrentX;
            }
            [ComVisible(true)]
            set{
                this.mCurrentX = value;
            }
        }
        [ComVisible(true)]
        public float CurrentY{
            [ComVisible(true)]
            get{
                return this.mCurrentY;
            }
            [ComVisible(true)]
            set{
                this.mCurrentY = value;
            }
        }
        [ComVisible(true)]
        public float XModifier{
            [ComVisible(true)]
            get{
                return this.mXModifier;
            }
            [ComVisible(true)]
            set{
                this.mXModifier = value;
            }
        }
        [ComVisible(true)]
        public float YModifier{
            [ComVisible(true)]
            get{
                return this.mYModifier;
            }
            [ComVisible(true)]
            set{
                this.mYModifier = value;
            }
        }
        /// <summary>
        /// Setting a new angle records one rotation step. The pivot is the drawing point under the
        /// panel centre and the delta is the change since the last recorded angle. Both paint
        /// methods replay every recorded step.
        /// </summary>
        [ComVisible(true)]
        public float Angle{
            [ComVisible(true)]
            get{
                return mAngle;
            }
            [ComVisible(true)]
            set{
                mAngle = value;

                // Assigning the same angle again records nothing, because the delta is measured
                // against mOldAngle.
                if(mAngle - mOldAngle != 0.0f)
                {
                    // Worked example: Width 400, Height 300, zoom 2, CurrentX 10 and CurrentY 5
                    // give the pivot (400/2/2-10, 300/2/2-5) = (90,70). Width/2 and Height/2 are
                    // integer divisions.
                    mOrigMouseDownX = Width/2 / mZoomFactor - mCurrentX;
                    mOrigMouseDownY = Height/2 / mZoomFactor - mCurrentY;

                    //Adding the current point to the PointF collection that later be used to rotate the drawing
                    PointF pts = new PointF(mOrigMouseDownX, mOrigMouseDownY);
                    mRotatePointFArray.Add(pts);

                    //Adding the current Angle differences to the Angle Collection that later will be used to rotate the drawing by the difference.
                    mRotateAngleArray.Add(( (mAngle - mOldAngle) ));

                    // The next change is measured from here, so each step stores only its own
                    // delta, not the total angle.
                    mOldAngle = Angle;

                    this.Invalidate();
                }

            }
        }
        [ComVisible(true)]
        public MouseMode Mode{
            [ComVisible(true)]
            get{
                return this.mMode;
            }
            [ComVisible(true)]
            set{
                // The field is written before the cursor switch and the event, so ViewModeChanged
                // handlers already read the new Mode.
                this.mMode = value;
                
                // Probe and Rotate have no case here and keep whatever cursor is showing.
                // DragProbe sets the probe cursor itself before switching to Probe.
                switch( value )
                {
                case MouseMode.ZoomWindow :
                    Cursor = mCursorZoomWindow;
                    break;
                case MouseMode.Zoom :
                    Cursor = mCursorZoom;
                    break;
                case MouseMode.OverProbe:
                    Cursor = mCursorPutProbe;
                    break;
                case MouseMode.Pan :
                    Cursor = mCursorPan;
                    break;
                case MouseMode.Interaction :
                    Cursor = Cursors.Arrow;
                    break;
                case MouseMode.Select :
                    Cursor = Cursors.Arrow;
                    break;
                }

                if ( ViewModeChanged != null )
                {
                    ViewModeChanged( this , value );
                }
            }
        }
        [ComVisible(true)]
        public ArrayList InteractiveObjects{
            [ComVisible(true)]
            get{
                return mInteractiveObjects;
            }
            [ComVisible(true)]
            set{
                mInteractiveObjects = value;
            }
        }
        /// <summary>
        /// Replaces every probe with a fresh NotInUse one, one per image in array order. Probes
        /// that were docked are dropped without any UnDockedProbe event. A null array throws when
        /// its Length is read.
        /// </summary>
        [ComVisible(true)]
        public void SetProbeImages( LVInteractiveDisplayPanel.LVProbeImage[] images )
        {
            mProbes.Clear();

            for (int i = 0;i < images.Length;i++)
            {
                mProbes.Add( new LVInteractiveDisplayPanel.LVProbe( images[i] ) );
            }

            // Both indices are reset because they could point past the end of the new, possibly
            // shorter, list.
            mDragProbeIndice = -1;
            mOverProbe = -1;
        }
        /// <summary>
        /// Removes a probe from the drawing. This applies only to a Docked or Selected probe; an
        /// out-of-range index or any other state changes nothing. The panel is refreshed in every
        /// case.
        /// </summary>
        [ComVisible(true)]
        public void DeleteProbe( int probeIndice )
        {
            if (probeIndice >= 0 && probeIndice < mProbes.Count)
            {
                if (((LVInteractiveDisplayPanel.LVProbe)mProbes[probeIndice]).State == LVInteractiveDisplayPanel.ProbeState.Docked ||
                    ((LVInteractiveDisplayPanel.LVProbe)mProbes[probeIndice]).State == LVInteractiveDisplayPanel.ProbeState.Selected)
                {
                    ((LVInteractiveDisplayPanel.LVProbe)mProbes[probeIndice]).State = LVInteractiveDisplayPanel.ProbeState.NotInUse;
                    // The mode saved when the drag began is restored, the same as when a drag
                    // ends.
                    Mode = mLastMode;

                    // The state is reset before either event is raised, so handlers already see
                    // the probe as NotInUse. The toolbar event carries 0 and LVInstruments.None
                    // instead of test-point data.
                    if (ReplaceProbeInToolBar != null)
                    {
                        ReplaceProbeInToolBar(this, new LVProbeEventArgs(probeIndice, 0, LVInstruments.None));
                    }

                    // The undock event carries the test point and instrument the probe was docked
                    // with. TP is still set at this point, because resetting the state does not
                    // clear it.
                    if (UnDockedProbe != null)
                    {
                        UnDockedProbe(this, new LVProbeEventArgs(probeIndice,
                                       ((LVInteractiveDisplayPanel.LVProbe)mProbes[probeIndice]).TP.TP,
                                       ((LVInteractiveDisplayPanel.LVProbe)mProbes[probeIndice]).ProbeImage.Instrument));
                    }
                }
            }

            this.Refresh();
        }
        /// <summary>
        /// Cancels a drag in progress, the same way Escape or Delete does in OnKeyDown. It acts
        /// only on Dragging or DockedDragging; a probe that is currently Sticked is left alone.
        /// mDragProbeIndice keeps its value, and later code relies on the state checks instead.
        /// </summary>
        [ComVisible(true)]
        public void ReleaseDragingProbe()
        {
            if (mDragProbeIndice >= 0)
            {
                if (((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.Dragging ||
                    ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.DockedDragging)
                {
                    ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State = LVInteractiveDisplayPanel.ProbeState.NotInUse;
                    Mode = mLastMode;

                    if (ReplaceProbeInToolBar != null)
                    {
                        ReplaceProbeInToolBar(this, new LVProbeEventArgs(mDragProbeIndice, 0, LVInstruments.None));
                    }
                }
            }

            this.Refresh();
        }
        /// <summary>
        /// Starts a drag from outside the panel, for example from a toolbar. The index must be a
        /// valid position in the probe list, because the upper bound is the only one checked. The
        /// drawn probe then follows mCursorPosition until OnMouseUp docks it.
        /// </summary>
        [ComVisible(true)]
        public void DragProbe( int probeIndice )
        {
            if ( probeIndice < mProbes.Count && mProbes.Count > 0 )
            {
                this.Cursor = mCursorPutProbe;
                mDragProbeIndice = probeIndice;
                ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State = LVInteractiveDisplayPanel.ProbeState.Dragging;
                // The current mode is saved before switching to Probe, so DockProbe and the cancel
                // paths can restore it.
                mLastMode = Mode;
                Mode = LVInteractiveDisplayPanel.MouseMode.Probe;
            }
        }
        /// <summary>
        /// Size of the view history. The default of -1, or any value of 0 or less, turns recording
        /// off in SaveThisView.
        /// </summary>
        [ComVisible(true)]
        public int MaxPreviousViews{
            [ComVisible(true)]
            get{
                return mMaxPreviousViews;
            }
            [ComVisible(true)]
            set{
                mMaxPreviousViews = value;
            }
        }
        /// <summary>
        /// Pops the newest saved view back into zoom and pan. PreviousViewsEmpty is raised whenever
        /// the history is empty after the call, including when it was already empty.
        /// </summary>
        [ComVisible(true)]
        public void PreviousView()
        {
            if (mPreviousViews.Count > 0)
            {
                mZoomFactor = ((LVInteractiveDisplayPanel.LVPreviousView)mPreviousViews[0]).ZoomFactor;
                mCurrentX = ((LVInteractiveDisplayPanel.LVPreviousView)mPreviousViews[0]).X;
                mCurrentY = ((LVInteractiveDisplayPanel.LVPreviousView)mPreviousViews[0]).Y;

                mPreviousViews.RemoveAt(0);
    
                Invalidate();
            }

            if ( PreviousViewsEmpty != null && mPreviousViews.Count < 1 )
            {
                PreviousViewsEmpty(this, new EventArgs());
            }
        }
        /// <summary>
        /// Setting a menu hands an LVDrawingContextMenu its parent form and subscribes
        /// ContextMenu_Popup, which reports what lies under the cursor when the menu opens. Setting
        /// null clears the menu without subscribing anything.
        /// </summary>
        [ComVisible(true)]
        public override ContextMenu ContextMenu{
            [ComVisible(true)]
            get{
                return base.ContextMenu;
            }
            [ComVisible(true)]
            set{
                base.ContextMenu = value;

                if (ContextMenu is LVDrawingContextMenu)
                {
                    ((LVDrawingContextMenu)ContextMenu).ParentForm = this.FindForm();
                }

                if (ContextMenu != null)
                {
                    ContextMenu.Popup += new EventHandler(ContextMenu_Popup);
                }
            }
        }

        [method: ComVisible(true)]
        public event EventHandler PreviousViewsEmpty;
        /// <summary>
        /// Raised by SaveThisView when the history goes from empty to one entry.
        /// </summary>
        [method: ComVisible(true)]
        public event EventHandler PreviousViewsNotEmpty;
        /// <summary>
        /// Carries an LVInteractionEventArgs naming the object hit, the button, and whether the
        /// event was MouseDown, MouseUp or DoubleClick.
        /// </summary>
        [method: ComVisible(true)]
        public event EventHandler InteractiveMouseClick;
        /// <summary>
        /// Raised whenever a probe goes back to NotInUse, with probe index, 0 and
        /// LVInstruments.None.
        /// </summary>
        [method: ComVisible(true)]
        public event EventHandler ReplaceProbeInToolBar;
        [method: ComVisible(true)]
        public event EventHandler UnDockedProbe;
        [method: ComVisible(true)]
        public event EventHandler DockedProbe;
        [method: ComVisible(true)]
        public event EventHandler DrawingContextMenuPop;

        /// <summary>
        /// Index of the probe being, or last, dragged; -1 means none yet. It is not reset after
        /// docking or release, so users check the probe's state as well.
        /// </summary>
        protected int mDragProbeIndice = -1;
        /// <summary>
        /// Last probe found under the cursor. It is not cleared when the cursor moves off a probe,
        /// so OnMouseUp can still act on it.
        /// </summary>
        protected int mOverProbe = -1;
        protected int mMaxPreviousViews = -1;
        private bool mLayerFading = false;
        /// <summary>
        /// When true, mouse motion is measured with screen coordinates from Cursor.Position and
        /// wrapped across the edges of all screens, instead of confining the cursor to the panel
        /// during a press.
        /// </summary>
        protected bool mIsContinuousScreen = false;
        /// <summary>
        /// PaintFading writes a layer's alpha scale into this matrix's Matrix33 element.
        /// </summary>
        private ColorMatrix mColorMatrix = new ColorMatrix();
        private float mFadingFactor = 1.0f;
        /// <summary>
        /// mMove, mWinZoom, mButtonZoom and mRotate mark which drag operation a left press started.
        /// Wheel and keyboard navigation are ignored while any of them is set.
        /// </summary>
        private bool mMove = false;
        private bool mWinZoom = false;
        private bool mButtonZoom = false;
        private bool mRotate = false;
        /// <summary>
        /// Reference point of the current drag; each move measures from it and then resets it.
        /// During a window zoom it holds the rectangle's top-left corner.
        /// </summary>
        protected float mMouseDownX;
        protected float mMouseDownY;
        /// <summary>
        /// Motion since the reference point in pixels. During a window zoom these fields hold the
        /// rectangle's width and height instead.
        /// </summary>
        private float mMouseMoveX;
        private float mMouseMoveY;
        /// <summary>
        /// Start point of a window zoom, pivot in pixels for a button zoom, or rotation pivot in
        /// drawing units, depending on the active operation.
        /// </summary>
        private float mOrigMouseDownX;
        private float mOrigMouseDownY;
        /// <summary>
        /// Held-down flags for Shift and Control. Shift halves pan speed and shrinks zoom-drag
        /// steps to one sixth; Control turns a left drag into a pan in any mode.
        /// </summary>
        private bool mShiftKeyPressed = false;
        private Painter mPainter;
        private bool mCtrlKeyPressed = false;
        private Cursor mLastCursor = Cursors.Arrow;
        /// <summary>
        /// Set while a rotate drag has an unrecorded angle change. The paint methods apply mAngle -
        /// mOldAngle about the current pivot and then clear it.
        /// </summary>
        private bool mIsRotate = false;
        /// <summary>
        /// mRotatePointFArray and mRotateAngleArray are parallel lists: entry i of each forms one
        /// recorded rotation (pivot and delta in degrees). They only grow and are replayed in order
        /// on every paint.
        /// </summary>
        private ArrayList mRotatePointFArray = new ArrayList();
        private ArrayList mRotateAngleArray = new ArrayList();
        /// <summary>
        /// mAngle is the current angle in degrees; mOldAngle is the angle when the last rotation
        /// step was recorded.
        /// </summary>
        private float mAngle;
        private float mOldAngle;

        /// <summary>
        /// Enables user painting with double buffering and binds the painter to PaintFading. The
        /// view starts in Pan with a zoom step of 15 and no history recording.
        /// </summary>
        public LVInteractiveDisplayPanel()
        {
            SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer , true );

            mPainter = new Painter( PaintFading );

            mCursorPan = Cursors.Arrow;
            mCursorGrab = Cursors.Arrow;
            mCursorZoom = Cursors.Arrow;
            mCursorZoomWindow = Cursors.Arrow;
            mCursorPutProbe = Cursors.Arrow;
            mCursorSelect = Cursors.Arrow;

            mZoomStepFactor = 15.0f;
            mAutoResize = false;
            mMode = MouseMode.Pan;
            mProbes = new ArrayList();
            mCursorPosition = new Point( -1 , -1 );
            mInteractiveObjects = new ArrayList();
            mLastButton = MouseButton.Left;
            mPreviousViews = new ArrayList();
        }
        /// <summary>
        /// Same setup, plus mouse wrapping across screens when mouseWrap is true, a new empty layer
        /// collection and anti-aliasing turned on.
        /// </summary>
        public LVInteractiveDisplayPanel(bool mouseWrap)
        {
            mIsContinuousScreen = mouseWrap;

            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            mPainter = new Painter(PaintFading);

            mLVGraphicLayerColl = new ArrayList();

            mCursorPan = Cursors.Arrow;
            mCursorGrab = Cursors.Arrow;
            mCursorZoom = Cursors.Arrow;
            mCursorZoomWindow = Cursors.Arrow;
            mCursorPutProbe = Cursors.Arrow;
            mCursorSelect = Cursors.Arrow;

            mZoomStepFactor = 15.0f;
            mAutoResize = false;

            mAntiAlias = true;
            mMode = MouseMode.Pan;
            mProbes = new ArrayList();
            mCursorPosition = new Point(-1, -1);
            mInteractiveObjects = new ArrayList();
            mLastButton = MouseButton.Left;
            mPreviousViews = new ArrayList();
        }
        /// <summary>
        /// Keeps the drawing roughly centred and scaled when the panel is resized. Width changes
        /// and height changes are handled in two separate passes, giving zoom1 and zoom2, which are
        /// then merged into mZoomFactor and clamped to the zoom limits.
        /// </summary>
        protected override void OnSizeChanged( EventArgs e )
        {
            // A zero or negative size is passed straight to the base handler. The stored previous
            // size stays untouched, so the next real size is compared with the last real one.
            if (this.Width < 1 || this.Height < 1)
            {
                base.OnSizeChanged(e);
                return;
            }
            
            // Before the first paint no back buffer exists yet. The previous size is then set
            // equal to the current size, so none of the branches below fire and only the clamp
            // applies.
            if ( mImage == null )
            {
                mPreviousScreenWidth = this.Width;
                mPreviousScreenHeight = this.Height;
            }

            float zoom1 = mZoomFactor;
            float zoom2 = mZoomFactor;

            {
                // Width grew and the old width is at least the height: the zoom stays and the view
                // shifts by half the growth in drawing units. For example, old width 800, new
                // width 1000 and zoom 2 add 100/2 = 50 to CurrentX.
                if ( mPreviousScreenWidth < this.Width ) // If the width increased
                {
                    if ( mPreviousScreenWidth >= this.Height ) // If the width is greater than the height
                    {
                        mCurrentX += ( ( this.Width - mPreviousScreenWidth ) / 2.0f ) / zoom1;
                    }
                    else // If the height is greater than the width
                    {
                        float oldZoom = zoom1;

                        if ( this.Width <= this.Height )
                        {
                            // Otherwise the zoom grows in proportion to the width, capped at
                            // mMaxZoomFactor.
                            if ( zoom1 * ( (float)this.Width / (float)mPreviousScreenWidth ) > mMaxZoomFactor )
                            {
                                zoom1 = mMaxZoomFactor;
                            }
                            else
                            {
                                zoom1 *= (float)this.Width / (float)mPreviousScreenWidth;
                            }
                        }
                        else
                        {
                            if ( zoom1 * ( (float)this.Height / (float)mPreviousScreenWidth ) > mMaxZoomFactor )
                            {
                                zoom1 = mMaxZoomFactor;
                            }
                            else
                            {
                                zoom1 *= (float)this.Height/ (float)mPreviousScreenWidth;
                            }
                            mCurrentX += ( ( this.Width - this.Height ) / 2 ) / zoom1;
                        }

                        // This expression reduces to (H/2)/zoom1 - (H/2)/oldZoom, which keeps the
                        // drawing point at the vertical centre fixed. For example, with H 600, old
                        // zoom 2 and new zoom 3: 300 - 150 - (300 - 100) = -50.
                        mCurrentY += ( this.Height / 2) - ( ( this.Height / 2 ) / oldZoom ) - ( ( this.Height / 2 ) - ( ( this.Height / 2 ) / zoom1 ) );
                    }
                }
                else if ( mPreviousScreenWidth > this.Width ) // If the width decreased
                {
                    if ( mPreviousScreenWidth <= this.Height ) // If the height is greater than the previous width
                    {
                        float oldZoom = zoom1;

                        // Width shrank while the old width was no greater than the height: the
                        // zoom drops by the shrink ratio, floored at mMinZoomFactor, and the
                        // vertical centre is kept.
                        if ( zoom1 / ( mPreviousScreenWidth / (float)this.Width ) < mMinZoomFactor )
                        {
                            zoom1 = mMinZoomFactor;
                        }
                        else
                        {
                            zoom1 /= ( mPreviousScreenWidth / (float)this.Width );
                        }
                        
                        mCurrentY += ( this.Height / 2) - ( ( this.Height / 2 ) / oldZoom ) - ( ( this.Height / 2 ) - ( ( this.Height / 2 ) / zoom1 ) );
                    }
                    else if ( this.Width >= this.Height ) // If the width is greater than the height
                    {
                        // Width shrank and the panel is still at least as wide as it is high: only
                        // a pan of half the lost width, in drawing units.
                        mCurrentX -= ( ( mPreviousScreenWidth - this.Width ) / 2.0f ) / zoom1;
                    }
                    else
                    {
                        float oldZoom = zoom1;
                        mCurrentX -= ( ( mPreviousScreenWidth - this.Height ) / 2.0f ) / zoom1;

                        if ( zoom1 / ( this.Height / (float)this.Width) < mMinZoomFactor )
                        {
                            zoom1 = mMinZoomFactor;
                        }
                        else
                        {
                            zoom1 /= ( this.Height / (float)this.Width);
                        }
                        mCurrentY += ( this.Height / 2) - ( ( this.Height / 2 ) / oldZoom ) - ( ( this.Height / 2 ) - ( ( this.Height / 2 ) / zoom1 ) );
                    }
                }
            }

            {
                // The height pass mirrors the width pass with the axes swapped and works on zoom2,
                // starting from the same zoom as the width pass.
                if ( mPreviousScreenHeight < this.Height ) // If the Height increased
                {
                    if ( mPreviousScreenHeight >= this.Width ) // If the Height is greater than the Width
                    {
                        mCurrentY += ( ( this.Height - mPreviousScreenHeight ) / 2.0f ) / zoom2;
                    }
                    else // If the width is greater than the height
                    {
                        float oldZoom = zoom2;

                        if ( this.Height <= this.Width )
                        {
                            if ( zoom2 * ( (float)this.Height / (float)mPreviousScreenHeight ) > mMaxZoomFactor )
                            {
                                zoom2 = mMaxZoomFactor;
                            }
                            else
                            {
                                zoom2 *= (float)this.Height / (float)mPreviousScreenHeight;
                            }
                        }
                        else
                        {
                            if ( zoom2 * ( (float)this.Width / (float)mPreviousScreenHeight ) > mMaxZoomFactor )
                            {
                                zoom2 = mMaxZoomFactor;
                            }
                            else
                            {
                                zoom2 *= (float)this.Width/ (float)mPreviousScreenHeight;
                            }
                            mCurrentY += ( ( this.Height - this.Width ) / 2 ) / zoom2;
                        }

                        mCurrentX += ( this.Width/ 2) - ( ( this.Width / 2 ) / oldZoom ) - ( ( this.Width / 2 ) - ( ( this.Width / 2 ) / zoom2 ) );
                    }
                }
                else if ( mPreviousScreenHeight > this.Height ) // If the Height decreased
                {
                    if ( mPreviousScreenHeight <= this.Width ) // If the width is greater than the previous height
                    {
                        float oldZoom = zoom2;

                        if ( zoom2 / ( mPreviousScreenHeight / (float)this.Height ) < mMinZoomFactor )
                        {
                            zoom2 = mMinZoomFactor;
                        }
                        else
                        {
                            zoom2 /= ( mPreviousScreenHeight / (float)this.Height );
                        }
                        
                        mCurrentX += ( this.Width / 2) - ( ( this.Width / 2 ) / oldZoom ) - ( ( this.Width / 2 ) - ( ( this.Width / 2 ) / zoom2 ) );
                    }
                    else if ( this.Height >= this.Width ) // If the height is greater than the width
                    {
                        mCurrentY -= ( ( mPreviousScreenHeight - this.Height ) / 2.0f ) / zoom2;
                    }
                    else
                    {
                        float oldZoom = zoom2;
                        mCurrentY -= ( ( mPreviousScreenHeight - this.Width ) / 2.0f ) / zoom2;

                        if ( zoom2 / ( this.Width / (float)this.Height) < mMinZoomFactor )
                        {
                            zoom2 = mMinZoomFactor;
                        }
                        else
                        {
                            zoom2 /= ( this.Width / (float)this.Height);
                        }
                        mCurrentX += ( this.Width/ 2) - ( ( this.Width / 2 ) / oldZoom ) - ( ( this.Width / 2 ) - ( ( this.Width / 2 ) / zoom2 ) );
                    }
                }
            }


            // When both passes changed the zoom, their two differences from the current zoom are
            // combined into one adjustment. When only one pass changed it, that pass's value is
            // taken as is.
            if(zoom1 != mZoomFactor && zoom2 != mZoomFactor)
            {
                mZoomFactor += ( (mZoomFactor - zoom1) + (mZoomFactor - zoom2) );
            }
            else if(zoom1 != mZoomFactor)
            {
                mZoomFactor = zoom1;
            }
            else if(zoom2 != mZoomFactor)
            {
                mZoomFactor = zoom2;
            }
            
            //Taking Care of the min/max factors 
            if(mZoomFactor > mMaxZoomFactor)
            {
                mZoomFactor = mMaxZoomFactor;
            }
            else if(mZoomFactor < mMinZoomFactor)
            {
                mZoomFactor = mMinZoomFactor;
            }

            this.Invalidate();

            // The new size is stored only after the adjustment, because the next resize compares
            // against it. The base handler runs last, so SizeChanged subscribers see the adjusted
            // view.
            mPreviousScreenWidth = this.Width;
            mPreviousScreenHeight = this.Height;

            base.OnSizeChanged(e);
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            // All painting goes through the delegate that the constructors bind to PaintFading.
            mPainter( e );
        }

        /// <summary>
        /// Arrow keys are reported as input keys, so they reach OnKeyDown for panning instead of
        /// moving focus to another control.
        /// </summary>
        protected override bool IsInputKey( Keys keyData )
        {
            bool result = true;

            switch ( keyData )
            {
            case Keys.Left :
            case Keys.Up :
            case Keys.Right :
            case Keys.Down :
                break;
            default :
                result = base.IsInputKey( keyData );
                break;
            }

            return result;
        }

        protected override void OnMouseLeave( EventArgs e )
        {
            // Marks the cursor as outside the panel, so the next paint stops drawing a dragged
            // probe at a stale position.
            mCursorPosition.X = -1;
            mCursorPosition.Y = -1;
            base.OnMouseLeave(e);

            Invalidate();
        }

        /// <summary>
        /// One zoom step around a point in panel pixels. It is ignored while any drag operation is
        /// active, and the current view is saved first even if the zoom ends up unchanged.
        /// </summary>
        [ComVisible(true)]
        public void MouseWheelRotate(int delta, int mouseX, int mouseY)
        {
            if(!mWinZoom && !mMove && !mButtonZoom && !mRotate)
            {
                SaveThisView();

                float zoomOld = mZoomFactor;

                // Zooming in adds a full step only if the result stays at or below the maximum;
                // otherwise nothing changes. Zooming out clamps to the minimum instead of
                // skipping.
                if( delta > 0 )
                {
                    if( mZoomFactor + mZoomStepFactor <= mMaxZoomFactor )
                    {
                        mZoomFactor += mZoomStepFactor;
                    }
                }
                else
                {
                    if( mZoomFactor - mZoomStepFactor >= mMinZoomFactor )
                    {
                        mZoomFactor -= mZoomStepFactor;
                    }
                    else
                    {
                        mZoomFactor = mMinZoomFactor;
                    }
                }

                // Keeps the drawing point under the mouse fixed: the net shift is x/new - x/old.
                // For example, x 200 going from zoom 15 to 30 gives 200/30 - 200/15, about -6.67.
                mCurrentX += ( mouseX - ( mouseX / zoomOld ) ) - ( mouseX - ( mouseX / mZoomFactor ) );
                mCurrentY += ( mouseY - ( mouseY / zoomOld ) ) - ( mouseY - ( mouseY / mZoomFactor ) );

                Invalidate();
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // Only the sign of Delta matters: one wheel notch or several gives the same single
            // step.
            MouseWheelRotate(e.Delta, e.X, e.Y);
        }

        protected override void OnKeyUp( KeyEventArgs e )
        {
            // Releasing Control ends a Control-pan: the cursor saved on key down comes back and
            // the drag state is cleared. In Select mode the cursor was never swapped, so nothing
            // is restored.
            if ( e.KeyCode == Keys.ControlKey )
            {
                mCtrlKeyPressed = false;

                if ( mMode != MouseMode.Select )
                {
                    this.Cursor = mLastCursor;
                    mMove = false;
                    mMouseMoveX = 0;
                    mMouseMoveY = 0;
                    mMouseDownX = 0;
                    mMouseDownY = 0;
                }
            }
            else if ( e.KeyCode == Keys.ShiftKey )
            {
                mShiftKeyPressed = false;
            }

            base.OnKeyUp( e );
        }

        protected override void OnKeyDown( KeyEventArgs e )
        {
            // Each navigation key is ignored while a drag operation is active, and otherwise saves
            // the current view before changing it.
            if ( e.KeyData == Keys.Home )
            {
                if( !mWinZoom && !mMove && !mButtonZoom && !mRotate )
                {
                    SaveThisView();

                    FitToWindow();

                    Invalidate();
                }
            }
            else if ( e.KeyData == Keys.Left )
            {
                if( !mWinZoom && !mMove && !mButtonZoom && !mRotate )
                {
                    SaveThisView();

                    // Pans by one twentieth of the drawing's bounding-box size in drawing units,
                    // so the step on screen grows with zoom. For example, a width of 400 gives 20
                    // units, which is 40 pixels at zoom 2. Left increases CurrentX, moving the
                    // drawing right.
                    RectangleF workspace = LVDrawingBoundingBox.GetDrawingBoundingBox(mLVGraphicLayerColl);
                    mCurrentX += workspace.Width / 20;

                    Invalidate();
                }
            }
            else if ( e.KeyData == Keys.Right )
            {
                if( !mWinZoom && !mMove && !mButtonZoom && !mRotate )
                {
                    SaveThisView();

                    RectangleF workspace = LVDrawingBoundingBox.GetDrawingBoundingBox(mLVGraphicLayerColl);
                    mCurrentX -= workspace.Width / 20;

                    Invalidate();
                }
            }
            else if ( e.KeyData == Keys.Up )
            {
                if( !mWinZoom && !mMove && !mButtonZoom && !mRotate )
                {
                    SaveThisView();

                    RectangleF workspace = LVDrawingBoundingBox.GetDrawingBoundingBox(mLVGraphicLayerColl);
                    mCurrentY += workspace.Height / 20;

                    Invalidate();
                }
            }
            else if ( e.KeyData == Keys.Down )
            {
                if(!mWinZoom && !mMove && !mButtonZoom && !mRotate)
                {
                    SaveThisView();

                    RectangleF workspace = LVDrawingBoundingBox.GetDrawingBoundingBox(mLVGraphicLayerColl);
                    mCurrentY -= workspace.Height / 20;

                    Invalidate();
                }
            }
            else if ( e.KeyData == Keys.Add || e.KeyData == Keys.Subtract )
            {
                if( !mWinZoom && !mMove && !mButtonZoom && !mRotate )
                {
                    // oldY holds the zoom before the step. The pan correction below uses the panel
                    // centre as the fixed point, which is the same formula as the wheel with the
                    // mouse at the centre.
                    float oldY = mZoomFactor;

                    SaveThisView();

                    if ( e.KeyData == Keys.Add )
                    {
                        if( mZoomFactor + mZoomStepFactor <= mMaxZoomFactor )
                        {
                            mZoomFactor += mZoomStepFactor;
                        }
                    }
                    else if ( e.KeyData == Keys.Subtract )
                    {
                        if( mZoomFactor - mZoomStepFactor >= mMinZoomFactor )
                        {
                            mZoomFactor -= mZoomStepFactor;
                        }
                        else
                        {
                            mZoomFactor = mMinZoomFactor;
                        }
                    }

                    mCurrentX += ( this.Width / 2) - ( ( this.Width / 2 ) / oldY ) - ( ( this.Width / 2 ) - ( ( this.Width / 2 ) / mZoomFactor ) );
                    mCurrentY += ( this.Height / 2) - ( ( this.Height / 2 ) / oldY ) - ( ( this.Height / 2 ) - ( ( this.Height / 2 ) / mZoomFactor ) );

                    Invalidate();
                }
            }
            else if ( e.KeyData == Keys.Delete || e.KeyData == Keys.Escape )
            {
                if( !mWinZoom && !mMove && !mButtonZoom && !mRotate )
                {
                    // Escape and Delete first cancel a probe drag. Only if no drag was cancelled
                    // do they remove every Selected probe from its test point.
                    bool probeReleased = false;

                    if (mDragProbeIndice >= 0)
                    {
                        if (((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.Dragging ||
                            ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.DockedDragging)
                        {
                            ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State = LVInteractiveDisplayPanel.ProbeState.NotInUse;
                            Mode = mLastMode;

                            if (ReplaceProbeInToolBar != null)
                            {
                                ReplaceProbeInToolBar(this, new LVProbeEventArgs(mDragProbeIndice, 0, LVInstruments.None));
                            }

                            probeReleased = true;
                        }
                    }

                    if (!probeReleased)
                    {
                        for (int i = 0; i < mProbes.Count; i++)
                        {
                            if (((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).State == LVInteractiveDisplayPanel.ProbeState.Selected)
                            {
                                ((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).State = LVInteractiveDisplayPanel.ProbeState.NotInUse;

                                // For selected probes the undock event comes before the toolbar
                                // event, the opposite order to DeleteProbe, and Mode is not
                                // changed here.
                                if (UnDockedProbe != null)
                                {
                                    UnDockedProbe(this, new LVProbeEventArgs(i,
                                                   ((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).TP.TP,
                                                   ((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).ProbeImage.Instrument));
                                }

                                if (ReplaceProbeInToolBar != null)
                                {
                                    ReplaceProbeInToolBar(this, new LVProbeEventArgs(i, 0, LVInstruments.None));
                                }
                            }
                        }
                    }

                    Invalidate();
                }
            }
            else if ( e.KeyCode == Keys.ControlKey )
            {
                // Key repeat is absorbed by mCtrlKeyPressed. The cursor swap is skipped while a
                // drag is active, because the flag then stays false until a later press.
                if ( !mCtrlKeyPressed && !mMove && !mButtonZoom && !mRotate && !mWinZoom )
                {
                    mCtrlKeyPressed = true;

                    if ( mMode != MouseMode.Select )
                    {
                        // The cursor is saved so OnKeyUp can restore it when Control is released.
                        mLastCursor = this.Cursor;
                        this.Cursor = mCursorPan;
                    }
                }
            }
            else if ( e.KeyCode == Keys.ShiftKey )
            {
                if ( !mShiftKeyPressed )
                {
                    mShiftKeyPressed = true;
                }
            }

            base.OnKeyDown( e );
        }

        /// <summary>
        /// Order matters here: probe hit test, probe press handling, clearing of selections, cursor
        /// confinement, start of the drag operation for the current mode, middle-button centring,
        /// interactive-object hit test, then repaint.
        /// </summary>
        protected override void OnMouseDown( MouseEventArgs e )
        {
            // Taking focus lets the key handlers see Control, Shift and the navigation keys while
            // the mouse is used.
            Focus();
            mCursorPosition.X = e.X;
            mCursorPosition.Y = e.Y;

            if( e.Button == MouseButtons.Left )
            {
                mLastButton = MouseButton.Left;
            }
            else if( e.Button == MouseButtons.Middle )
            {
                mLastButton = MouseButton.Middle;
            }
            else if( e.Button == MouseButtons.Right )
            {
                mLastButton = MouseButton.Right;
            }

            //Getting the Over a Probe
            if ( ( ( Mode == MouseMode.Pan && !mWinZoom && !mRotate && !mButtonZoom && !mMove ) || ( Mode == MouseMode.OverProbe ) ) )
            {
                bool isOverAProbe = false;

                for (int i = 0; i < mProbes.Count; i++)
                {
                    if (((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).State == LVInteractiveDisplayPanel.ProbeState.Docked ||
                        ((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).State == LVInteractiveDisplayPanel.ProbeState.Selected)
                    {

                        // The image's top-left corner is found from the test point's dock position
                        // and the tip rule. Subtracting it turns the click into image-local
                        // pixels.
                        Point pIndice = ((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).ProbeImage.OrigineFromExtremity(GetTPPosition(((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).TP));
                        pIndice = new Point(e.X - pIndice.X, e.Y - pIndice.Y);
                        if (((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).ProbeImage.IsPointOnProbe(pIndice))
                        {
                            isOverAProbe = true;
                            mOverProbe = i;
                        }
                    }
                }

                if (isOverAProbe)
                {
                    Mode = LVInteractiveDisplayPanel.MouseMode.OverProbe;
                }
                else
                {
                    Mode = LVInteractiveDisplayPanel.MouseMode.Pan;
                }
            }

            //Probe Managment
            if (Mode == LVInteractiveDisplayPanel.MouseMode.OverProbe && e.Button == MouseButtons.Left)
            {
                mDragProbeIndice = mOverProbe;
                ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State = LVInteractiveDisplayPanel.ProbeState.DockedDragOrSelected;
            }
            
            //Unselect all probes
            if (e.Button == MouseButtons.Left)
            {
                for (int i = 0; i < mProbes.Count; i++)
                {
                    if (((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).State == LVInteractiveDisplayPanel.ProbeState.Selected)
                    {
                        ((LVInteractiveDisplayPanel.LVProbe)mProbes[i]).State = LVInteractiveDisplayPanel.ProbeState.Docked;
                    }
                }
            }
            else if (mDragProbeIndice >= 0)
            {
                if (((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.Dragging ||
                    ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.DockedDragging)
                {
                    ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State = LVInteractiveDisplayPanel.ProbeState.NotInUse;
                    Mode = mLastMode;

                    if (ReplaceProbeInToolBar != null)
                    {
                        ReplaceProbeInToolBar(this, new LVProbeEventArgs(mDragProbeIndice, 0, LVInstruments.None));
                    }
                }
            }

            //Confining Mouse
            if (!mIsContinuousScreen)
            {
                // The cursor is confined to the panel's screen rectangle until OnMouseUp releases
                // it, so drag deltas cannot leave the panel.
                Cursor.Clip = this.RectangleToScreen(this.ClientRectangle);
            }

            if (e.Button == MouseButtons.Left)
            {
                // Control with the left button pans in any mode. In wrap mode the reference is the
                // screen position, because OnMouseMove measures against Cursor.Position.
                if ( mCtrlKeyPressed )
                {
                    SaveThisView();

                    this.Cursor = mCursorGrab;
                    mMove = true;
                    if (mIsContinuousScreen)
                    {
                        mMouseDownX = Cursor.Position.X;
                        mMouseDownY = Cursor.Position.Y;
                    }
                    else
                    {
                        mMouseDownX = e.X;
                        mMouseDownY = e.Y;
                    }
                }
                else if( mMode == LVInteractiveDisplayPanel.MouseMode.Pan )
                {
                    SaveThisView();

                    this.Cursor = mCursorGrab;
                    mMove = true;
                    if (mIsContinuousScreen)
                    {
                        mMouseDownX = Cursor.Position.X;
                        mMouseDownY = Cursor.Position.Y;
                    }
                    else
                    {
                        mMouseDownX = e.X;
                        mMouseDownY = e.Y;
                    }
                }
                else if( mMode == LVInteractiveDisplayPanel.MouseMode.Zoom)
                {
                    SaveThisView();

                    mButtonZoom = true;
                    // The zoom pivot is the press point in panel coordinates, clamped into the
                    // panel.
                    mOrigMouseDownX = e.X;

                    if (mOrigMouseDownX < 0)
                    {
                        mOrigMouseDownX = 0;
                    }
                    else if (mOrigMouseDownX > Width)
                    {
                        mOrigMouseDownX = Width - 8;
                    }

                    mOrigMouseDownY = e.Y;

                    if (mOrigMouseDownY < 0)
                    {
                        mOrigMouseDownY = 0;
                    }
                    else if (mOrigMouseDownY > Height)
                    {
                        mOrigMouseDownY = Height - 30;
                    }

                    // The reference Y is set one pixel above the press, so a move event with no
                    // vertical motion still measures +1.
                    if (mIsContinuousScreen)
                    {
                        mMouseDownY = Cursor.Position.Y - 1;
                    }
                    else
                    {
                        mMouseDownY = e.Y - 1;
                    }
                }
                else if(mMode == LVInteractiveDisplayPanel.MouseMode.Rotate)
                {
                    SaveThisView();

                    mRotate = true;
                    if (mIsContinuousScreen)
                    {
                        mMouseDownX = Cursor.Position.X;
                        mMouseDownY = Cursor.Position.Y;
                    }
                    else
                    {
                        mMouseDownX = e.X;
                        mMouseDownY = e.Y;
                    }

                    // The rotation pivot is the drawing point under the press. For example, e.X
                    // 300 at zoom 2 with CurrentX 20 gives 130.
                    mOrigMouseDownX = e.X / mZoomFactor - mCurrentX;
                    mOrigMouseDownY = e.Y / mZoomFactor - mCurrentY;
                }
                else if(mMode == LVInteractiveDisplayPanel.MouseMode.ZoomWindow)
                {                
                    SaveThisView();

                    // The window-zoom rectangle starts with zero size at the press point.
                    // OnMouseMove grows it from mOrigMouseDownX/Y.
                    mWinZoom = true;
                    mOrigMouseDownX = e.X;
                    mOrigMouseDownY = e.Y;
                    mMouseMoveX = 0;
                    mMouseMoveY = 0;
                    mMouseDownX = e.X;
                    mMouseDownY = e.Y;
                }
            }
            else if(e.Button == MouseButtons.Middle)
            {
                if( !mWinZoom && !mMove && !mButtonZoom && !mRotate )
                {
                    SaveThisView();

                    // A middle click brings the clicked point to the panel centre. For example,
                    // width 800, e.X 500 and zoom 2 give (500-400)/2 = 50, subtracted from
                    // CurrentX.
                    mCurrentX -= ( e.X - (this.Width / 2) ) / mZoomFactor;
                    mCurrentY -= ( e.Y - (this.Height / 2) ) / mZoomFactor;
                }
            }

            // Finds the topmost object under the press: the one with the highest order. The scan
            // runs backwards with a strict comparison, so on equal orders the entry nearest the
            // end of the list wins. With no hit the mode falls back to Pan and no event is raised.
            if (Mode == LVInteractiveDisplayPanel.MouseMode.Interaction)
            {
                bool objFound = false;
                int lastOrder = -1;
                for (int i = mInteractiveObjects.Count - 1; i >= 0 ; i--)
                {
                    if (GetObject((string)mInteractiveObjects[i]).IsPointOver(e.X, e.Y, this.ClientRectangle, ZoomFactor, CurrentX, CurrentY, GetGraphics()) &&
                        lastOrder < GetObjectOrder((string)mInteractiveObjects[i]))
                    {
                            objFound = true;
                            InteractiveObject = (string)mInteractiveObjects[i];
                            lastOrder = GetObjectOrder((string)mInteractiveObjects[i]);
                    }
                }
                if (objFound)
                {
                    Mode = LVInteractiveDisplayPanel.MouseMode.Interaction;
                }
                else
                {
                    Mode = LVInteractiveDisplayPanel.MouseMode.Pan;
                }

                if (Mode == LVInteractiveDisplayPanel.MouseMode.Interaction)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (InteractiveMouseClick != null)
                        {
                            InteractiveMouseClick(this, new LVInteractionEventArgs(InteractiveObject, MouseButton.Left, MouseEvent.MouseDown));
                        }
                    }
                    else if (e.Button == MouseButtons.Middle)
                    {
                        if (InteractiveMouseClick != null)
                        {
                            InteractiveMouseClick(this, new LVInteractionEventArgs(InteractiveObject, MouseButton.Middle, MouseEvent.MouseDown));
                        }
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        if (InteractiveMouseClick != null)
                        {
                            InteractiveMouseClick(this, new LVInteractionEventArgs(InteractiveObject, MouseButton.Right, MouseEvent.MouseDown));
                        }
                    }
                }
            }

            //Force Repaint
            this.Invalidate();

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp( MouseEventArgs e )
        {
            mCursorPosition.X = e.X;
            mCursorPosition.Y = e.Y;

            // Finishes a click-to-select. Every other selected probe drops to Docked, and the
            // pressed probe becomes Selected if it is still DockedDragOrSelected, meaning the
            // mouse did not move enough to start a drag.
            if ( mOverProbe >= 0 )
            {
                if ( Mode == MouseMode.OverProbe || Mode == MouseMode.Pan )
                {
                    for ( int i = 0; i < mProbes.Count; i++ )
                    {
                        if ( mOverProbe != i )
                        {
                            if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).State == LVInteractiveDisplayPanel.ProbeState.Selected )
                            {
                                ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).State = LVInteractiveDisplayPanel.ProbeState.Docked;
                            }
                        }
                    }

                    if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mOverProbe] ).State == LVInteractiveDisplayPanel.ProbeState.DockedDragOrSelected )
                    {
                        ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mOverProbe] ).State = LVInteractiveDisplayPanel.ProbeState.Selected;
                        Refresh();
                    }
                }
            }

            if( e.Button == MouseButtons.Left )
            {
                // Only one drag operation ends per release, checked in the order pan, button zoom,
                // rotate, window zoom, then probe drop.
                if ( mMove )
                {
                    this.Cursor = mCursorPan;
                    mMove = false;
                    mMouseMoveX = 0;
                    mMouseMoveY = 0;
                    mMouseDownX = 0;
                    mMouseDownY = 0;
                }
                else if ( mButtonZoom )
                {
                    mButtonZoom = false;
                    mOrigMouseDownY = 0;
                    mMouseMoveY = 0;
                    mMouseDownY = 0;
                }
                else if ( mRotate )
                {
                    // The final rotation step is recorded so the paint methods keep applying it
                    // after mIsRotate clears. Syncing mOldAngle makes the next step start from
                    // zero.
                    PointF pts = new PointF(mOrigMouseDownX, mOrigMouseDownY);
                    mRotatePointFArray.Add(pts);
                    mRotateAngleArray.Add((mAngle - mOldAngle));

                    mRotate = false;
                    mIsRotate = false;
                    mMouseDownX = 0;
                    mMouseDownY = 0;
                    mMouseMoveX = 0;
                    mOrigMouseDownX = 0;
                    mOrigMouseDownY = 0;
                    mOldAngle = mAngle;
                }
                else if(mWinZoom)
                {
                    float zoomFactor1 = 0;
                    float zoomFactor2 = 0;
                    float oldMouseMove = 0;
                    float oldNeededY = 0;
                    float oldNeededX = 0;
                    float oldZoomY = mZoomFactor;
                    float neededZoom = 0;

                    if( mMouseMoveX >= mMouseMoveY )
                    {
                        zoomFactor1 = ( (Size)this.Size ).Width;
                        oldMouseMove = mMouseMoveX;
                        zoomFactor2 = ( (Size)this.Size ).Height;

                        // If the full factor would pass the maximum, the zoom is capped, and
                        // neededZoom becomes the factor actually applied.
                        if( mZoomFactor * ( zoomFactor1 / oldMouseMove ) > mMaxZoomFactor ) // If returns is greater than mMaxZoomFactor..
                        {
                            mZoomFactor = mMaxZoomFactor;
                            neededZoom = mZoomFactor / oldZoomY;
                        }
                        else 
                        {       
                            mZoomFactor *= zoomFactor1 / oldMouseMove;
                            neededZoom = zoomFactor1 / oldMouseMove;
                        }

                        oldNeededY = ( ( zoomFactor2 / neededZoom ) - mMouseMoveY ) / 2;
                        if ( oldNeededY  < 0 )
                        {
                            oldNeededY  = 0;
                        }
                    }
                    else
                    {
                        zoomFactor1 = ( (Size)this.Size).Height;
                        oldMouseMove = mMouseMoveY;
                        zoomFactor2 = ( (Size)this.Size ).Width;

                        //Verify if it is not out of the max zoom
                        if ( mZoomFactor * ( zoomFactor1 / oldMouseMove ) > mMaxZoomFactor )
                        {
                            mZoomFactor = mMaxZoomFactor;
                            neededZoom = mZoomFactor / oldZoomY;
                        }
                        else
                        {       
                            mZoomFactor *= zoomFactor1 / oldMouseMove;
                            neededZoom = zoomFactor1 / oldMouseMove;
                        }

                        oldNeededX = ( ( zoomFactor2 / neededZoom ) - mMouseMoveX ) / 2;

                        if ( oldNeededX < 0 )
                        {
                            oldNeededX = 0;
                        }
                    }

                    // When the zoom was capped, the rectangle no longer fills its driving side.
                    // That side's padding, still 0, is recomputed from the panel length minus the
                    // rectangle length, halved and divided by the applied factor.
                    if( mZoomFactor == mMaxZoomFactor )
                    {
                        if( oldNeededX == 0 )
                        {
                            if ( oldZoomY == mMaxZoomFactor )
                            {
                                oldNeededX = ( zoomFactor1 - oldMouseMove ) / 2;
                            }
                            else
                            {
                                oldNeededX = ( zoomFactor1 - oldMouseMove ) / 2 / neededZoom;
                            }
                        }
                        else
                        {
                            if ( oldZoomY == mMaxZoomFactor )
                            {
                                oldNeededY = ( zoomFactor1 - oldMouseMove ) / 2;
                            }
                            else
                            {
                                oldNeededY = ( zoomFactor1 - oldMouseMove ) / 2 / neededZoom;
                            }
                        }
                    }

                    // Moves the rectangle's top-left corner, minus the padding, to the panel
                    // origin, working in drawing units at the old zoom.
                    mCurrentX -= ( mMouseDownX - oldNeededX ) / oldZoomY;
                    mCurrentY -= ( mMouseDownY - oldNeededY ) / oldZoomY;

                    Invalidate();
 
                    mWinZoom = false;
                    mMouseMoveX = 0;
                    mMouseMoveY = 0;
                    mOrigMouseDownX = 0;
                    mOrigMouseDownY = 0;
                    mMouseDownX = 0;
                    mMouseDownY = 0;                
                }
                else if (mDragProbeIndice >= 0 && Mode == LVInteractiveDisplayPanel.MouseMode.Probe)
                {
                    // A probe that is Sticked, or is a re-dragged docked probe, is docked on
                    // release. A probe still Dragging freely stays in that state and on the
                    // cursor.
                    if (((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.Sticked)
                    {
                        DockProbe();
                    }
                    else if (((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.DockedDragging)
                    {
                        DockProbe();
                    }

                    Refresh();
                }
            }

            if (!mIsContinuousScreen)
            {
                // Removes the confinement set in OnMouseDown.
                Cursor.Clip = new System.Drawing.Rectangle(0, 0, 0, 0);
            }

            // Same topmost-object search as on press, reported as MouseUp.
            if (Mode == LVInteractiveDisplayPanel.MouseMode.Interaction)
            {
                bool objFound = false;
                int lastOrder = -1;
                for (int i = mInteractiveObjects.Count - 1; i >= 0; i--)
                {
                    if (GetObject((string)mInteractiveObjects[i]).IsPointOver(e.X, e.Y, this.ClientRectangle, ZoomFactor, CurrentX, CurrentY, GetGraphics()) &&
                        lastOrder < GetObjectOrder((string)mInteractiveObjects[i]))
                    {
                        objFound = true;
                        InteractiveObject = (string)mInteractiveObjects[i];
                        lastOrder = GetObjectOrder((string)mInteractiveObjects[i]);
                    }
                }
                if (objFound)
                {
                    Mode = LVInteractiveDisplayPanel.MouseMode.Interaction;
                }
                else
                {
                    Mode = LVInteractiveDisplayPanel.MouseMode.Pan;
                }

                if (Mode == LVInteractiveDisplayPanel.MouseMode.Interaction)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (InteractiveMouseClick != null)
                        {
                            InteractiveMouseClick(this, new LVInteractionEventArgs(InteractiveObject, MouseButton.Left, MouseEvent.MouseUp));
                        }
                    }
                    else if (e.Button == MouseButtons.Middle)
                    {
                        if (InteractiveMouseClick != null)
                        {
                            InteractiveMouseClick(this, new LVInteractionEventArgs(InteractiveObject, MouseButton.Middle, MouseEvent.MouseUp));
                        }

                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        if (InteractiveMouseClick != null)
                        {
                            InteractiveMouseClick(this, new LVInteractionEventArgs(InteractiveObject, MouseButton.Right, MouseEvent.MouseUp));
                        }
                    }
                }
            }

            base.OnMouseUp(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // No new hit test is made: the object and button come from the preceding press and
            // release.
            if (Mode == LVInteractiveDisplayPanel.MouseMode.Interaction)
            {
                if (mLastButton == MouseButton.Left)
                {
                    if (InteractiveMouseClick != null)
                    {
                        InteractiveMouseClick(this, new LVInteractionEventArgs(InteractiveObject, MouseButton.Left, MouseEvent.DoubleClick));
                    }
                }
                else if (mLastButton == MouseButton.Middle)
                {
                    if (InteractiveMouseClick != null)
                    {
                        InteractiveMouseClick(this, new LVInteractionEventArgs(InteractiveObject, MouseButton.Middle, MouseEvent.DoubleClick));
                    }
                }
                else if (mLastButton == MouseButton.Right)
                {
                    if (InteractiveMouseClick != null)
                    {
                        InteractiveMouseClick(this, new LVInteractionEventArgs(InteractiveObject, MouseButton.Right, MouseEvent.DoubleClick));
                    }
                }
            }

            base.OnDoubleClick(e);
        }

        protected override void OnMouseMove( MouseEventArgs e )
        {
            // First the motion deltas are measured, then they are applied to the active operation.
            // During a window zoom the deltas are measured later from the start point. During a
            // button zoom X is skipped, and during a rotate Y is skipped.
            if( !mWinZoom ) // Final Step
            {
                if( !mButtonZoom ) // 4 Step
                {
                    // In wrap mode the horizontal span of all screens is found, starting from 0 so
                    // the span always includes 0. A cursor within 2 pixels of an outer edge is
                    // moved to the other side, and the reference is reset so the jump itself
                    // counts as only 1 pixel. For example, with screens covering 0..3840, a cursor
                    // at 3839 moves to 2 with a reference of 1.
                    if (mIsContinuousScreen)  //Pour pouvoir deplacer les drawing sur le deuxieme ecran
                    {   //on voit la X minimum et maximum 
                        int XMin = 0;
                        int XMax = 0;

                        //Fo In loop all the screens get X minimum and maximum
                        Screen[] allscreen = Screen.AllScreens;

                        for (int i = 0; i < allscreen.Length; i++)
                        {
                            Screen eachScreen = (Screen)allscreen.GetValue(i);
                            if (eachScreen.Bounds.X < XMin)
                                XMin = eachScreen.Bounds.X;
                            if ((eachScreen.Bounds.X + eachScreen.Bounds.Width) > XMax)            
                                XMax = eachScreen.Bounds.X + eachScreen.Bounds.Width;

                        }

                        if (Cursor.Position.X > XMax - 2)
                        {
                            Cursor.Position = new Point(XMin + 2, Cursor.Position.Y);
                            mMouseDownX = Cursor.Position.X - 1;
                        }
                        else if (Cursor.Position.X < XMin + 1)
                        {
                            Cursor.Position = new Point(XMax - 2, Cursor.Position.Y);
                            mMouseDownX = Cursor.Position.X + 1;
                        }

                        mMouseMoveX = Cursor.Position.X - mMouseDownX;
                    }
                    else
                        mMouseMoveX = e.X - mMouseDownX;
                }

                if( !mRotate ) // 5 Step
                {
                    if (mIsContinuousScreen)  //Pour pouvoir deplacer les drawing sur le deuxieme ecran
                    {   //on voit la Y minimum et maximum 
                        int YMin = 0;
                        int YMax = 0;

                        //Fo In loop all the screens get Y minimum and maximum
                        Screen[] allscreen = Screen.AllScreens;

                        for (int i = 0; i < allscreen.Length; i++)
                        {
                            Screen eachScreen = (Screen)allscreen.GetValue(i);
                            if (eachScreen.Bounds.Y < YMin)
                                YMin = eachScreen.Bounds.Y;
                            if ((eachScreen.Bounds.Y + eachScreen.Bounds.Height) > YMax)
                                YMax = eachScreen.Bounds.Y + eachScreen.Bounds.Height;

                        }

                        if (Cursor.Position.Y > YMax - 2)
                        {
                            Cursor.Position = new Point(Cursor.Position.X, YMin + 2);
                            mMouseDownY = Cursor.Position.Y - 1;
                        }
                        else if (Cursor.Position.Y < YMin + 1)
                        {
                            Cursor.Position = new Point(Cursor.Position.X, YMax - 2);
                            mMouseDownY = Cursor.Position.Y + 1;
                        }

                        mMouseMoveY = Cursor.Position.Y - mMouseDownY;
                    }
                    else
                        mMouseMoveY = e.Y - mMouseDownY;
                }
            }

            // Panning converts pixels to drawing units. For example, 10 pixels at zoom 2 move 5
            // units, or 2.5 with Shift. The reference is reset so each move adds only its own
            // motion.
            if( mMove ) // 1 Step
            {
                if(mShiftKeyPressed)
                {
                    mCurrentX += mMouseMoveX / mZoomFactor / 2;
                    mCurrentY += mMouseMoveY / mZoomFactor / 2;
                }
                else
                {
                    mCurrentX += mMouseMoveX / mZoomFactor;
                    mCurrentY += mMouseMoveY / mZoomFactor;
                }
                
                if (mIsContinuousScreen)
                {
                    mMouseDownX = Cursor.Position.X;
                    mMouseDownY = Cursor.Position.Y;
                }
                else
                {
                    mMouseDownX = e.X;
                    mMouseDownY = e.Y;
                }

                Invalidate();
            }
            else if( mButtonZoom ) // 2 Step
            {
                float zoom = mZoomFactor;

                // Only the direction of vertical motion counts: each move event up zooms in one
                // step (one sixth with Shift) and each move down zooms out, whatever the distance.
                // The limit checks always use the full step, even with Shift.
                if(mMouseMoveY < 0)
                {
                    if( mZoomFactor + mZoomStepFactor <= mMaxZoomFactor )
                    {
                        if(mShiftKeyPressed)
                        {
                            mZoomFactor += mZoomStepFactor / 6;
                        }
                        else
                        {
                            mZoomFactor += mZoomStepFactor;
                        }
                    }
                }
                else if( mMouseMoveY > 0 )
                {
                    if( mZoomFactor - mZoomStepFactor >= mMinZoomFactor )
                    {
                        if(mShiftKeyPressed)
                        {
                            mZoomFactor -= mZoomStepFactor / 6;
                        }
                        else
                        {
                            mZoomFactor -= mZoomStepFactor;
                        }
                    }
                    else
                    {
                        mZoomFactor = mMinZoomFactor;
                    }
                }

                // Same fixed-point correction as the wheel, using the press point clamped in
                // OnMouseDown as the pivot.
                mCurrentX += ( mOrigMouseDownX - ( mOrigMouseDownX / zoom ) ) - ( mOrigMouseDownX - ( mOrigMouseDownX / mZoomFactor ) );
                mCurrentY += ( mOrigMouseDownY - ( mOrigMouseDownY / zoom ) ) - ( mOrigMouseDownY - ( mOrigMouseDownY / mZoomFactor ) );

                if (mIsContinuousScreen)
                {
                    mMouseDownY = Cursor.Position.Y;
                }
                else
                {
                    mMouseDownY = e.Y;
                }
                        
                Invalidate();
            }
            else if( mRotate ) // 3 Step
            {
                // Each move event turns the angle one degree in the direction of horizontal
                // motion. Setting mIsRotate makes the next paint apply the change about the pivot
                // set on press.
                if (mMouseMoveX > 0)
                {
                    //Incrementing angle by 1..
                    mAngle += 1.0f;

                    //If increamented angle reached max angle then reset it 
                    if (mAngle > MAX_ANGLE)
                    {
                        mAngle = MIN_ANGLE;
                    }
                }
                else if (mMouseMoveX < 0)
                {
                    //Decreamenting angle by 1..
                    mAngle -= 1.0f;

                    //If decremented angle reached min angle then reset it..
                    if (mAngle < 0)
                    {
                        mAngle = MAX_ANGLE;
                    }          
                }

                mIsRotate = true;
                if (mIsContinuousScreen)
                {
                    mMouseDownX = Cursor.Position.X;
                }
                else
                {
                    mMouseDownX = e.X;
                }
         
                Invalidate();
            }
            else if( mWinZoom ) // 6 Step
            {
                // The rectangle is normalised for drawing: mMouseDown becomes the top-left corner
                // on each axis where the drag went left or up, and the sizes become absolute.
                mMouseMoveX = e.X - mOrigMouseDownX;
                mMouseMoveY = e.Y - mOrigMouseDownY;

                if( mMouseMoveX > 0 )
                {
                    mMouseDownX = mOrigMouseDownX;
        
                    if(mMouseMoveY > 0)
                    {
                        mMouseDownY = mOrigMouseDownY;
                    }
                    if(mMouseMoveY < 0)
                    {
                        mMouseDownY = e.Y;
                    }
                }
                else
                {
                    mMouseDownX = e.X;

                    if(mMouseMoveY > 0)
                    {
                        mMouseDownY = mOrigMouseDownY;
                    }
                    else
                    {
                        mMouseDownY = e.Y;
                    }
                }

                mMouseMoveX = Math.Abs(mMouseMoveX);
                mMouseMoveY = Math.Abs(mMouseMoveY);

                Invalidate();
            }

            // While a probe is dragged, the point where its tip would land is computed from the
            // cursor. The nearest test point within range is passed to StickProbe, which may still
            // refuse it.
            if (mDragProbeIndice >= 0 && Mode == LVInteractiveDisplayPanel.MouseMode.Probe &&
                (((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.Dragging ||
                 ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.DockedDragging))
            {
                Point p = ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).ProbeImage.ExtremityFromGrab( new Point( e.X , e.Y ) );
                LVTestPoint nearTP = FindNearTestPoint( p.X , p.Y );
                if ( nearTP != null )
                {
                    StickProbe( nearTP );
                }

                Invalidate();
            }
            else if (mDragProbeIndice >= 0 && Mode == LVInteractiveDisplayPanel.MouseMode.Probe &&
                     ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.Sticked)
            {
                // A stuck probe comes free only when one move event jumps 10 pixels or more from
                // the position stored at the end of the previous event. For example, a jump of
                // (6,8) gives exactly 10.
                Point distance = new Point(e.X - mCursorPosition.X, e.Y - mCursorPosition.Y);
                int delta = (int)( Math.Sqrt( (double)( distance.X * distance.X + distance.Y * distance.Y ) ) );

                if (delta >= 10)
                {
                    UnStickProbe();
                }

                Invalidate();
            }
            else if (mDragProbeIndice >= 0)
            {
                // The first move after pressing a docked probe turns the press into a drag. The
                // probe leaves its test point at once, signalled by UnDockedProbe, and the panel
                // enters Probe mode, saving the old mode.
                if ( Mode == LVInteractiveDisplayPanel.MouseMode.OverProbe || Mode == LVInteractiveDisplayPanel.MouseMode.Pan )
                {
                    if (((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.DockedDragOrSelected)
                    {
                        ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State = LVInteractiveDisplayPanel.ProbeState.DockedDragging;
                        if (UnDockedProbe != null)
                        {
                            UnDockedProbe(this, new LVProbeEventArgs(mDragProbeIndice,
                                           ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).TP.TP,
                                           ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).ProbeImage.Instrument));
                        }

                        mLastMode = Mode;
                        Mode = LVInteractiveDisplayPanel.MouseMode.Probe;
                        Invalidate();
                    }
                }
            }

            // Precedence is (Pan with no button pressed) or Interaction. While the cursor hovers,
            // the mode switches between Interaction and Pan according to what lies under it.
            if( Mode == LVInteractiveDisplayPanel.MouseMode.Pan && e.Button == MouseButtons.None || Mode == LVInteractiveDisplayPanel.MouseMode.Interaction )
            {
                bool objFound = false;
                int lastOrder = -1;
                for ( int i = mInteractiveObjects.Count - 1; i >= 0; i-- )
                {
                    if ( GetObject( (string)mInteractiveObjects[i] ).IsPointOver( e.X , e.Y , this.ClientRectangle , ZoomFactor , CurrentX , CurrentY , GetGraphics() ) &&
                        lastOrder < GetObjectOrder( (string)mInteractiveObjects[i] ) )
                    {
                        objFound = true;
                        InteractiveObject = (string)mInteractiveObjects[i];
                        lastOrder = GetObjectOrder( (string)mInteractiveObjects[i] );
                    }
                }
                if ( objFound )
                {
                    Mode = MouseMode.Interaction;
                }
                else
                {
                    Mode = MouseMode.Pan;
                }
            }

            // Runs after the object test, so it only sees Pan if no interactive object was hit:
            // interactive objects win over probes. An OverProbe cursor that leaves every probe
            // goes back to Pan.
            if ( Mode == MouseMode.Pan && e.Button == MouseButtons.None || Mode == LVInteractiveDisplayPanel.MouseMode.OverProbe)
            {
                bool isOverAProbe = false;

                for ( int i = 0; i < mProbes.Count; i++ )
                {
                    if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).State == LVInteractiveDisplayPanel.ProbeState.Docked ||
                         ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).State == LVInteractiveDisplayPanel.ProbeState.Selected )
                    {
                        Point pIndice = ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).ProbeImage.OrigineFromExtremity( GetTPPosition( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).TP ) );
                        pIndice = new Point( e.X - pIndice.X , e.Y - pIndice.Y );
                        if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).ProbeImage.IsPointOnProbe( pIndice ) )
                        {
                            isOverAProbe = true;
                            mOverProbe = i;
                        }
                    }
                }

                if ( isOverAProbe )
                {
                    Mode = MouseMode.OverProbe;
                }
                else
                {
                    Mode = MouseMode.Pan;
                }
            }

            // Stored only at the end, because the Sticked check above measures against the
            // position from the previous event.
            mCursorPosition.X = e.X;
            mCursorPosition.Y = e.Y;

            //Probe Line Update
            if ( Mode == MouseMode.Probe )
            {
                // Every move repaints in Probe mode, so the dragged image follows the cursor.
                Invalidate();
            }

            base.OnMouseMove( e );
        }

        /// <summary>
        /// Scans every layer for objects whose exact runtime type is LVTestPoint and which report
        /// the point as near. Of these it keeps the one with the smallest distance, the first found
        /// on a tie. Returns null if none is near.
        /// </summary>
        protected LVTestPoint FindNearTestPoint( int x , int y )
        {
            LVTestPoint nearTP = null;
            float nearDistance = -1;

            for ( int j = 0; j < mLVGraphicLayerColl.Count; j++ )
            {
                for ( int i = 0; i < ( (LVGraphicLayer)mLVGraphicLayerColl[j] ).Count; i++ )
                {
                    LVVectorObject obj = ( (LVGraphicLayer)mLVGraphicLayerColl[j] )[i];

                    // The type comparison is exact, so classes derived from LVTestPoint are
                    // skipped.
                    if ( typeof( LVTestPoint ) == obj.GetType() &&
                         IsPointNearTP( (LVTestPoint)obj , x , y ) )
                    {
                        if ( nearDistance < 0 )
                        {
                            nearTP = (LVTestPoint)obj;
                            nearDistance = GetDistanceFromPoint( nearTP , x , y );
                        }
                        else
                        {
                            if ( GetDistanceFromPoint( (LVTestPoint)obj , x , y ) < nearDistance )
                            {
                                nearTP = (LVTestPoint)obj;
                                nearDistance = GetDistanceFromPoint( nearTP , x , y );
                            }
                        }
                    }
                }
            }

            return nearTP;
        }
        [ComVisible(true)]
        public float GetDistanceFromPoint( LVTestPoint lTP , int x , int y )
        {
            // Distance is measured at the current zoom and pan, so the same test point can be near
            // at one zoom and out of range at another.
            return lTP.GetDistanceFromPoint( x , y , ZoomFactor , CurrentX , CurrentY );
        }
        protected bool IsPointNearTP( string aName , int x , int y )
        {
            // A direct cast: a named object that is not an LVTestPoint throws
            // InvalidCastException. A null lookup gives false here and (0,0) in GetTPPosition.
            LVTestPoint lTP = (LVTestPoint)GetObject( aName );

            if ( lTP != null )
            {
                return lTP.IsPointNearTP( x , y , ClientRectangle , ZoomFactor , CurrentX , CurrentY , GetGraphics() );
            }

            return false;
        }
        protected Point GetTPPosition( string aName )
        {
            LVTestPoint lTP = (LVTestPoint)GetObject( aName );

            if ( lTP != null )
            {
                // The dock position is in panel pixels for the current view. Probes are drawn and
                // hit-tested relative to it, so docked probes follow pan and zoom.
                return lTP.GetDockPosition( ZoomFactor , CurrentX, CurrentY );
            }

            return new Point( 0 , 0 );
        }
        protected bool IsPointNearTP( LVTestPoint TP , int x , int y )
        {
            return TP.IsPointNearTP( x , y , ClientRectangle , ZoomFactor , CurrentX , CurrentY , GetGraphics() );
        }
        protected Point GetTPPosition( LVTestPoint TP )
        {
            return TP.GetDockPosition( ZoomFactor , CurrentX , CurrentY );
        }

        /// <summary>
        /// Turns a stuck probe back into a freely dragged one. Its test point stays assigned until
        /// another StickProbe replaces it.
        /// </summary>
        protected void UnStickProbe()
        {
            if (((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State == LVInteractiveDisplayPanel.ProbeState.Sticked
                && Mode == MouseMode.Probe)
            {
                ((LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice]).State = LVInteractiveDisplayPanel.ProbeState.Dragging;
            }
        }

        protected void StickProbe( LVTestPoint TP )
        {
            if ( mDragProbeIndice >= 0 && Mode == MouseMode.Probe )
            {
                if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).State == LVInteractiveDisplayPanel.ProbeState.Dragging ||
                     ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).State == LVInteractiveDisplayPanel.ProbeState.DockedDragging )
                {
                    // The test point must support every instrument bit of the probe. For example,
                    // probe 0b010 against test point 0b110 passes, while against 0b100 the AND
                    // gives 0 and fails.
                    if ( ( TP.Instruments & ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).ProbeImage.Instrument ) == ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).ProbeImage.Instrument )
                    {
                        bool add = true;
                        // A second probe with the same instrument cannot stick to a test point
                        // that already has one docked. The dragged probe is never Docked during
                        // the drag, so it never blocks itself.
                        for ( int i = 0; i < mProbes.Count; i++ )
                        {
                            if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).State == LVInteractiveDisplayPanel.ProbeState.Docked &&
                                 ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).TP.TP == TP.TP &&
                                 ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).ProbeImage.Instrument == ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).ProbeImage.Instrument )
                            {
                                add = false;
                            }
                        }
                        if ( add )
                        {
                            ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).TP = TP;
                            ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).State = LVInteractiveDisplayPanel.ProbeState.Sticked;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Docks the dragged probe on its test point and raises DockedProbe. The mode saved at drag
        /// start is restored even when nothing was docked.
        /// </summary>
        protected void DockProbe()
        {
            if ( mDragProbeIndice >= 0 && Mode == MouseMode.Probe )
            {
                if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).State == LVInteractiveDisplayPanel.ProbeState.DockedDragging ||
                     ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).State == LVInteractiveDisplayPanel.ProbeState.Sticked )
                {
                    if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).TP != null )
                    {
                        ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).State = LVInteractiveDisplayPanel.ProbeState.Docked;

                        if ( DockedProbe != null )
                        {
                            DockedProbe( this , new LVProbeEventArgs( mDragProbeIndice ,
                                                                                              ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).TP.TP ,
                                                                                              ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).ProbeImage.Instrument ) );
                        }
                    }
                }
            }

            Mode = mLastMode;
        }

        protected void SaveThisView()
        {
            // With a limit of 0 or less nothing is recorded. Otherwise the oldest entries are
            // removed from the end until there is room. For example, a limit of 3 with 3 stored
            // removes one, then inserts, ending at 3.
            if( mMaxPreviousViews > 0 )
            {
                while( mPreviousViews.Count >= mMaxPreviousViews )
                {
                    mPreviousViews.RemoveAt( mPreviousViews.Count - 1 );
                }

                mPreviousViews.Insert( 0 , new LVInteractiveDisplayPanel.LVPreviousView( mZoomFactor , mCurrentX , mCurrentY ) );

                // Count 1 right after an insert means the history was empty before, so listeners
                // learn that PreviousView can now go back.
                if ( mPreviousViews.Count == 1 && PreviousViewsNotEmpty != null )
                {
                    PreviousViewsNotEmpty( this , new EventArgs() );
                }
            }
        }

        /// <summary>
        /// Default painter. The back buffer is created once at the primary screen's size, which
        /// also runs FitToWindow on the first paint. Each layer within its fading margin is
        /// rendered into the buffer separately and drawn onto the control. Probes are drawn last,
        /// directly on the control.
        /// </summary>
        private void PaintFading( PaintEventArgs e )
        {
            if ( mImage == null )
            {
                //Go for double Buffering..In bitmap 
                mImage = new System.Drawing.Bitmap( Screen.PrimaryScreen.Bounds.Size.Width , Screen.PrimaryScreen.Bounds.Size.Height );
                mGraphicContext = System.Drawing.Graphics.FromImage( mImage );

                FitToWindow();
            }

            for ( int i = 0; i < mLVGraphicLayerColl.Count; i++ )
            {
                // A layer is drawn if the zoom lies within its visible range widened by
                // mFadingFactor on both sides. Inside the plain range it is not faded. For
                // example, range 10..50 with fading 5 at zoom 53 is drawn and faded.
                if ( ( (LVGraphicLayer)mLVGraphicLayerColl[i] ).MinVisibleZoom - mFadingFactor <= mZoomFactor &&
                     ( (LVGraphicLayer)mLVGraphicLayerColl[i] ).MaxVisibleZoom + mFadingFactor >= mZoomFactor )
                {
                    if( ( (LVGraphicLayer)mLVGraphicLayerColl[i] ).MinVisibleZoom <= mZoomFactor &&
                        ( (LVGraphicLayer)mLVGraphicLayerColl[i] ).MaxVisibleZoom >= mZoomFactor )
                    {
                        mLayerFading = false;
                    }
                    else
                    {
                        mLayerFading = true;
                    }

                    //Begin the container
                    mGraphicsContainer = mGraphicContext.BeginContainer();

                    //clearing the canvas to use transperancy..
                    mGraphicContext.Clear(Color.Transparent);

                    if(mAntiAlias)
                    {
                        mGraphicContext.SmoothingMode = SmoothingMode.AntiAlias;
                        mGraphicContext.TextRenderingHint =
                                        System.Drawing.Text.TextRenderingHint.AntiAlias;
                    }

                    if(mWorldMatrix == null)
                    {
                        mWorldMatrix = new Matrix();
                    }

                    // Recorded rotations are replayed in order, each about its own pivot in
                    // drawing units. Because translate and scale are appended after them, rotation
                    // happens before pan and zoom.
                    if (mRotatePointFArray.Count > 0)
                    {
                        for (int l = 0; l < mRotatePointFArray.Count; l++) 
                        {
                            PointF rotPt = (PointF)mRotatePointFArray[l];
                            PointF rotP = new PointF(rotPt.X, ((PointF)mRotatePointFArray[l]).Y);
                            float rotAngle = (float)mRotateAngleArray[l];
                            mWorldMatrix.RotateAt(rotAngle, rotP, MatrixOrder.Append);
                        }
                    }

                    if (mIsRotate)
                    {
                        PointF ptRoatate = new PointF(mOrigMouseDownX, mOrigMouseDownY);

                        //Rotating and appending rotation with current matrix
                        mWorldMatrix.RotateAt(mAngle - mOldAngle, ptRoatate, MatrixOrder.Append);

                        this.Parent.Invalidate();
                    }

                    //Taking Drawing Translate & Scale in Consideration
                    mWorldMatrix.Translate( mCurrentX , mCurrentY , MatrixOrder.Append );
                    mWorldMatrix.Scale( mZoomFactor , mZoomFactor , MatrixOrder.Append );
                    mGraphicContext.Transform = mWorldMatrix;
    
                    //Reset the matrix, otherwise messes up every time the function runs..
                    mWorldMatrix.Reset();
    
                    ((LVGraphicLayer) mLVGraphicLayerColl[i]).Draw(this);
    
                    //Ending the container
                    mGraphicContext.EndContainer(mGraphicsContainer);
    
                    //Conditions
                    if ( mWinZoom )
                    {
                        //Drawing Selection Rectangle for Window Zoom
                        Pen redPen = new Pen ( Color.Black , 1.0F);
                        // The window-zoom rectangle is drawn in panel pixels, after the container
                        // ends, so the world transform does not apply to it.
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)mMouseDownX, 
                            (int)mMouseDownY, (int)mMouseMoveX, (int)mMouseMoveY);
                        mGraphicContext.DrawRectangle(redPen,rect);
                        redPen.Dispose();
                    }

                    if( mLayerFading )
                    {
                        float delta = 0;

                        if( ((LVGraphicLayer) mLVGraphicLayerColl[i]).MinVisibleZoom <= mZoomFactor )
                        {
                            // This reduces to distance outside the range * 256 / FadingFactor,
                            // capped at 255. For example, zoom 53 against a maximum of 50 with
                            // fading 5 gives 153.6.
                            delta = ( mZoomFactor - ((LVGraphicLayer) mLVGraphicLayerColl[i]).MaxVisibleZoom ) / mZoomStepFactor * (256 / ( mFadingFactor / mZoomStepFactor ) );
                        }
                        else
                        {
                            delta = ( ((LVGraphicLayer) mLVGraphicLayerColl[i]).MinVisibleZoom - mZoomFactor ) / mZoomStepFactor * (256 / ( mFadingFactor / mZoomStepFactor ) );
                        }

                        if( delta > 255 )
                        {
                            delta = 255;
                        }

                        //Fading Drawing if Zooming in
                        mColorMatrix.Matrix33 = 0.003921569F * ( 255 - delta );

                        mIa.SetColorMatrix( mColorMatrix );

                        e.Graphics.DrawImageUnscaled( mImage , ClientRectangle );
                    }
                    else
                    {
                        e.Graphics.DrawImageUnscaled( mImage , ClientRectangle );
                    }
                }

                //make mIsRotate false after all drawing have been rotated 
                //to make sure using Rotation earlier didn't affect other layers
                if (i == mLVGraphicLayerColl.Count - 1 && mIsRotate)
                {
                    mGraphicContext.Clear(Color.Transparent);
                    System.Drawing.Brush drawingBrush = new SolidBrush(Color.Red);
                    mGraphicContext.FillEllipse(drawingBrush, (mOrigMouseDownX + mCurrentX) * mZoomFactor, (mOrigMouseDownY + mCurrentY) * mZoomFactor, 3, 3);
                    mIsRotate = false;

                    e.Graphics.DrawImage(mImage, ClientRectangle);
                }
            }

            DrawProbes( e );
        }

        /// <summary>
        /// Simpler painter used by Print. One transform covers all layers, only layers strictly
        /// inside their visible zoom range are drawn, there is no fading, and the buffer is drawn
        /// onto the target once.
        /// </summary>
        private void PaintNormal( PaintEventArgs e )
        {
            if ( mImage == null )
            {
                //Go for double Buffering..In bitmap 
                mImage = new System.Drawing.Bitmap( Screen.PrimaryScreen.Bounds.Size.Width , Screen.PrimaryScreen.Bounds.Size.Height );
                mGraphicContext = System.Drawing.Graphics.FromImage( mImage );
                
                FitToWindow();
            }

            //Begin the container
            mGraphicsContainer = mGraphicContext.BeginContainer();

            //clearing the canvas to use transperancy..
            mGraphicContext.Clear(Color.Transparent);

            if (mAntiAlias)
            {
                mGraphicContext.SmoothingMode = SmoothingMode.AntiAlias;
                mGraphicContext.TextRenderingHint =
                                System.Drawing.Text.TextRenderingHint.AntiAlias;
            }

            // Builds the same rotate, translate and scale sequence as PaintFading, in a local
            // matrix.
            Matrix m = new Matrix();

            if (mRotatePointFArray.Count > 0)
            {
                for (int i = 0; i < mRotatePointFArray.Count; i++) 
                {
                    PointF rotPt = (PointF)mRotatePointFArray[i];
                    PointF rotP = new PointF(rotPt.X, ((PointF)mRotatePointFArray[i]).Y);
                    float rotAngle = (float)mRotateAngleArray[i];
                    m.RotateAt(rotAngle, rotP, MatrixOrder.Append);
                }
            }

            if (mIsRotate)
            {
                PointF ptRoatate = new PointF(mOrigMouseDownX, mOrigMouseDownY);

                //Rotating and appending rotation with current matrix
                m.RotateAt(mAngle - mOldAngle, ptRoatate, MatrixOrder.Append);

                this.Parent.Invalidate();
            }

            m.Translate( mCurrentX , mCurrentY , MatrixOrder.Append );
            m.Scale( mZoomFactor , mZoomFactor , MatrixOrder.Append );
            mGraphicContext.Transform = m;

            for ( int i = 0; i < mLVGraphicLayerColl.Count; i++ )
            {
                if( ( (LVGraphicLayer)mLVGraphicLayerColl[i] ).MinVisibleZoom <= mZoomFactor &&
                    ( (LVGraphicLayer)mLVGraphicLayerColl[i] ).MaxVisibleZoom >= mZoomFactor )
                {
                    ( (LVGraphicLayer)mLVGraphicLayerColl[i] ).Draw( this );
                }
            }

            //Ending the container
            mGraphicContext.EndContainer( mGraphicsContainer );

            // The pivot dot is drawn after the container ends, in panel pixels, and the pending
            // rotation is cleared once it is painted.
            if (mIsRotate)
            {
                System.Drawing.Brush drawingBrush = new SolidBrush(Color.Red);
                mGraphicContext.FillEllipse(drawingBrush, (mOrigMouseDownX + mCurrentX) * mZoomFactor, (mOrigMouseDownY + mCurrentY) * mZoomFactor, 2, 2);
                mIsRotate = false;
            }

            //Conditions to display in the drawing surface...
            if ( mWinZoom )
            {
                //Drawing Selection Rectangle for Window Zoom
                Pen redPen = new Pen ( Color.Black , 1.0F);
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)mMouseDownX, 
                    (int)mMouseDownY, (int)mMouseMoveX, (int)mMouseMoveY);
                mGraphicContext.DrawRectangle(redPen,rect);
                redPen.Dispose();
            }

            e.Graphics.DrawImageUnscaled( mImage , ClientRectangle );

            DrawProbes( e );
        }

        /// <summary>
        /// Docked, stuck and pressed probes are drawn with the normal image, with the tip on their
        /// test point's dock position; Selected probes use SelectedImage. A probe being dragged is
        /// drawn at the cursor through its grab rule, and only when the cursor lies inside the
        /// panel.
        /// </summary>
        private void DrawProbes( PaintEventArgs e )
        {
            for ( int i = 0; i < mProbes.Count; i++ )
            {
                if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).State == LVInteractiveDisplayPanel.ProbeState.Docked ||
                     ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).State == LVInteractiveDisplayPanel.ProbeState.Sticked ||
                     ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).State == LVInteractiveDisplayPanel.ProbeState.DockedDragOrSelected )
                {
                    Point p = GetTPPosition( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).TP );
                    p = ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).ProbeImage.ExtremityFromPoint( p );
                    e.Graphics.DrawImageUnscaled( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).ProbeImage.Image , 
                        new Rectangle( p , new Size( 32 , 32 ) ) );
                }

                if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).State == LVInteractiveDisplayPanel.ProbeState.Selected )
                {
                    Point p = GetTPPosition( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).TP );
                    p = ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).ProbeImage.ExtremityFromPoint( p );
                    e.Graphics.DrawImageUnscaled( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[i] ).ProbeImage.SelectedImage , 
                        new Rectangle( p , new Size( 32 , 32 ) ) );
                }
            }

            // The dragged image is skipped when the cursor is marked outside, with (-1,-1) set by
            // OnMouseLeave, and also when either coordinate is exactly 0.
            if ( mDragProbeIndice >= 0 && Mode == LVInteractiveDisplayPanel.MouseMode.Probe &&
                 mCursorPosition.X > 0 && mCursorPosition.Y > 0 )
            {
                if ( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).State == LVInteractiveDisplayPanel.ProbeState.Dragging ||
                     ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).State == LVInteractiveDisplayPanel.ProbeState.DockedDragging )
                {
                    Point p = new Point( mCursorPosition.X , mCursorPosition.Y );
                    p = ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).ProbeImage.GrabFromPoint( p );
                    e.Graphics.DrawImageUnscaled( ( (LVInteractiveDisplayPanel.LVProbe)mProbes[mDragProbeIndice] ).ProbeImage.Image , 
                        new Rectangle( p , new Size( 32 , 32 ) ) );
                }
            }
        }

        /// <summary>
        /// Reports what lies under the cursor when the menu opens, but only for an
        /// LVDrawingContextMenu of that exact type and only when someone listens.
        /// </summary>
        private void ContextMenu_Popup( object sender , EventArgs e )
        {
            if ( ContextMenu.GetType() == typeof( LVDrawingContextMenu ) && DrawingContextMenuPop != null )
            {
                ArrayList names = new ArrayList();
                // Unlike the click handlers, every interactive object under the cursor is
                // collected, not just the topmost, starting from the end of the list.
                for ( int i = mInteractiveObjects.Count - 1; i >= 0; i-- )
                {
                    if ( GetObject( (string)mInteractiveObjects[i] ).IsPointOver( mCursorPosition.X , mCursorPosition.Y , ClientRectangle , ZoomFactor , CurrentX , CurrentY , GetGraphics() ) )
                    {
                        names.Add( (string)mInteractiveObjects[i] );
                    }
                }
                string[] selectedNames;
                if ( names.Count > 0 )
                {
                    selectedNames = (string[])names.ToArray( typeof( string ) );
                }
                else
                {
                    // With nothing under the cursor, the list holds a single localised text
                    // instead of object names.
                    selectedNames = new string[] { LVLanguage.GetText( "LKEY_PANEL_1" , Assembly.GetExecutingAssembly() ) };
                }

                int indice;

                // A probe index is passed only while the cursor is over a probe; otherwise -1.
                if ( Mode == LVInteractiveDisplayPanel.MouseMode.OverProbe )
                {
                    indice = mOverProbe;
                }
                else
                {
                    indice = -1;
                }

                DrawingContextMenuPop( this , new LVContextMenuPopEventArgs( selectedNames , indice ) );
            }
        }
    }
}
