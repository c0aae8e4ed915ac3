/*
 * Draws horizontal lines across the full width at the float positions held in a list, mapping each
 * position to a pixel row through the vertical axis. It replaces the grid's even divisions, so
 * when Style is Normal the inherited Draw calls this and then still draws the border rectangle.
 * Nothing is drawn while DoDrawGrid is false, and VerticalAxis must be assigned before drawing
 * with any position in the list.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
	internal class LVGraphicBitsGrid:LVGraphicGrid
	{
		public LVGraphicBitsGrid()
		{
			this.horizontalLinePos = new ArrayList();
		}

		/// <summary>
		/// Holds boxed floats. DrawNormal casts every entry back to float, so any other type put in
		/// through the setter throws InvalidCastException when drawn.
		/// </summary>
		ArrayList horizontalLinePos;

		/// <summary>
		/// False after construction, so a new grid draws no lines until this is set.
		/// </summary>
		bool doDrawGrid;
		

		protected LVGraphicAxis verticalAxis;

		[System.Runtime.InteropServices.ComVisible(true)]
		public ArrayList HorizontalLinePos
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return horizontalLinePos;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				horizontalLinePos = value;
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public bool DoDrawGrid
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return doDrawGrid;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				doDrawGrid = value;
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public LVGraphicAxis VerticalAxis
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				return verticalAxis;
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				verticalAxis = value;
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public void AddHorizontalLine(float linePos)
		{
			// Duplicates are kept and drawn twice on the same row.
			this.horizontalLinePos.Add(linePos);
			// Re-sorting after every add keeps the list ascending whatever order positions arrive
			// in.
			this.horizontalLinePos.Sort();
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public void ClearLines()
		{
			this.horizontalLinePos.Clear();
		}

		

		override protected void DrawNormal(Graphics g)
		{
			// This also skips the even divisions, since this override never calls the base
			// version.
			if(!doDrawGrid)
				return;

			for(int i = 0; i < horizontalLinePos.Count; i++)
			{
				float AxisYposition = (float) this.horizontalLinePos[i];
				// The pen is shared with other drawing code, so it is locked for each call that
				// uses it.
				lock(mPen)
					g.DrawLine(mPen, 
						new Point(0, this.verticalAxis.GetImgDataFromAxisData(AxisYposition)), 
						new Point(WindowSize.Width, verticalAxis.GetImgDataFromAxisData(AxisYposition)));
			}
		}

	}
}
