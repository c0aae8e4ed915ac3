/*
 * Computes axis-aligned bounding rectangles: for a layer, the union of its elements' boxes, and
 * for a drawing, the union of its non-empty layers' boxes.
 */
using System.Runtime.InteropServices;
using System.Collections;
using System.Drawing;

namespace RaltaLia.Drawing
{
	internal class LVDrawingBoundingBox
	{
		[ComVisible(true)]
		public static RectangleF GetDrawingBoundingBox(ArrayList aDrawing)
		{
			// Seeds from the first non-empty layer, stopping at the last one. If every layer is
			// empty, that last layer yields RectangleF.Empty and the result is a zero-size
			// rectangle at the origin.
			int first = 0;
			while (first < aDrawing.Count - 1 && ((LVGraphicLayer) aDrawing[first]).Count == 0)
				first++;
			RectangleF rect = GetLayerBoundingBox((LVGraphicLayer) aDrawing[first]);
			float top = rect.Y;
			float bottom = rect.Y + rect.Height;
			float right = rect.X + rect.Width;
			float left = rect.X;

			for(int g=0; g<aDrawing.Count; g++)
			{
				// Skipping empty layers keeps their RectangleF.Empty, which sits at 0,0, from
				// pulling the union toward the origin.
				if (((LVGraphicLayer) aDrawing[g]).Count == 0)
					continue;
				rect = GetLayerBoundingBox((LVGraphicLayer) aDrawing[g]);

				// Keeps the smallest left and top and the largest right and bottom. For example,
				// (0,0,10,10) and (5,-2,10,4) give left 0, top -2, right 15 and bottom 10, which
				// is (0,-2,15,12).
				if (rect.X < left)
					left = rect.X;
				if (rect.Y < top)
					top = rect.Y;
				if ((rect.X + rect.Width) > right)
					right = rect.X + rect.Width;
				if ((rect.Y + rect.Height) > bottom)
					bottom = rect.Y + rect.Height;

			}

			rect = new RectangleF(left,top,(right-left),(bottom-top));
		
			return rect;
		}

		[ComVisible(true)]
		public static RectangleF GetLayerBoundingBox(LVGraphicLayer aLayer)
		{
			if (aLayer.Count == 0)
				return RectangleF.Empty;
			RectangleF rect = aLayer[0].GetBoundingBox();
			float top = rect.Y;
			float bottom = rect.Y + rect.Height;
			float right = rect.X + rect.Width;
			float left = rect.X;

			// Starting at 0 compares element 0 with its own seed values, which leaves them
			// unchanged.
			for(int g=0; g<aLayer.Count; g++)
			{
				rect = aLayer[g].GetBoundingBox();

				if (rect.X < left)
					left = rect.X;
				if (rect.Y < top)
					top = rect.Y;
				if ((rect.X + rect.Width) > right)
					right = rect.X + rect.Width;
				if ((rect.Y + rect.Height) > bottom)
					bottom = rect.Y + rect.Height;

			}

			rect = new RectangleF(left,top,(right-left),(bottom-top));
		
			return rect;
		}
	}
}
