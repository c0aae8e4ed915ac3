using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
    //:Class
    //LVHistogramBar is the class in charge of storing all informations about the vertical bars
    //of an histogram.
    [ComVisible(true)]
    internal class LVHistogramBar
    {
        #region Members
        protected float mStart;
        protected float mEnd;
        protected float mValue;
        protected bool mIsSelected;
        #endregion
        #region Constructeur

        //New
        public LVHistogramBar()
        {
            // The default bar spans 0 to 1 with a value of 0 and is not selected.
            mEnd = (float)1.0;
        }

        public LVHistogramBar(float aStart, float aEnd, float aValue)
        {
            // This default is overwritten straight away by aEnd.
            mEnd = (float)1.0;
            mStart = aStart;
            // Nothing enforces End being greater than Start; a reversed bar gives a negative width
            // when it is drawn.
            mEnd = aEnd;
            mValue = aValue;
        }

        #endregion // Constructeur
        #region Properties

      
        /// <summary>
        /// Start of the bar
        /// </summary>
        [
            ComVisible(true)
        ]
        public float Start
        {
            [ComVisible(true)]
            get { return mStart; }
            [ComVisible(true)]
            set { mStart = value; }
        }
        /// <summary>
        /// End of the bar
        /// </summary>
        [
            ComVisible(true)
        ]
        public float End
        {
            [ComVisible(true)]
            get { return mEnd; }
            [ComVisible(true)]
            set { mEnd = value; }
        }
        /// <summary>
        /// Value of the bar
        /// </summary>
        [
            ComVisible(true)
        ]
        public float Value
        {
            [ComVisible(true)]
            get { return mValue; }
            [ComVisible(true)]
            set { mValue = value; }
        }
        /// <summary>
        /// Determine whether this bar is selected or not.
        /// </summary>
        [
            ComVisible(true)
        ]
        public bool IsSelected
        {
            [ComVisible(true)]
            get { return mIsSelected; }
            [ComVisible(true)]
            set { mIsSelected = value; }
        }
     
        #endregion
    } //LVHistogramBar
} //RaltaLia.Windows.Forms
