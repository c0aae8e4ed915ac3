/*
 * Draws a polar grid of concentric rings, radial spokes and their value labels, and converts
 * between pixel positions and (angle, radius) data pairs. Draw and both two-coordinate conversions
 * rebuild the same layout from WindowSize: a square of side min(width, height), centered in the
 * window and inset by BorderLength. Rings are spaced by a whole number of pixels per data step.
 * Angles are in degrees, shifted by ZeroPosition and mirrored by RotationDir. Radius grows outward
 * from Min at the center, or from Max when ScaleInverted is set.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Reads mMin, mMax, mSpacing, mPen, mTextPen, mFont, mFormat, mUnits, mUnitsEnabled and
	/// WindowSize from the base LVGraphicAxis.
	/// </summary>
	internal class LVGraphicPolarAxis : LVGraphicAxis
	{
		/// <summary>
		/// Start of the angular range in degrees; the first spoke and the first angle label sit
		/// here.
		/// </summary>
		protected float mAngularMin;
		/// <summary>
		/// Degrees added to every angle before drawing or converting; with 0 and AngularMin 0,
		/// angle zero points right along +x.
		/// </summary>
		protected float mZeroPosition;
		/// <summary>
		/// When true, the center stands for Max and the outer ring for Min, in drawing, labels and
		/// both conversions.
		/// </summary>
		protected bool mScaleInverted;

		/// <summary>
		/// Draws the outer ring and the closing spoke; the color setters keep it in step with
		/// BorderColor.
		/// </summary>
		protected Pen mBorderPen;
		protected Pen mAngularTextPen;

		/// <summary>
		/// Extra pixels that push angle labels further out past the outer ring.
		/// </summary>
		protected float mAngularGradOffset;

		protected bool mAngularUnitsEnabled;

		/// <summary>
		/// Defaults give a full counter-clockwise 0 to 360 circle with a spoke every 45 degrees;
		/// sub-division counts of 1 add no extra rings or spokes, since those loops start at 1.
		/// </summary>
		public LVGraphicPolarAxis()
		{
			mRotationDir = LVRotationDir.CounterClockwise;
			mAngularSpacing = 45f;
			mAngularMax = 360f;
			mBorderLength = 25;
			mBorderColor = Color.Black;
			mAngularTextColor = Color.Black;
			mAngularUnits = UnitsDegrees;
			nbSubSpacing = 1;
			nbAngSubSpacing = 1;

			mBorderPen = new Pen(mBorderColor);
			mAngularTextPen = new Pen(mAngularTextColor);
		}
		~LVGraphicPolarAxis()
		{
			mBorderPen.Dispose();
			mAngularTextPen.Dispose();
		}
		protected LVRotationDir mRotationDir;
		[ComVisible(true)]
		public bool ScaleInverted
		{
			[ComVisible(true)]
			get{ return mScaleInverted; }
			[ComVisible(true)]
			set{ mScaleInverted = value; }
		}
		[ComVisible(true)]
		public LVRotationDir RotationDir
		{
			[ComVisible(true)]
			get{ return mRotationDir; }
			[ComVisible(true)]
			set{ mRotationDir = value; }
		}

		protected float mAngularSpacing;
		[ComVisible(true)]
		public float AngularSpacing
		{
			[ComVisible(true)]
			get{ return mAngularSpacing; }
			[ComVisible(true)]
			set{ mAngularSpacing = value; }
		}

		/// <summary>
		/// Parts each ring step is split into; each value above 1 adds value - 1 thin rings inside
		/// every step.
		/// </summary>
		protected int nbSubSpacing;
		[ComVisible(true)]
		public int SubSpacing
		{
			[ComVisible(true)]
			get{ return nbSubSpacing; }
			[ComVisible(true)]
			set{ nbSubSpacing = value; }
		}

		protected int nbAngSubSpacing;
		[ComVisible(true)]
		public int AngularSubSpacing
		{
			[ComVisible(true)]
			get{ return nbAngSubSpacing; }
			[ComVisible(true)]
			set{ nbAngSubSpacing = value; }
		}

		[ComVisible(true)]
		public float AngularMin
		{
			[ComVisible(true)]
			get{ return mAngularMin; }
			[ComVisible(true)]
			set{ mAngularMin = value; }
		}
		protected float mAngularMax;
		[ComVisible(true)]
		public float AngularMax
		{
			[ComVisible(true)]
			get{ return mAngularMax; }
			[ComVisible(true)]
			set{ mAngularMax = value; }
		}
		[ComVisible(true)]
		public float ZeroPosition
		{
			[ComVisible(true)]
			get{ return mZeroPosition; }
			[ComVisible(true)]
			set{ mZeroPosition = value; }
		}
		protected int mBorderLength;
		[ComVisible(true)]
		public int BorderLength
		{
			[ComVisible(true)]
			get{ return mBorderLength; }
			[ComVisible(true)]
			set{ mBorderLength = value; }
		}

		protected Color mBorderColor;
		[ComVisible(true)]
		public Color BorderColor
		{
			[ComVisible(true)]
			get{ return mBorderColor; }
			// Takes the same lock Draw holds while using this pen, so the color change waits for
			// any draw holding it.
			[ComVisible(true)]
			set{ mBorderColor = value; lock(mBorderPen) mBorderPen.Color = mBorderColor;}
		}
		protected Color mAngularTextColor;
		[ComVisible(true)]
		public Color AngularTextColor
		{
			[ComVisible(true)]
			get{ return mAngularTextColor; }
			[ComVisible(true)]
			set{ mAngularTextColor = value; lock(mAngularTextPen) mAngularTextPen.Color = mAngularTextColor;}
		}

		protected string mAngularUnits;
		[ComVisible(true)]
		public string AngularUnits
		{
			[ComVisible(true)]
			get{ return mAngularUnits; }
			[ComVisible(true)]
			set{ mAngularUnits = value; }
		}

		[ComVisible(true)]
		public float AngularOffset
		{
			[ComVisible(true)]
			get{ return mAngularGradOffset; }
			[ComVisible(true)]
			set{ mAngularGradOffset = value; }
		}

		[ComVisible(true)]
		public bool ShowAngularUnits
		{
			[ComVisible(true)]
			get{ return mAngularUnitsEnabled; }
			[ComVisible(true)]
			set{ mAngularUnitsEnabled = value; }
		}

		[ComVisible(true)]
		public static string UnitsDegrees
		{
			[ComVisible(true)]
			get{ return " " + (char)176; }
		}

		[ComVisible(true)]
		public static string UnitsRad
		{
			[ComVisible(true)]
			get{ return " rad"; }
		}

		[ComVisible(true)]
		public PointF GetAxisDataFromImgData(System.Drawing.Point aImgPoint)
		{
			// Number of ring steps; e.g. Min 0, Max 100, Spacing 20 gives 5.
			float YStepV = (mMax-mMin)/mSpacing;
			int x = 0;
			int y = 0;
			int nbPasRayon;
			Point CenterPosition = new Point(0,0);
			SizeF popu = new SizeF(0f,0f);
			// The shorter window side sets the radius, and the other side is centered with x or y.
			if(WindowSize.Height > WindowSize.Width)
			{
				// Pixels per ring step; for a 400x300 window with border 25 and 5 steps, (150 -
				// 25) / 5 truncates to 25.
				nbPasRayon = (int)((WindowSize.Width/2f-mBorderLength)/YStepV);
				y = (int)((WindowSize.Height-WindowSize.Width)/2);
			}
			else
			{
				nbPasRayon = (int)((WindowSize.Height/2f-mBorderLength)/YStepV);
				x = (int)((WindowSize.Width-WindowSize.Height)/2);
			}
			if (nbPasRayon < 0)
				nbPasRayon = 0;

			// Continuing the example: x = 50, so the center is (25 + 50 + 125, 25 + 0 + 125) =
			// (200, 150) and the pixel radius is 125.
			CenterPosition = new Point((int)(mBorderLength+x+YStepV*nbPasRayon),(int)(mBorderLength+y+YStepV*nbPasRayon));
			popu = new SizeF(YStepV*nbPasRayon, YStepV*nbPasRayon);

			// Reduces to (X - center.X) * span / radius, the offset in data units; the screen y is
			// flipped in the next line so up is positive.
			double lX=(aImgPoint.X-CenterPosition.X+popu.Width)*Math.Abs(mMax-mMin)/popu.Width-Math.Abs(mMax-mMin);
			double lY=(-aImgPoint.Y+CenterPosition.Y+popu.Height)*Math.Abs(mMax-mMin)/popu.Height-Math.Abs(mMax-mMin);
			double  lTheta;

			// Degrees from atan2 lie in (-180, 180] and are not wrapped after the ZeroPosition
			// shift. In the example, pixel (325, 150) gives lX 100, lY 0 and theta -ZeroPosition.
			if (this.mRotationDir == LVRotationDir.CounterClockwise)
				lTheta = Math.Atan2(lY,lX)/Math.PI*180-mZeroPosition;
			else 
				lTheta = -Math.Atan2(lY,lX)/Math.PI*180+mZeroPosition;

			//axis inverted management
			double r;
			// Distance from the center in data units is added to Min, or subtracted from Max when
			// inverted.
			if (mScaleInverted)
				r = -Math.Sqrt(lX*lX+lY*lY)+mMax;
			else
				r = Math.Sqrt(lX*lX+lY*lY)+mMin;

			return new PointF((float)lTheta, (float)r);
		}

		[ComVisible(true)]
		public PointF GetAxisDataFromImgData(int aImgX, int aImgY)
		{
			return(this.GetAxisDataFromImgData(new Point(aImgX, aImgY)));
		}
		
		
		[ComVisible(true)]
		public Point GetImgDataFromAxisData(float lAngle, float lRadius)
		{
			float lA = 0f;
			float lB = 0f;
			float YStepV = (mMax-mMin)/mSpacing;
			int x = 0;
			int y = 0;
			int nbPasRayon;
			Point CenterPosition = new Point(0,0);
			SizeF popu = new SizeF(0f,0f);
			if(WindowSize.Height > WindowSize.Width)
			{
				nbPasRayon = (int)((WindowSize.Width/2f-mBorderLength)/YStepV);
				y = (int)((WindowSize.Height-WindowSize.Width)/2);
			}
			else
			{
				nbPasRayon = (int)((WindowSize.Height/2f-mBorderLength)/YStepV);
				x = (int)((WindowSize.Width-WindowSize.Height)/2);
			}
			if (nbPasRayon < 0)
				nbPasRayon = 0;

			CenterPosition = new Point((int)(mBorderLength+x+YStepV*nbPasRayon),(int)(mBorderLength+y+YStepV*nbPasRayon));
			popu = new SizeF(YStepV*nbPasRayon, YStepV*nbPasRayon);
			
			float lAngle2;
			// Same angle rule as the inverse above, turned into radians.
			if (this.mRotationDir == LVRotationDir.CounterClockwise)
				lAngle2 = (float)(Math.PI * (lAngle+mZeroPosition)/180);	
			else
				lAngle2 = (float)(Math.PI * (mZeroPosition-lAngle)/180);	

			// lA and lB run from 0 to 2 * span across the square, with span at the center.
			if (mScaleInverted)
			{
				lA = (float)((mMax-lRadius) * Math.Cos(lAngle2)+ (mMax-mMin));
				lB = (float)((mMax-lRadius) * -Math.Sin(lAngle2) + (mMax-mMin));
			}
			else
			{
				lA =(float)((lRadius-mMin)   * Math.Cos(lAngle2)+(mMax-mMin));
				lB = (float)((lRadius-mMin)   * -Math.Sin(lAngle2)+(mMax-mMin));
			}
			// Scales by pixel radius / span and shifts to the square's corner. Example: angle 0,
			// radius 100 gives lA 200 and lB 100, so pixel (325, 150).
			Point tmp = new Point((int)(lA*(popu.Width*2/((mMax-mMin)*2)))+(int)(CenterPosition.X-popu.Width),
				(int)(lB*(popu.Height*2/((mMax-mMin)*2)))+(int)(CenterPosition.Y-popu.Height));

			return tmp;
		}
	
		/// <summary>
		/// These overrides return 0; polar conversion uses the two-coordinate overloads.
		/// </summary>
		[ComVisible(true)]
		public override float GetAxisDataFromImgData(int aImgData)
		{
			return 0f;
		}

		[ComVisible(true)]
		public override int GetImgDataFromAxisData(float mAxisData)
		{
			return 0;

		}

		[ComVisible(true)]
		public override int GetImgDataFromAxisData(float mAxisData, bool aOutOfBoundCheck)
		{
			return 0;
		}

		[ComVisible(true)]
		public override void Draw(Graphics g)
		{
			float YStepV = (mMax-mMin)/mSpacing;
			int x = 0;
			int y = 0;
			float a=1.0f;
			// Local count of angular sectors that hides the property, e.g. (360 - 0) / 45 = 8.
			float AngularSpacing = (mAngularMax-mAngularMin)/this.mAngularSpacing;
			Point CenterPosition = new Point(0,0);
			SizeF popu = new SizeF(0f,0f);
			float HalfLargeur = 0f;
			
			StringFormat leStringFormat = new StringFormat();
			// A half-width copy of the main pen for sub-division rings and spokes.
			Pen tmpPen = (Pen)mPen.Clone();

			leStringFormat.Alignment = StringAlignment.Far;
			tmpPen.Width = mPen.Width/2f;
			// GDI+ arc angles grow clockwise on screen, so counter-clockwise sweeps use a negative
			// sign.
			if (mRotationDir == LVRotationDir.CounterClockwise)
				a = -1f;
			else
				a = 1f;

			if (WindowSize.Height > WindowSize.Width)
			{
				HalfLargeur = WindowSize.Width/2f - this.mBorderLength;
				y = (WindowSize.Height-WindowSize.Width)/2;
			}
			else
			{
				HalfLargeur = WindowSize.Height/2f - this.mBorderLength;
				x = (WindowSize.Width-WindowSize.Height)/2;
			}

			float lAngularSpacingSub;
			lAngularSpacingSub = mAngularSpacing / (float)nbAngSubSpacing;
			// Pixels per ring step; zero or less means nothing fits, and the method draws nothing.
			int nbPasRayon = (int)(HalfLargeur/YStepV);
			float fNumSubSpacing = (float)nbPasRayon/(float)nbSubSpacing;
			if (nbPasRayon <= 0) return;
			CenterPosition = new Point((int)(mBorderLength+x+YStepV*nbPasRayon),(int)(mBorderLength+y+YStepV*nbPasRayon));
			popu = new SizeF(YStepV*nbPasRayon, YStepV*nbPasRayon);
			
			// Ring i has pixel radius (YStepV - i) * nbPasRayon, so i = 0 is the outer ring drawn
			// with the border pen; with 5 steps of 25 pixels the radii are 125, 100, 75, 50, 25.
			for(int i = 0; i < YStepV; i++)
			{
				if (i == 0) 
					lock(this.mBorderPen)
						g.DrawArc(this.mBorderPen,
							new RectangleF((float)((mBorderLength+i*nbPasRayon+x)),
							(float)((mBorderLength+i*nbPasRayon+y)),
							((YStepV-i)*2*nbPasRayon), ((YStepV-i)*2*nbPasRayon)),
							1*(float)(-(mAngularMin+mZeroPosition)),
							a*(float)(mAngularMax-mAngularMin)
							);
				else 
					lock(this.mPen)
						g.DrawArc(this.mPen,
							new RectangleF((float)((mBorderLength+i*nbPasRayon+x)),
							(float)((mBorderLength+i*nbPasRayon+y)),
							((YStepV-i)*2*nbPasRayon), ((YStepV-i)*2*nbPasRayon)),
							1*(float)(-(mAngularMin+mZeroPosition)),
							a*(float)(mAngularMax-mAngularMin)
							);
				// Each sub ring sits j * nbPasRayon / nbSubSpacing pixels inside ring i; with
				// 25-pixel steps and 5 parts that is 5, 10, 15 and 20 pixels.
				for(int j = 1; j < this.nbSubSpacing; j++)
				{
					float newpopu = (2)*((YStepV-i)*nbPasRayon-j*fNumSubSpacing);
					float newpopu2 = newpopu;
					float newpopu3 = CenterPosition.X-newpopu/2; ;
					float newpopu4 = CenterPosition.Y-newpopu2/2;
					lock(tmpPen)
						g.DrawArc(
						tmpPen,
						new RectangleF(newpopu3, newpopu4, newpopu, newpopu2),
						1*(float)(-(this.mAngularMin+mZeroPosition)),
						a*(float)(this.mAngularMax-mAngularMin)
						);
				}
				string toTxt;
				// Outer ring i = 0 shows Max, then each ring inward one Spacing less (100, 80, 60
				// ...); when inverted it counts up from Min instead.
				if (mScaleInverted)
				{
					float tmpMin = (i*this.mSpacing + mMin);
					toTxt = tmpMin.ToString(mFormat);
				}
				else
				{
					float tmpMax = (mMax -(i*this.mSpacing));
					toTxt = tmpMax.ToString(mFormat);
				}
				SizeF tmpsize = g.MeasureString(toTxt, mFont);
				// Ring labels lie along the ZeroPosition direction. They are right-aligned and
				// nudged by half the text size so they sit beside the ring.
				float angle = (float)(Math.PI * -mZeroPosition/180);
				float cos = (float)Math.Cos(angle);
				float sin = (float)Math.Sin(angle);
				// Determine pixel to draw to
				float pix1 = CenterPosition.X + tmpsize.Width/2 + ((YStepV - i)*nbPasRayon - tmpsize.Width/2) * cos
					- Math.Abs(tmpsize.Width / 2 * sin);
				float pix2 = CenterPosition.Y - tmpsize.Height / 2 + ((YStepV - i) * nbPasRayon - (tmpsize.Height / 2 + 2)) * sin 
					+ Math.Abs(tmpsize.Height/2 * cos);
				lock(this.mTextPen)
					g.DrawString(toTxt, mFont, mTextPen.Brush, (int)pix1, (int)pix2, leStringFormat);
				// On trace les unites sur les cercles les plus grands uniquement
				if (i == 0 && mUnitsEnabled)
				{
					tmpsize = g.MeasureString(mUnits, mFont);
					// Determine pixel to draw to
					pix1 = CenterPosition.X - tmpsize.Width/2 - tmpsize.Width/2*cos + Math.Abs(tmpsize.Width/2 * sin)
						+ (YStepV - i)*nbPasRayon*cos;
					pix2 = CenterPosition.Y - tmpsize.Height / 2 + ((YStepV - i) * nbPasRayon - (tmpsize.Height / 2 + 2)) * sin
						- Math.Abs(tmpsize.Height/2*cos);
					lock(this.mTextPen)
						g.DrawString(mUnits, mFont, mTextPen.Brush, (int)pix1, (int)pix2);
				}
			}
			// Spokes run from i = 0 to the sector count inclusive, so 8 sectors give 9 spokes. For
			// a full circle the last overlaps the first.
			for(int i = 0; i <= AngularSpacing; i++)
			{
				// Same direction rule as the arcs: i steps of AngularSpacing, shifted back by
				// AngularMin and ZeroPosition.
				float angle = (float)((a*i*mAngularSpacing - mAngularMin - mZeroPosition) * Math.PI / 180);
				float cos = (float)Math.Cos(angle);
				float sin = (float)Math.Sin(angle);
				// The closing spoke at AngularMax uses the border pen like the outer ring.
				if (i == AngularSpacing)
					lock(this.mBorderPen)
						g.DrawLine(this.mBorderPen,
						new Point(CenterPosition.X,CenterPosition.Y),
						new Point((int)(CenterPosition.X+popu.Width*cos+0.5),(int)(CenterPosition.Y+popu.Height*sin+0.5))
						);
				else	
					lock(this.mPen)
						g.DrawLine(this.mPen,
							new Point(CenterPosition.X,CenterPosition.Y),
							new Point((int)(CenterPosition.X+popu.Width*cos+0.5),(int)(CenterPosition.Y+popu.Height*sin+0.5))
							);
				// Draw subpadding
				for (int j = 1; j < this.nbAngSubSpacing; j++)
				{
					// angle already includes -mZeroPosition, so only the sub-step is added
					// here.
					float angle2 = (float)((a*j*lAngularSpacingSub) * Math.PI/180) + angle;
					float cos2 = (float)Math.Cos(angle2);
					float sin2 = (float)Math.Sin(angle2);
					lock(tmpPen)
						g.DrawLine(tmpPen,
						new Point(CenterPosition.X,CenterPosition.Y),
						new Point((int)(CenterPosition.X+popu.Width*cos2+0.5),(int)(CenterPosition.Y+popu.Height*sin2+0.5))
						);
				}

				// The closing spoke gets no label, so a full circle does not print both 0 and 360
				// at one spot.
				if (i < AngularSpacing)
				{
					string toTxt;
					if (this.mAngularUnitsEnabled)
					{
						float tmpAng = (float)(i*mAngularSpacing+mAngularMin);
						// The units are appended to the numeric format string, not to the
						// formatted text.
						toTxt = tmpAng.ToString(mFormat+this.mAngularUnits);
					}
					else
					{
						float tmpAng = (float)(i*mAngularSpacing+mAngularMin);
						toTxt = tmpAng.ToString(mFormat);
					}
					// The label is centered on a point past the outer ring by 6 pixels, part of
					// the text size and AngularOffset.
					SizeF tmpsize = g.MeasureString(toTxt, mFont);
					float newpopu, newpopu2;	
					// Determine pixel to draw to
					newpopu = (CenterPosition.X-tmpsize.Width/2+2)+
						(popu.Width+6+tmpsize.Width/2+this.mAngularGradOffset)*cos;
					newpopu2 = (CenterPosition.Y-tmpsize.Height/2)+
						(popu.Height+6+tmpsize.Width/4+this.mAngularGradOffset)*sin;
					lock(this.mAngularTextPen)
						g.DrawString(toTxt, mFont, this.mAngularTextPen.Brush, (int)newpopu, (int)newpopu2);
				}
			}
		}
	}
}
