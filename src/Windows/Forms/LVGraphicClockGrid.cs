/*
 * Draws vertical grid lines at chosen positions along a horizontal axis. Positions are collected
 * with AddVerticalLine, which keeps them in ascending order, and are dropped with ClearLines.
 * DrawNormal draws nothing unless DoDrawGrid is set. Otherwise it converts each position to an
 * image x coordinate through HorizontalAxis and draws a full-height line there, so HorizontalAxis
 * must be assigned before any line is drawn.
 */
namespace RaltaLia.Windows.Forms
{
	using System;
    using System.Collections;
	using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;

    internal class LVGraphicClockGrid : LVGraphicGrid
    {
        // List of index to draw vertical lines on the axis
        private ArrayList verticalLinePos;

        // Flag to draw the grid
        private Boolean doDrawGrid;

        // Axis needed to draw vertical lines
        protected LVGraphicAxis horizontalAxis;

		public LVGraphicClockGrid()
        {
            // doDrawGrid starts false, so no lines are drawn until DoDrawGrid is enabled.
            verticalLinePos = new ArrayList();
        }

		[ComVisible(true)]
		public ArrayList VerticalLinePos
        {
			[ComVisible(true)]
			get
            {
                return verticalLinePos;
            }
			[ComVisible(true)]
			set
            {
                // A list assigned here replaces the sorted one as it is and is not re-sorted.
                // DrawNormal unboxes every entry as Int32, so any other element type throws.
                verticalLinePos = value;
            }
        }    

		[ComVisible(true)]
		public Boolean DoDrawGrid
        {
			[ComVisible(true)]
			get
            {
                return doDrawGrid;
            }
			[ComVisible(true)]
			set
            {
                doDrawGrid = value;
            }
        }

		[ComVisible(true)]
		public LVGraphicAxis HorizontalAxis
        {
			[ComVisible(true)]
			get
            {
                return horizontalAxis;
            }
			[ComVisible(true)]
			set
            {
                horizontalAxis = value;
            }
        }

		[ComVisible(true)]
		public void AddVerticalLine(Int32 linePos)
        {
            verticalLinePos.Add(linePos);
            // Sorting after each insert keeps positions ascending. For example, adding 30 and then
            // 10 gives [10, 30].
            verticalLinePos.Sort();
        }

		[ComVisible(true)]
		public void ClearLines()
        {
            verticalLinePos.Clear();
        }

        protected override void DrawNormal(Graphics g)
        {            
            // Draw the grid only if needed
            if (!doDrawGrid)
            {
                return;
            }
            
            // Draw the vertical line
            for (Int32 i = 0; i < this.verticalLinePos.Count; i++)
            {
                Int32 linePos = (Int32)this.verticalLinePos[i];
                // Draw the results
                // Protect the pen for cross thread access
                lock(mPen)
                {
                    // The same conversion gives both x coordinates, so each line is vertical and
                    // spans from y 0 to WindowSize.Height.
                    g.DrawLine(mPen, new Point(horizontalAxis.GetImgDataFromAxisData(linePos), 0), new Point(horizontalAxis.GetImgDataFromAxisData(linePos), WindowSize.Height));
                }
            }
        }
    }
}
