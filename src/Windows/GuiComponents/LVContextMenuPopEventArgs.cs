using System;
using System.Windows.Forms;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Localization;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
    /// Describes the arguments of the Pop event.
	/// </summary>
    class LVContextMenuPopEventArgs : EventArgs
	{
		#region Fields
        protected string[] mObjectId;
        protected int mProbeId;
		#endregion
		#region Methods
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="objectId">Array of id of the object under the cursor</param>
        /// <param name="probeId">Probe's Id</param>
		public LVContextMenuPopEventArgs(string[] objectId, int probeId)
		{
			// The array is stored by reference, not copied, so later changes to the caller's array
			// show through ObjectId.
			this.mObjectId = objectId;
            mProbeId = probeId;
		}
		#endregion
		#region Properties
		/// <summary>
        /// Get/Set Array of id of the object under the cursor
		/// </summary>
        [ComVisible(true)]
        public string[] ObjectId
		{
            [ComVisible(true)]
            get{return this.mObjectId;}
            // Null is accepted here, so readers of ObjectId must allow for it.
            [ComVisible(true)]
            set{this.mObjectId = value;}
		}
        /// <summary>
        /// Get/Set the Probe id.
        /// </summary>
        [ComVisible(true)]
        public int ProbeId
        {
            [ComVisible(true)]
            get { return mProbeId; }
            [ComVisible(true)]
            set { mProbeId = value; }
        }
		#endregion
	}
}
