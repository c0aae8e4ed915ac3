/*
 * Scatter curve that keeps a text tag and a tag placement for each data point, in lists parallel
 * to the base curve's mData. Draw paints a filled dot per point with its tag beside it, optionally
 * over the base curve line. Adding and clearing update all three lists together, locking mData,
 * mTags and mTagsPosition in that order, the same order Draw uses when it nests the locks. Points
 * are mapped to pixels through the horizontal and vertical axes on each Draw.
 */
using System.Drawing;
using System.Collections;

namespace RaltaLia.Windows.Forms
{
	internal class LVGraphicPointCurve:LVGraphicCurve
	{
		/// <summary>
		/// Tag strings, matched to mData by index.
		/// </summary>
		protected ArrayList mTags;
		protected Pen mDotPen;
		protected Pen mTagPen;
		protected Font mFont;
		/// <summary>
		/// TextPosition values, matched to mData by index.
		/// </summary>
		protected ArrayList mTagsPosition;

		public LVGraphicPointCurve() : base()
		{
			this.mDotRadius=4;
			this.showCurves=true;
			this.showPoints=true;
			this.mTags=new ArrayList();
			this.mTagsPosition=new ArrayList();
			this.mDotPen=new Pen(Color.Red,1);
			this.mTagPen=new Pen(Color.Red,1);
			this.mFont= new Font(FontFamily.GenericSerif,14);
		}

		protected float mDotRadius;
		protected bool showCurves;
		protected bool showPoints;

		/// <summary>
		/// Disposes both pens; the font is not disposed here.
		/// </summary>
		~LVGraphicPointCurve()
		{
			this.mDotPen.Dispose();
			this.mTagPen.Dispose();
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public void CopyDataFrom(LVGraphicPointCurve origin)
		{
			// Clears first, so this replaces the data rather than appending. Tags and positions
			// are copied only where origin has an entry at that index, so they can end up shorter
			// than mData; Draw checks for this before reading them.
			this.ClearData();
			for(int i=0;i<origin.Data.Count; i++)
			{
				lock(mData)
				{
					mData.Add(new PointF(((PointF)origin.Data[i]).X, ((PointF)origin.Data[i]).Y));
				}
				lock(mTags)
				{
					if(origin.mTags.Count>i)
					{
						mTags.Add(origin.mTags[i]);
					}
				}
				lock(mTagsPosition)
				{
					if(origin.mTagsPosition.Count>i)
					{
						mTagsPosition.Add(origin.mTagsPosition[i]);
					}
				}
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public void AddData(float x,float y,string aTag)
		{
			// Placement defaults to BottomRight.
			this.AddData(x,y,aTag,TextPosition.BottomRight);
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public void AddData(float x,float y,string aTag, TextPosition aPosition)
		{
			lock(mData)
			{
				mData.Add(new PointF(x,y));
			}
			lock(mTags)
			{
				mTags.Add(aTag);
			}
			lock(mTagsPosition)
			{
				mTagsPosition.Add(aPosition);
			}
		}
		
		[System.Runtime.InteropServices.ComVisible(true)]
		public override void AddData(float x, float y)
		{
			// An empty tag is added so the tag and position lists stay the same length as mData.
			this.AddData(x,y,"",TextPosition.BottomRight);
		}
		
		[System.Runtime.InteropServices.ComVisible(true)]
		public override void Draw(Graphics g)
		{
			if(this.showCurves==true)
			{
				// The base curve line is drawn first, so dots and tags paint on top of it.
				base.Draw(g);
			}

			if(this.showPoints==true)
			{
				lock(mData)
				{
					for(int i = 0; i < mData.Count; i++)
					{
						Point drawPoint=new Point(mHorizontalAxis.GetImgDataFromAxisData(((PointF)mData[i]).X),mVerticalAxis.GetImgDataFromAxisData(((PointF)mData[i]).Y));
						// Points that map outside the window, edges included as inside, get no dot
						// and no tag.
						if((drawPoint.X>=0)
							&&(drawPoint.X<=this.WindowSize.Width)
							&&(drawPoint.Y>=0)
							&&(drawPoint.Y<=this.WindowSize.Height))
						{
							lock(this.mDotPen)
							{
								// Circle of diameter 2×radius centred on the point: with radius 4
								// at (50,60) the box starts at (46,56) and is 8 pixels square. It
								// is outlined, then filled with the pen's brush.
								g.DrawEllipse(this.mDotPen, drawPoint.X - this.mDotRadius, drawPoint.Y - this.mDotRadius, this.mDotRadius * 2, this.mDotRadius * 2 );
								g.FillEllipse(this.mDotPen.Brush, drawPoint.X - this.mDotRadius, drawPoint.Y - this.mDotRadius, this.mDotRadius * 2, this.mDotRadius * 2 );
							}
							lock(this.mTags)
							{
								lock(this.mTagsPosition)
								{
									if(this.mTags.Count>i && this.mTagsPosition.Count>i)
									{
										// The measured size lets left and top tags end exactly at
										// the dot's edge. For BottomLeft, the text's right edge
										// meets the dot's left side and its top meets the dot's
										// bottom.
										SizeF size=g.MeasureString((string)this.mTags[i], this.mFont);
										if ((TextPosition)this.mTagsPosition[i]==TextPosition.BottomLeft)
										{
											lock(this.mTagPen)
											{
												g.DrawString((string)this.mTags[i],this.mFont,this.mTagPen.Brush,drawPoint.X - this.mDotRadius-size.Width,drawPoint.Y + this.mDotRadius);
											}
										}
										else if ((TextPosition)this.mTagsPosition[i]==TextPosition.BottomRight)													
										{
											lock(this.mTagPen)
											{
												g.DrawString((string)this.mTags[i],this.mFont,this.mTagPen.Brush,drawPoint.X + this.mDotRadius,drawPoint.Y + this.mDotRadius);
											}
										}
										else if ((TextPosition)this.mTagsPosition[i]==TextPosition.TopLeft)
										{
											lock(this.mTagPen)
											{
												g.DrawString((string)this.mTags[i],this.mFont,this.mTagPen.Brush,drawPoint.X - this.mDotRadius-size.Width,drawPoint.Y- this.mDotRadius-size.Height);
											}
										}
										else if ((TextPosition)this.mTagsPosition[i]==TextPosition.TopRight)													
										{
											lock(this.mTagPen)
											{
												g.DrawString((string)this.mTags[i],this.mFont,this.mTagPen.Brush,drawPoint.X + this.mDotRadius,drawPoint.Y- this.mDotRadius-size.Height);
											}
										}
									}
								}
							}
						}

					}
				}
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public System.Drawing.Color DotColor
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				// Takes the same pen lock Draw holds while painting a dot, so a colour change
				// waits until that dot is done.
				lock(this.mDotPen)
				{
					return this.mDotPen.Color;
				}
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				lock(this.mDotPen)
				{
					this.mDotPen.Color=value;
				}
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public System.Drawing.Color TagColor
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get
			{
				lock(this.mTagPen)
				{
					return this.mTagPen.Color;
				}
			}
			[System.Runtime.InteropServices.ComVisible(true)]
			set
			{
				lock(this.mTagPen)
				{
					this.mTagPen.Color=value;
				}
			}
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public float DotRadius
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get{return mDotRadius;}
			[System.Runtime.InteropServices.ComVisible(true)]
			set{this.mDotRadius=value;}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public override void ClearData()
		{
			// Same lock order as AddData and Draw.
			lock(mData)
			{
				mData.Clear();
			}
			lock(mTags)
			{
				mTags.Clear();
			}
			lock(mTagsPosition)
			{
				mTagsPosition.Clear();
			}
		}

		/// <summary>
		/// Turns the base curve line on or off; ShowPoints below does the same for dots and tags.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public bool ShowCurves
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get{return showCurves;}
			[System.Runtime.InteropServices.ComVisible(true)]
			set{showCurves=value;}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public bool ShowPoints
		{
			[System.Runtime.InteropServices.ComVisible(true)]
			get{return showPoints;}
			[System.Runtime.InteropServices.ComVisible(true)]
			set{showPoints=value;}
		}
	}
}
