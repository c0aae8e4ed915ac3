/*
 * Holds an ordered list of vector objects as one layer, together with a zoom range and a layer id
 * that default to 1, 1 and -1. Items enter through the constructors, Add or AddAt, and Draw asks
 * each item to draw itself in list order. Lookups scan the list from the start and return the
 * first match, either by type and id or by name.
 */
using System;
using System.Collections;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// A collection of vectors that can be viewable or not as needed.
	/// </summary>
	internal class LVGraphicLayer : CollectionBase, IList, ICollection, IEnumerable
	{
        #region Construction

        public LVGraphicLayer()
        {
            mMaxVisibleZoom = 1;
            mMinVisibleZoom = 1;
            mLayerId = -1;
        }

        #endregion

        #region Other Fields

        private float mMaxVisibleZoom;
        private float mMinVisibleZoom;
        private int mLayerId;

        #endregion

        #region Construction

        public LVGraphicLayer(float paramMinVisibleZoom, float paramMaxVisibleZoom, int paramLayerId)
        {
            mMaxVisibleZoom = 1;
            mMinVisibleZoom = 1;
            mLayerId = -1;

            mMinVisibleZoom = paramMinVisibleZoom;
            mMaxVisibleZoom = paramMaxVisibleZoom;
            mLayerId = paramLayerId;            
        }


		/// <summary>
		/// Initialise a LVGraphicLayer.
		/// </summary>
		public LVGraphicLayer( ICollection paramLVVectorObjects )
		{
            mMaxVisibleZoom = 1;
            mMinVisibleZoom = 1;
            mLayerId = -1;
			// Each item is cast to LVVectorObject, so a collection holding any other type throws
			// InvalidCastException partway through, with the items before it already added.
			foreach ( LVVectorObject o in paramLVVectorObjects )
            {
                List.Add( o );
            }
		}
        #endregion



        #region Public Properties

        public float MinVisibleZoom
		{
            get { return mMinVisibleZoom; }
            set { mMinVisibleZoom = value; }
        }

        public float MaxVisibleZoom
		{
            get { return mMaxVisibleZoom; }
            set { mMaxVisibleZoom = value; }
        }

        public int LayerId
        {
            get { return mLayerId; }
            set { mLayerId = value; }
        }

		/// <summary>
		/// Returns or sets a vector at the given zero-based index.
		/// </summary>
		new public LVVectorObject this[ int paramIndex ]
		{
			get
			{
				return (LVVectorObject)List[ paramIndex ];
			}
			set
			{
				List[ paramIndex ] = value;
			}
        }

        #endregion

        #region Public Functions


        /// <summary>
		/// Draws all vectors in this layer.
		/// </summary>
        public void Draw(IDrawingEngine paramDrawingEngine)
		{				
			// Items draw in list order, so an item added later, or inserted at a higher index by
			// AddAt, is painted over the earlier ones.
			for ( int counter = 0; counter < List.Count; counter++ )
            {
				( (LVVectorObject)List[ counter ] ).Draw( paramDrawingEngine );			
            }
		}

        #endregion

        //*********Public functions*************//

        /// <summary>
		/// Adds a vector to this layer.
		/// </summary>
		/// <param name="o">Vector object to add.</param>
		public void Add(RaltaLia.Drawing.LVVectorObject o)
        {
			List.Add(o);
        }

        public void AddAt(RaltaLia.Drawing.LVVectorObject o, int index)
        {
            List.Insert(index, o);
        }

        public LVVectorObject GetObject(System.Type aType, int aId)
        {
            for (int i = 0; i < this.List.Count; i++)
            {
                // IsInstanceOfType also accepts subclasses of aType. The first item with a
                // matching Id wins, and null comes back when none matches.
                if (aType.IsInstanceOfType(this.List[i]) && ((LVVectorObject)this.List[i]).Id == aId)
                {
                    return (LVVectorObject)this.List[i];
                }
            }

            return null;
        }

        public LVVectorObject GetObject(string aName)
        {
            // Only the argument is upper-cased; the stored Name is compared exactly, so an item
            // whose Name holds lower-case letters is never found here. A null aName throws at
            // ToUpper.
            string lName = aName.ToUpper();
            for (int i = 0; i < this.List.Count; i++)
            {
                if (((LVVectorObject)this.List[i]).Name == lName)
                {
                    return (LVVectorObject)this.List[i];
                }
            }

            return null;
        }

        public int GetObjectOrder(string aName)
        {
            // Uses the same match as GetObject(string) but returns the zero-based list position,
            // or -1 when no name matches.
            string lName = aName.ToUpper();
            for (int i = 0; i < this.List.Count; i++)
            {
                if (((LVVectorObject)this.List[i]).Name == lName)
                {
                    return i;
                }
            }

            return -1;
        }

	}
}
