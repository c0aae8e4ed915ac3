/*
 * Holds the pen, solid brush, font and string format used to draw an element, along with active
 * and inactive colors for the pen and brush. Each constructor creates a pen, a brush or both. It
 * then calls SetColor, which stores the given color as the active one and derives a light gray as
 * the inactive one. UpdateColor later switches the live pen and brush colors between those stored
 * pairs. Clone builds a fresh pen and brush but shares the font and string format instances. The
 * pen and brush members lock on the current object while changing it.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// Either mPen or mBrush may be null, depending on the constructor used; the color, width and
	/// dash-style members check for null before touching them.
	/// </summary>
	internal class LVDisplayInfo : ICloneable
	{
		[ComVisible(true)]
		public static readonly Color DEFAULTSHADOWCOLOR = Color.Gray;

		private Pen mPen;
		private SolidBrush mBrush;
		private Font mFont;
		private StringFormat mStringFormat;

		/// <summary>
		/// These pairs are kept apart from the live pen and brush colors and are only pushed into
		/// them by UpdateColor.
		/// </summary>
		private Color mActiveBrushColor;
		private Color mInactiveBrushColor;
		private Color mActivePenColor;
		private Color mInactivePenColor;

		[ComVisible(true)]
		public object Clone()
		{
			LVDisplayInfo result;
			if (mPen != null && mBrush != null)
			{
				lock (mPen)
				{
					lock (mBrush)
					{
						result = new LVDisplayInfo(mPen.Color, mBrush.Color);
						result.mActiveBrushColor = mActiveBrushColor;
						result.mInactiveBrushColor = mInactiveBrushColor;
						result.mActivePenColor = mActivePenColor;
						result.mInactivePenColor = mInactivePenColor;
						result.PenDashStyle = mPen.DashStyle;
						result.PenWidth = mPen.Width;
					}
				}
			}
			else
			{
				if (mPen == null && mBrush != null)
				{
					lock (mBrush)
					{
						result = new LVDisplayInfo(mBrush.Color, LVDisplayInfo.ColorMode.Fill);
						result.mActiveBrushColor = mActiveBrushColor;
						result.mInactiveBrushColor = mInactiveBrushColor;
					}
				}
				else
				{
					if (mPen != null && mBrush == null)
					{
						lock (mPen)
						{
							result = new LVDisplayInfo(mPen.Color, LVDisplayInfo.ColorMode.Outline);
							result.mActivePenColor = mActivePenColor;
							result.mInactivePenColor = mInactivePenColor;
							result.PenDashStyle = mPen.DashStyle;
							result.PenWidth = mPen.Width;
						}
					}
					else
					{
						result = null;
					}
				}
			}
			if (result != null)
			{
				// The source and the clone share the same Font and StringFormat instances; these
				// are not copied.
				if (mFont == null)
				{
					result.mFont = mFont;
					result.mStringFormat = mStringFormat;
					return result;
				}
				lock (mFont)
				{
					result.mFont = mFont;
					result.mStringFormat = mStringFormat;
					result.mFont = mFont;
					result.mStringFormat = mStringFormat;
					result.mFont = mFont;
					result.mStringFormat = mStringFormat;
				}
			}
			return result;
		}

		[ComVisible(true)]
		public Pen Pen
		{
			[ComVisible(true)]
			get
			{
				return mPen;
			}
			[ComVisible(true)]
			set
			{
				// With no pen yet there is nothing to lock on, so the value is stored directly.
				if (mPen == null)
				{
					mPen = value;
					return;
				}
				lock (mPen)
				{
					mPen = value;
				}
			}
		}

		[ComVisible(true)]
		public SolidBrush Brush
		{
			[ComVisible(true)]
			get
			{
				return mBrush;
			}
			[ComVisible(true)]
			set
			{
				if (mBrush == null)
				{
					mBrush = value;
					return;
				}
				lock (mBrush)
				{
					mBrush = value;
				}
			}
		}

		[ComVisible(true)]
		public Color PenColor
		{
			[ComVisible(true)]
			get
			{
				if (mPen != null)
				{
					return mPen.Color;
				}
				// Without a pen this getter reports white and the setter ignores the value; width
				// then reads as 0 and dash style as Solid.
				return Color.White;
			}
			[ComVisible(true)]
			set
			{
				if (mPen != null)
				{
					lock (mPen)
					{
						mPen.Color = value;
					}
				}
			}
		}

		[ComVisible(true)]
		public float PenWidth
		{
			[ComVisible(true)]
			get
			{
				if (mPen != null)
				{
					return mPen.Width;
				}
				return 0f;
			}
			[ComVisible(true)]
			set
			{
				if (mPen != null)
				{
					lock (mPen)
					{
						mPen.Width = value;
					}
				}
			}
		}

		[ComVisible(true)]
		public System.Drawing.Drawing2D.DashStyle PenDashStyle
		{
			[ComVisible(true)]
			get
			{
				if (mPen != null)
				{
					return mPen.DashStyle;
				}
				return System.Drawing.Drawing2D.DashStyle.Solid;
			}
			[ComVisible(true)]
			set
			{
				if (mPen != null)
				{
					lock (mPen)
					{
						mPen.DashStyle = value;
					}
				}
			}
		}

		[ComVisible(true)]
		public Color BrushColor
		{
			[ComVisible(true)]
			get
			{
				if (mBrush != null)
				{
					return mBrush.Color;
				}
				return Color.White;
			}
			[ComVisible(true)]
			set
			{
				if (mBrush != null)
				{
					lock (mBrush)
					{
						mBrush.Color = value;
					}
				}
			}
		}

		[ComVisible(true)]
		public FontStyle FontStyle
		{
			[ComVisible(true)]
			get
			{
				// These font getters read mFont without a null check, so a font must have been
				// given by a text constructor or the Font setter.
				return mFont.Style;
			}
		}

		[ComVisible(true)]
		public FontFamily FontFamily
		{
			[ComVisible(true)]
			get
			{
				return mFont.FontFamily;
			}
		}

		[ComVisible(true)]
		public float FontSize
		{
			[ComVisible(true)]
			get
			{
				return mFont.Size;
			}
		}

		[ComVisible(true)]
		public GraphicsUnit FontUnit
		{
			[ComVisible(true)]
			get
			{
				return mFont.Unit;
			}
		}

		[ComVisible(true)]
		public Font Font
		{
			[ComVisible(true)]
			get
			{
				return mFont;
			}
			[ComVisible(true)]
			set
			{
				if (mFont == null)
				{
					mFont = value;
					return;
				}
				lock (mFont)
				{
					mFont = value;
				}
			}
		}

		[ComVisible(true)]
		public Color ShadowColor
		{
			[ComVisible(true)]
			get
			{
				// Every instance reports the same static gray; no per-instance shadow color is
				// stored.
				return DEFAULTSHADOWCOLOR;
			}
		}

		[ComVisible(true)]
		public Color ActiveBrushColor
		{
			[ComVisible(true)]
			get
			{
				return mActiveBrushColor;
			}
			[ComVisible(true)]
			set
			{
				mActiveBrushColor = value;
			}
		}

		[ComVisible(true)]
		public Color InactiveBrushColor
		{
			[ComVisible(true)]
			get
			{
				return mInactiveBrushColor;
			}
			[ComVisible(true)]
			set
			{
				mInactiveBrushColor = value;
			}
		}

		[ComVisible(true)]
		public Color ActivePenColor
		{
			[ComVisible(true)]
			get
			{
				return mActivePenColor;
			}
			[ComVisible(true)]
			set
			{
				mActivePenColor = value;
			}
		}

		[ComVisible(true)]
		public Color InactivePenColor
		{
			[ComVisible(true)]
			get
			{
				return mInactivePenColor;
			}
			[ComVisible(true)]
			set
			{
				mInactivePenColor = value;
			}
		}

		[ComVisible(true)]
		public StringFormat StringFormat
		{
			[ComVisible(true)]
			get
			{
				return mStringFormat;
			}
			[ComVisible(true)]
			set
			{
				mStringFormat = value;
			}
		}

		[ComVisible(true)]
		public enum ColorMode
		{
			[ComVisible(true)]
			Outline,
			[ComVisible(true)]
			Fill
		}

		/// <summary>
		/// Creates both a pen of width 0 and a brush, so Clone later takes its pen-and-brush
		/// branch.
		/// </summary>
		public LVDisplayInfo(Color paramOutlineColor, Color paramFillColor)
		{
			mPen = new Pen(paramOutlineColor, 0f);
			mBrush = new SolidBrush(paramFillColor);
			SetColor(paramOutlineColor, paramFillColor);
		}

		/// <summary>
		/// Outline mode creates only the pen and leaves mBrush null; Fill mode creates only the
		/// brush and leaves mPen null.
		/// </summary>
		public LVDisplayInfo(Color paramColor, LVDisplayInfo.ColorMode paramColorMode)
		{
			if (paramColorMode == LVDisplayInfo.ColorMode.Outline)
			{
				mPen = new Pen(paramColor, 0f);
				SetColor(paramColor, LVDisplayInfo.ColorMode.Outline);
				return;
			}
			mPen = null;
			mBrush = new SolidBrush(paramColor);
			SetColor(paramColor, LVDisplayInfo.ColorMode.Fill);
		}

		/// <summary>
		/// Brush-only variant for text; the font and string format are stored by reference.
		/// </summary>
		public LVDisplayInfo(Color paramBrushColor, Font paramFont, StringFormat paramStringFormat)
		{
			mPen = null;
			mBrush = new SolidBrush(paramBrushColor);
			SetColor(paramBrushColor, LVDisplayInfo.ColorMode.Fill);
			mFont = paramFont;
			mStringFormat = paramStringFormat;
		}

		public LVDisplayInfo(Color paramPenColor, Color paramBrushColor, Font paramFont, StringFormat paramStringFormat)
		{
			mPen = new Pen(paramPenColor, 0f);
			mBrush = new SolidBrush(paramBrushColor);
			SetColor(paramPenColor, paramBrushColor);
			mFont = paramFont;
			mStringFormat = paramStringFormat;
		}

		/// <summary>
		/// Disposes only the pen and brush; the font and string format are not disposed here.
		/// </summary>
		~LVDisplayInfo()
		{
			if (mPen != null)
			{
				mPen.Dispose();
			}
			if (mBrush != null)
			{
				mBrush.Dispose();
			}
		}

		[ComVisible(true)]
		public void UpdateColor(bool paramIsEnabled)
		{
			if (paramIsEnabled)
			{
				if (mBrush != null)
				{
					lock (mBrush)
					{
						mBrush.Color = ActiveBrushColor;
					}
				}
				if (mPen != null)
				{
					lock (mPen)
					{
						mPen.Color = ActivePenColor;
					}
					return;
				}
			}
			else
			{
				if (mBrush != null)
				{
					lock (mBrush)
					{
						mBrush.Color = InactiveBrushColor;
					}
				}
				if (mPen != null)
				{
					lock (mPen)
					{
						mPen.Color = InactivePenColor;
					}
				}
			}
		}

		[ComVisible(true)]
		public void SetColor(Color paramPenColor, Color paramBrushColor)
		{
			// Averages the channels with integer division, then moves one fifth of the way from
			// 245 toward that average. For red (255,0,0): the sum is 255, 255/3 = 85, (85-245)/5 =
			// -32 and 245-32 = 213, giving gray 213. Black gives 196 and white gives 247, so
			// inactive grays stay within 196..247. Input alpha is ignored and the gray is opaque.
			int num = (int)paramBrushColor.R;
			num += (int)paramBrushColor.G;
			num += (int)paramBrushColor.B;
			num = 245 + (num / 3 - 245) / 5;
			mInactiveBrushColor = Color.FromArgb(num, num, num);
			mActiveBrushColor = paramBrushColor;
			num = (int)paramPenColor.R;
			num += (int)paramPenColor.G;
			num += (int)paramPenColor.B;
			num = 245 + (num / 3 - 245) / 5;
			mInactivePenColor = Color.FromArgb(num, num, num);
			mActivePenColor = paramPenColor;
		}

		[ComVisible(true)]
		public void SetColor(Color paramColor, LVDisplayInfo.ColorMode paramColorMode)
		{
			// Uses the same gray formula as the two-color overload, but updates only the pair
			// named by the mode and leaves the other pair unchanged.
			int num = (int)paramColor.R;
			num += (int)paramColor.G;
			num += (int)paramColor.B;
			num = 245 + (num / 3 - 245) / 5;
			if (paramColorMode == LVDisplayInfo.ColorMode.Outline)
			{
				mInactivePenColor = Color.FromArgb(num, num, num);
				mActivePenColor = paramColor;
				return;
			}
			mInactiveBrushColor = Color.FromArgb(num, num, num);
			mActiveBrushColor = paramColor;
		}
	}
}
