using System;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// The event args for the OutOfBoundAxis event, raised when a drawing on 
    /// an axis is out of the boundaries of the window.
    /// </summary>
    internal class OutOfBoundAxisEventArgs : EventArgs
    {
        #region MemVar

        /// <summary>
        /// Point is the position that fell outside; Bound is the limit it crossed.
        /// </summary>
        protected int mPoint;
        protected int mBound;
        protected OutOfBoundOrientation mOrientation;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aPoint">The position of the point</param>
        /// <param name="aBound">The bound of the axis</param>
        /// <param name="aOrientation">The orientation of the point relatively to the boundaries</param>
        public OutOfBoundAxisEventArgs(int aPoint, int aBound, OutOfBoundOrientation aOrientation)
        {
            // All three values are stored as given, with no check that Point really lies past
            // Bound.
            mPoint = aPoint;
            mBound = aBound;
            mOrientation = aOrientation;
        }


        #region Public props.

        /// <summary>
        /// Getter/setter on Point
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int Point
        {
            // The setters let a handler rewrite the values after the event is raised.
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return mPoint; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { mPoint = value; }
        }

        /// <summary>
        /// Getter/setter on Bound
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public int Bound
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return mBound; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { mBound = value; }
        }

        /// <summary>
        /// Getter/setter on Orientation
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public OutOfBoundOrientation Orientation
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get { return mOrientation; }
            [System.Runtime.InteropServices.ComVisible(true)]
            set { mOrientation = value; }
        }

        #endregion
    }
}
