namespace RaltaLia.Windows.Forms
{
	using System;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Runtime.InteropServices;

	internal class LVGraphicCenterLinAxis : LVGraphicLinAxis
	{
        // Max nber of divisions to display
        private float mDivisionNb;         
        // Number of pixel between each divisions
		private float mDivisionWidth;      
		// Represent the position of the the zero on the other axis (in other axis unit)
		private int mDivInOtherAxis;       
		// Represent the position in number of division of the the zero on the other axis (in other axis unit)
		private int mNoOtherDiv;
        // Number of subdivision
		private int mNbrSubDivision;
        // Flag to draw the central division
		private bool drawCentralDivision;
        // Ticks position
		private int ticksPosition;

		public LVGraphicCenterLinAxis()
		{
			drawCentralDivision = true;
			ticksPosition = (int)TicksPositionEnum.Middle;
		}

		[ComVisible(true)]
		public Int32 DivInOtherAxis
		{
			get
			{
				return mDivInOtherAxis;
			}
			set
			{
				mDivInOtherAxis = value;
			}
		}

		[ComVisible(true)]
		public Int32 NoOtherDiv
		{
			get 
			{
				return mNoOtherDiv;
			}
			set
			{
				mNoOtherDiv = value;
			}
		}

		[ComVisible(true)]
		public Int32 NbrSubDivision
		{
			set
			{
				mNbrSubDivision = value;
			}
		}

		[ComVisible(true)]
		public TicksPositionEnum TicksPosition
		{
			set
			{
				ticksPosition = (int)value;
			}
		}

		[ComVisible(true)]
		public Boolean DrawCentralDivision
		{
			get
			{
				return drawCentralDivision;
			}
			set
			{
				drawCentralDivision = value;
			}
		}

		[ComVisible(true)]
		public override void Draw(Graphics g)
		{
			// Divisions count from the range and step, for example mMin -10, mMax 10, mSpacing 2
			// gives 10; a zero mSpacing gives infinity or NaN and no usable division width.
			mDivisionNb = (mMax-mMin)/mSpacing;            
			switch(mOrientation)
			{
				case Orientation.North:
				case Orientation.South:
					// Compute the width between divisions in pixel
					mDivisionWidth = WindowSize.Width / mDivisionNb;
					DrawHorizontalAxis(g);
					DrawHorizontalDivision(g);
					DrawHorizontalNumber(g);
					break;
				case Orientation.East:
				case Orientation.West:
					// Compute the width between divisions in pixel
					mDivisionWidth = WindowSize.Height / mDivisionNb;
					DrawVerticalAxis(g);
					DrawVerticalDivision(g);
					DrawVerticalNumber(g);
					break;
			}
		}

		private void DrawHorizontalAxis(Graphics g)
		{
			Int32 YpointAxis;
			// Compute the y position of the axis 
			if(mDivInOtherAxis == 0)
			{
				YpointAxis = (int)(WindowSize.Height / 2.0);  
			}
			else
			{
				float divInBetween = mDivInOtherAxis / mSpacing;
				// Pixels per division of the other axis times mNoOtherDiv places the axis, for
				// example height 200, mDivInOtherAxis 10, mSpacing 2 gives 5 divisions of 40 px,
				// and mNoOtherDiv 2 puts the axis at 200 - 80 = 120.
				float pixelBetween = WindowSize.Height / divInBetween;				
				// Y grows downward, so the offset is taken from the bottom edge to count the other
				// axis upward.
				YpointAxis = WindowSize.Height - (int)(pixelBetween*mNoOtherDiv);
			}            
			// Protect the pen for cross thread access
			lock(mPen)
			{
				// Draw the axis
				g.DrawLine(this.mPen, new Point(mLocation.X , mLocation.Y + YpointAxis), new Point(WindowSize.Width+mLocation.X, mLocation.Y + YpointAxis));
			}

		}

		private void DrawVerticalAxis(Graphics g)
		{
			Int32 XpointAxis;
            // Compute the x position of the axis 
            if (mDivInOtherAxis == 0)
            {
                XpointAxis = (int)(WindowSize.Width / 2.0);
            }
            else
            {
                float divInBetween = mDivInOtherAxis / mSpacing;
                float pixelBetween = WindowSize.Width / divInBetween;
                // X grows rightward, so unlike the horizontal case the offset is taken from the
                // left edge.
                XpointAxis = (int)(pixelBetween * mNoOtherDiv);
            }
			// Protect the pen for cross thread access
			lock(mPen)
			{
				// Draw the axis
				g.DrawLine(this.mPen, new Point(mLocation.X + XpointAxis, mLocation.Y), new Point(mLocation.X + XpointAxis, WindowSize.Height+mLocation.Y));
			}
		}

		private void DrawHorizontalDivision(Graphics g)
		{		
            int i = 0;
			Int32 YpointAxis;
			// Compute the y position of the axis  
            if (mDivInOtherAxis == 0)
            {
                YpointAxis = (int)(WindowSize.Height / 2.0);
            }
            else
            {
                float divInBetween = mDivInOtherAxis / mSpacing;
                float pixelBetween = WindowSize.Height / divInBetween;
                YpointAxis = WindowSize.Height - (int)(pixelBetween * mNoOtherDiv);
            }
            Int32 top, bottom, subDivTop, subDivBottom;
            // Each case sets the span of a division tick (top to subDivBottom) and of a
            // subdivision tick (bottom to subDivTop) around the axis line, in multiples of
            // mLineLength.
            switch (ticksPosition)
            {
                // Over axis
                case (int)(TicksPositionEnum.Over):
                {
                    top = mLocation.Y + YpointAxis;
                    bottom = mLocation.Y + YpointAxis;
                    subDivTop = mLocation.Y + YpointAxis - mLineLength;
                    subDivBottom = mLocation.Y + YpointAxis - 2 * mLineLength;
                    break;
                }
                // Middle axis
                case (int)(TicksPositionEnum.Middle):
                {
                    top = mLocation.Y + YpointAxis - mLineLength;
                    bottom = mLocation.Y + YpointAxis - mLineLength;
                    subDivTop = mLocation.Y + YpointAxis + mLineLength;
                    subDivBottom = mLocation.Y + YpointAxis + mLineLength;
                    break;
                }
                // Under axis
                case (int)(TicksPositionEnum.Under):
                {
                    top = mLocation.Y + YpointAxis;
                    bottom = mLocation.Y + YpointAxis;
                    subDivTop = mLocation.Y + YpointAxis + mLineLength;
                    subDivBottom = mLocation.Y + YpointAxis + 2 * mLineLength;
                    break;
                }
                // Over with long middle
                case (int)(TicksPositionEnum.MiddleLong):
                {
                    top = mLocation.Y + YpointAxis - 2 * mLineLength;
                    bottom = mLocation.Y + YpointAxis - mLineLength;
                    subDivTop = mLocation.Y + YpointAxis + mLineLength;
                    subDivBottom = mLocation.Y + YpointAxis + 2 * mLineLength;
                    break;
                }
                default:
                {
                    top = mLocation.Y + YpointAxis - mLineLength;
                    bottom = mLocation.Y + YpointAxis - mLineLength;
                    subDivTop = mLocation.Y + YpointAxis + mLineLength;
                    subDivBottom = mLocation.Y + YpointAxis + mLineLength;
                    break;
                }
            }

            // Index of the division sitting in the middle of the range, for example a range of 20
            // with spacing 2 gives 5; it is skipped when drawCentralDivision is false so the tick
            // does not cross the other axis.
            i = (int)Math.Round((mMax - mMin) / (mSpacing * 2));
            
            // A fractional mDivisionNb still draws its partial last division, since j runs while
            // below the float value.
            for (Int32 j = 0; j<mDivisionNb; j++ )
			{
				Int32 XDiv = (Int32)(mDivisionWidth*j);
				if(drawCentralDivision || j != i)
				{	
					// Protect the pen for cross thread access
					lock(mPen)
					{
					    // Draw the division mark
						g.DrawLine(mPen, new Point(mLocation.X + XDiv, top), new Point(mLocation.X + XDiv, subDivBottom));
					}
				}
				
                 // Draw the SubDivision mark for y axis

                for (Int32 k = 1; k < mNbrSubDivision; k++)
                {
                    // Subdivisions split one division evenly, for example a 40 px division with 4
                    // subdivisions gives ticks at 10, 20 and 30 px; k starts at 1 so no
                    // subdivision overlaps the division tick.
                    Int32 XsubDiv = XDiv + (Int32)(mDivisionWidth / mNbrSubDivision * (k));
                    // Protect the pen for cross thread access
                    lock(mPen)
                    {
                        g.DrawLine(this.mPen, new Point(mLocation.X + XsubDiv, bottom), new Point(mLocation.X + XsubDiv, subDivTop));
                    }
                }
                // With ten subdivisions the fifth one is drawn again up to the midpoint of
                // subDivTop and subDivBottom, so the half division stands out in the positions
                // where those two differ.
                if (mNbrSubDivision == 10)
                {
                    Int32 XsubDiv = XDiv + (Int32)(mDivisionWidth / mNbrSubDivision * 5);
                    // Protect the pen for cross thread access
                    lock(mPen)
                    {
                        g.DrawLine(this.mPen, new Point(mLocation.X + XsubDiv, bottom), new Point(mLocation.X + XsubDiv, (subDivTop + subDivBottom) / 2));
                    }
				}

			}
		
			// Protect the pen for cross thread access
			lock(mPen)
			{
                // Draw the last division mark for x
                g.DrawLine(this.mPen, new Point(WindowSize.Width + mLocation.X, top), new Point(WindowSize.Width + mLocation.X, subDivBottom));
			}
		}

		private void DrawVerticalDivision(Graphics g)
		{	
			Int32 XpointAxis;
			// Compute the x position of the axis  
            if (mDivInOtherAxis == 0)
            {
                XpointAxis = (int)(WindowSize.Width / 2.0);
            }
            else
            {
                float divInBetween = mDivInOtherAxis / mSpacing;
                float pixelBetween = WindowSize.Width / divInBetween;
                XpointAxis = (int)(pixelBetween * mNoOtherDiv);
            }

            Int32 top, bottom, subDivTop, subDivBottom;
            // Here top and bottom are X coordinates because the ticks run across a vertical axis.
            switch (ticksPosition)
            {
                // Left
                case (int)TicksPositionEnum.Left:
                {
                    top = mLocation.X + XpointAxis;
                    bottom = mLocation.X + XpointAxis;
                    subDivTop = mLocation.X + XpointAxis + mLineLength;
                    subDivBottom = mLocation.X + XpointAxis + 2 * mLineLength;
                    break;
                }
                // Middle axis
                case (int)TicksPositionEnum.Middle:
                {
                    top = mLocation.X + XpointAxis - mLineLength;
                    bottom = mLocation.X + XpointAxis - mLineLength;
                    subDivTop = mLocation.X + XpointAxis + mLineLength;
                    subDivBottom = mLocation.X + XpointAxis + mLineLength;
                    break;
                }
                // Right 
                case (int)TicksPositionEnum.Right:
                {
                    top = mLocation.X + XpointAxis;
                    bottom = mLocation.X + XpointAxis;
                    subDivTop = mLocation.X + XpointAxis - mLineLength;
                    subDivBottom = mLocation.X + XpointAxis - 2 * mLineLength;
                    break;
                }
                // Over with long middle
                case (int)TicksPositionEnum.MiddleLong:
                {
                    top = mLocation.X + XpointAxis - 2 * mLineLength;
                    bottom = mLocation.X + XpointAxis - mLineLength;
                    subDivTop = mLocation.X + XpointAxis + mLineLength;
                    subDivBottom = mLocation.X + XpointAxis + 2 * mLineLength;
                    break;
                }
                default:
                {
                    top = mLocation.X + XpointAxis - mLineLength;
                    bottom = mLocation.X + XpointAxis - mLineLength;
                    subDivTop = mLocation.X + XpointAxis + mLineLength;
                    subDivBottom = mLocation.X + XpointAxis + mLineLength;
                    break;
                }
            }
			Int32 i = (int)Math.Round((mMax-mMin)/(mSpacing*2));
			// Draw the division
			for (Int32 j = 0; j<mDivisionNb; j++ )
			{
				Int32 YDiv = (Int32)(mDivisionWidth*j);
				if(drawCentralDivision || j != i)
				{
					// Protect the pen for cross thread access
					lock(mPen) 
					{
						// Division j is measured up from the bottom edge, so the minimum value
						// sits at the bottom.
						g.DrawLine(mPen, new Point(top, WindowSize.Height - YDiv + mLocation.Y), new Point(subDivBottom, WindowSize.Height - YDiv + mLocation.Y)); 
					}
				}
				// Draw the SubDivision
				for (Int32 k = 1; k < mNbrSubDivision; k++)
				{
					Int32 YsubDiv = YDiv + (Int32)(mDivisionWidth/mNbrSubDivision * (k));
					// Protect the pen for cross thread access
					lock(mPen)
					{
						g.DrawLine(mPen, new Point(bottom, WindowSize.Height - YsubDiv + mLocation.Y), new Point(subDivTop, WindowSize.Height - YsubDiv + mLocation.Y));
					}
                }
                if (mNbrSubDivision == 10)
                {
                    Int32 YsubDiv = YDiv + (Int32)(mDivisionWidth / mNbrSubDivision * 5);
                    // Protect the pen for cross thread access
                    lock (mPen)
                    {
                        g.DrawLine(mPen, new Point(bottom, WindowSize.Height - YsubDiv + mLocation.Y), new Point((subDivTop + subDivBottom) / 2, WindowSize.Height - YsubDiv + mLocation.Y));
                    }
                }
            }
			// Protect the pen for cross thread access
			lock(mPen)
			{
                // Draw the last division
                g.DrawLine(mPen, new Point(top, mLocation.Y), new Point(subDivBottom, mLocation.Y));
			}
		}

		private void DrawHorizontalNumber(Graphics g)
		{
			Int32 YpointAxis;
			// Compute the y position of the axis 
            if (mDivInOtherAxis == 0)
            {
                YpointAxis = (int)(WindowSize.Height / 2.0);
            }
            else
            {
				
				float divInBetween = mDivInOtherAxis/mSpacing;
				float pixelBetween = WindowSize.Height / divInBetween;
				YpointAxis = WindowSize.Height - (int)(pixelBetween*mNoOtherDiv);
			}
			// Draw a string to compute its hauteur
			SizeF stringMesure = g.MeasureString("0", mFont);
			Int32 stringPos;

            switch (ticksPosition)
            {
                case (int)(TicksPositionEnum.Over):
                {
                    stringPos = mLocation.Y + YpointAxis;
                    break;
                }
                case (int)(TicksPositionEnum.Middle):
                {
                    // Two pixels of gap keep labels clear of the tick ends.
                    stringPos = mLocation.Y + YpointAxis + mLineLength + 2;
                    break;
                }
                case (int)(TicksPositionEnum.Under):
                {
                    stringPos = mLocation.Y + YpointAxis - (int)stringMesure.Height + 1;
                    break;
                }
                default:
                {
                    stringPos = mLocation.Y + YpointAxis + mLineLength + 2;
                    break;
                }
			}
			// Draw the division
            for (Int32 j = 0; j<mDivisionNb; j++ )
			{
                // Label value for division j, for example mMin -10 and mSpacing 2 gives -6 at j 2.
                Single param = (float)(j*mSpacing+mMin);
                String number = param.ToString(mFormat);
				SizeF size = g.MeasureString(number, mFont);
				// The first label is left aligned at the origin so it stays inside the window,
				// while the others are centred on their tick.
				if(j == 0)
                {
                    if (mShowFirstNumber)
                    {
                        // Protect the pen for cross thread access			
                        lock(mPen)
                        {
                            // Draw the string
                            g.DrawString(number, mFont, mTextPen.Brush, mDivisionWidth * j + mLocation.X, stringPos);
                        }
                    }
				}
                else if (mShowNumbers)	// Draw every number except the first.
                            
				{
                    // Protect the pen for cross thread access			
                    lock(mPen)
                    {
                        // Draw the string
                        g.DrawString(number, mFont, mTextPen.Brush, mDivisionWidth * j - size.Width / 2 + mLocation.X, stringPos);
                    }
                }

			}
			
			// Print the last number			
            // Protect the pen for cross thread access
            double lastparam = 0;
            String lastnumber = null;
			SizeF lastsize = new SizeF(0,0);
            if (mShowLastNumber)
			{
	            // The last label is right aligned to the window edge so mMax stays inside the
	            // drawing area.
	            lastparam = mMax;
                lastnumber = lastparam.ToString(mFormat);
				lastsize = g.MeasureString(lastnumber, mFont);
                lock(mPen)
                {
                    // Draw the string
                    g.DrawString(lastnumber, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - lastsize.Width, stringPos);
                }
			}
			// Protect the pen for cross thread access
			lock(mPen)
			{
				if(mUnitsEnabled)
				{
					// Print the units to the far right on the axis.
					SizeF unitsize = g.MeasureString(mUnits, mFont);
					// Draw the string
					g.DrawString(mUnits, mFont, mTextPen.Brush, WindowSize.Width + mLocation.X - unitsize.Width, stringPos);
				}
			}
		}

        private void DrawVerticalNumber(Graphics g)
        {
            Int32 XpointAxis;
            // Compute the x position of the axis
            if (mDivInOtherAxis == 0)
            {
                XpointAxis = (int)(WindowSize.Width / 2.0);
            }
            else
            {
                float divInBetween = mDivInOtherAxis / mSpacing;
                float pixelBetween = WindowSize.Width / divInBetween;
                XpointAxis = (int)(pixelBetween * mNoOtherDiv);
            }
            // Draw the division first
            for (Int32 j = 0; j < mDivisionNb; j++)
            {
                Single param = (float)(j*mSpacing+mMin);
                String number = param.ToString(mFormat);
				SizeF size = g.MeasureString(number, mFont);
				if(j == 0)
				{
                    if (mShowFirstNumber)
                    {
                        // Protect the pen for cross thread access			
                        lock(mPen)
                        {
                            // Labels sit to the right of the computed axis position.
                            g.DrawString(number, mFont, mTextPen.Brush, mLineLength + 2 + mLocation.X + XpointAxis, WindowSize.Height - mDivisionWidth * j - size.Height + mLocation.Y);
                        }
                    }
                    
				}
                else if (mShowNumbers)	// Display every number except the first. 
               
                {
                    // Protect the pen for cross thread access			
                    lock(mPen)
                    {
                        // Labels after the first are centred vertically on their tick, while the
                        // first sits fully above the bottom edge.
                        g.DrawString(number, mFont, mTextPen.Brush, mLineLength + 2 + mLocation.X + XpointAxis, WindowSize.Height - mDivisionWidth * j - size.Height / 2 + mLocation.Y);
                    }
                }

            }

            // Print the last number			
            // Protect the pen for cross thread access
            float lastparam = (float)mMax;
            String lastnumber = lastparam.ToString(mFormat);
			// Print the last number	
			SizeF lastsize = new SizeF(0,0);
			// lastsize stays zero when the last number is hidden, so the units then start right
			// after the tick gap.
			if(mShowLastNumber)
			{
				// Protect the pen for cross thread access
				lastsize = g.MeasureString(lastnumber, mFont);
				lock(mPen)
				{
					// Draw the string
					g.DrawString(lastnumber, mFont, mTextPen.Brush, mLineLength + 2 + mLocation.X + XpointAxis + 2, mLocation.Y);
				}
			}
			// Protect the pen for cross thread access
			lock(mPen)
			{
				if(mUnitsEnabled)
				{
					// Print the units above the axis.
					SizeF unitsize = g.MeasureString(mUnits, mFont);
					// Increment the unit's size by the last numbers width.
					unitsize.Width += lastsize.Width;
					// Draw the string
					g.DrawString(mUnits, mFont, mTextPen.Brush, XpointAxis + mLocation.X + mLineLength+2+lastsize.Width, mLocation.Y);
				}
			}

        }

		#region Other definitions

		/// <summary>
		/// Over, Under and MiddleLong are read only for horizontal axes, and Left, Right and
		/// MiddleLong only for vertical ones; any other value falls back to the Middle layout.
		/// </summary>
		[ComVisible(true)]
		public enum TicksPositionEnum
		{
			[ComVisible(true)]
			Over = 0,
			[ComVisible(true)]
			Middle = 1,
			[ComVisible(true)]
			Under = 2,
			[ComVisible(true)]
			Left = 3,
			[ComVisible(true)]
			Right = 4,
            [ComVisible(true)]
            MiddleLong = 5
		};

		#endregion
    }
}
