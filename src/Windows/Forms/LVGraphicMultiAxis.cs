/*
 * Lays out several axis objects next to each other in one window and draws the frame and the
 * separator lines between them. AddAxis prepares each axis and adds it to the inherited object
 * collection. Assigning WindowSize then calls SetAxisWindowSize, which splits the height
 * (North/South) or the width (West/East) among the axes whose DoDraw is true, positions each one,
 * and records the seams in mLineSpace. Draw uses mAxisOrientation to choose which three sides of
 * the frame to stroke, draws a line at each recorded seam, and then calls the base Draw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using RaltaLia.Windows.Forms.Design;

namespace RaltaLia.Windows.Forms
{
    ///<summary>
    /// Used to create a group of axis.
    ///</summary> 
    internal class LVGraphicMultiAxis : LVGraphicDrawable
    {

        ///<summary>
        /// Orientation of the axis.
        ///</summary> 
        protected Orientation mAxisOrientation; // orientation
        ///<summary>
        /// List of line spaces.
        ///</summary> 
        protected ArrayList mLineSpace; // list of line spaces

        
        ///<summary>
        /// Constructor.
        ///</summary> 
        public LVGraphicMultiAxis()
        {
            // Seam positions between neighbouring axes. The ints are boxed into an untyped
            // ArrayList and cast back with (int) in Draw; only SetAxisWindowSize fills the list.
            mLineSpace = new ArrayList();
        }
        #region public members

        ///<summary>
        /// Axis orientation.
        ///</summary> 
        [LVDescription("Axis orientation.")]
        [LVCategory("Multiple Axis")]
        [TypeConverter(typeof(LVDirectionTypeConverter))]
        public Orientation AxisOrientation
        {
            get { return mAxisOrientation; }
            // Only stores the value. Axes added earlier keep the orientation AddAxis gave them,
            // while layout and Draw read the new value right away.
            set { mAxisOrientation = value; }

        }

        ///<summary>
        /// Add axis to the list.
        ///</summary> 
        public void AddAxis(LVGraphicAxis aAxis)
        {
            // Each axis has its own text cleared, gets UseHeader set, and takes the group's
            // current orientation before joining Objects. It is not placed or sized until
            // WindowSize is next assigned or SetAxisWindowSize runs.
            aAxis.Text = "";
            aAxis.UseHeader = true;
            aAxis.Orientation = this.mAxisOrientation;
            base.Objects.Add(aAxis);
        }

        /// <summary>
        /// Assigning a size lays out the group again. Axes get their slice from SetAxisWindowSize
        /// first, and then every child that is not an axis receives the full window size.
        /// </summary>
        [LVDescription("Window size.")]
        [LVCategory("Miscellaneous")]
        public override Size WindowSize
        {
            get
            {
                return mWindowSize;
            }
            set
            {
                mWindowSize = value;
                this.SetAxisWindowSize();
                for (int i = 0; i < mObjectsList.Count; i++)
                {
                    // Axes are skipped because SetAxisWindowSize has already given them their
                    // slice, and the full size would overwrite it.
                    if ((mObjectsList[i] is LVGraphicAxis) == false)
                    {
                        ((LVGraphicDrawable)mObjectsList[i]).WindowSize = value;
                    }
                }
            }
        }

        ///<summary>
        /// Indicate the axis size.
        ///</summary> 
        public void SetAxisWindowSize()
        {
            // Splits the window among visible axes. Only axes with DoDraw true are counted, placed
            // and sized; hidden ones keep whatever location and size they had. Pixels left over
            // from the integer split go one each to the first axes, so the slices add up to the
            // full dimension.
            int lAxisCount = 0;
            int lDiv = 0;
            int lRest = 0;
            int lOffset = 0;

            for (int i = 0; i < this.mObjectsList.Count; i++)
            {
                if (this.mObjectsList[i] is LVGraphicAxis)
                {
                    if (((LVGraphicAxis)this.mObjectsList[i]).DoDraw == true)
                    {
                        lAxisCount++;
                    }
                }
            }
            // With no visible axis, the placement loop below finds nothing to place and mLineSpace
            // ends up empty.
            if (lAxisCount <= 0)
            {
                lDiv = 1;
                lRest = 0;
            }
            else
            {
                switch (mAxisOrientation)
                {
                    case Orientation.North:
                    case Orientation.South:
                        // Height / lAxisCount is already integer division, so Math.Floor leaves it
                        // unchanged, and lRest is the remainder. Example: Height 100 and 3 axes
                        // give lDiv 33 and lRest 1.
                        lDiv = (int)Math.Floor((double)(this.mWindowSize.Height / lAxisCount));
                        lRest = this.mWindowSize.Height - (lDiv * lAxisCount);
                        break;
                    case Orientation.West:
                    case Orientation.East:
                        lDiv = (int)Math.Floor((double)(this.mWindowSize.Width / lAxisCount));
                        lRest = this.mWindowSize.Width - (lDiv * lAxisCount);
                        break;
                    // Any other orientation leaves lDiv and lRest at 0, and the placement switch
                    // below has no case for it either, so no axis is positioned.
                    default:
                        break;
                }
            }
            // The seam list is rebuilt on every layout, so no offsets from an earlier size or axis
            // set remain.
            mLineSpace.Clear();
            for (int i = 0; i < this.mObjectsList.Count; i++)
            {
                if (this.mObjectsList[i] is LVGraphicAxis)
                {
                    if (((LVGraphicAxis)this.mObjectsList[i]).DoDraw == true)
                    {
                        switch (mAxisOrientation)
                        {
                            case Orientation.North:
                                {
                                    ((LVGraphicAxis)this.mObjectsList[i]).Location = new Point(0, lOffset);
                                    mLineSpace.Add(lOffset);
                                    // The first lRest axes take one extra pixel. Continuing the
                                    // example of 100 px and 3 axes, the heights are 34, 33 and 33
                                    // at offsets 0, 34 and 67, ending exactly at 100.
                                    if (lRest > 0)
                                    {
                                        ((LVGraphicDrawable)this.mObjectsList[i]).WindowSize = new Size(this.mWindowSize.Width, lDiv + 1);
                                        lOffset += lDiv + 1;
                                        lRest--;
                                    }
                                    else
                                    {
                                        ((LVGraphicDrawable)this.mObjectsList[i]).WindowSize = new Size(this.mWindowSize.Width, lDiv);
                                        lOffset += lDiv;
                                    }
                                    break;
                                }
                            case Orientation.South:
                                {
                                    mLineSpace.Add(lOffset);
                                    ((LVGraphicAxis)this.mObjectsList[i]).Location = new Point(0, lOffset); 
                                    if (lRest > 0)
                                    {
                                        ((LVGraphicDrawable)this.mObjectsList[i]).WindowSize = new Size(this.mWindowSize.Width, lDiv + 1);
                                        lOffset += lDiv + 1;
                                        lRest--;
                                    }
                                    else
                                    {
                                        ((LVGraphicDrawable)this.mObjectsList[i]).WindowSize = new Size(this.mWindowSize.Width, lDiv);
                                        lOffset += lDiv;
                                    }
                                    break;
                                }
                            // West and East split the width instead, placing axes left to right
                            // along x, each at full height.
                            case Orientation.West:
                                {
                                    mLineSpace.Add(lOffset);
                                    ((LVGraphicAxis)this.mObjectsList[i]).Location = new Point(lOffset, 0);
                                    if (lRest > 0)
                                    {
                                        ((LVGraphicDrawable)this.mObjectsList[i]).WindowSize = new Size(lDiv + 1, this.mWindowSize.Height);
                                        lOffset += lDiv + 1;
                                        lRest--;
                                    }
                                    else
                                    {
                                        ((LVGraphicDrawable)this.mObjectsList[i]).WindowSize = new Size(lDiv, this.mWindowSize.Height);
                                        lOffset += lDiv;
                                    }
                                    break;
                                }
                            case Orientation.East:
                                {
                                    mLineSpace.Add(lOffset);
                                    ((LVGraphicAxis)this.mObjectsList[i]).Location = new Point(lOffset, 0);
                                    if (lRest > 0)
                                    {
                                        ((LVGraphicDrawable)this.mObjectsList[i]).WindowSize = new Size(lDiv + 1, this.mWindowSize.Height);
                                        lOffset += lDiv + 1;
                                        lRest--;
                                    }
                                    else
                                    {
                                        ((LVGraphicDrawable)this.mObjectsList[i]).WindowSize = new Size(lDiv, this.mWindowSize.Height);
                                        lOffset += lDiv;
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }

            }
            // The first recorded offset is always 0, which is the window's own edge. Dropping it
            // leaves only the seams between neighbours, 34 and 67 in the example.
            if (mLineSpace.Count > 0)
                mLineSpace.RemoveAt(0);
        }

        ///<summary>
        /// Used to draw graphic objects in the flow.
        ///</summary> 
        public override void Draw(Graphics g)
        {
            // The frame strokes the side named by the orientation and the two sides across it, and
            // leaves the opposite side open: North omits the bottom, South the top, West the right
            // and East the left.
            switch (this.mAxisOrientation)
            {
                case Orientation.North:
                    {
                        lock (mPen)
                        {
                            g.DrawLine(mPen, 0, 0, this.WindowSize.Width, 0);
                        }
                        lock (mPen)
                        {
                            g.DrawLine(mPen, 0, 0, 0, this.WindowSize.Height);
                        }
                        lock (mPen)
                        {
                            g.DrawLine(mPen, this.WindowSize.Width, 0, this.WindowSize.Width, this.WindowSize.Height);
                        }
                    }
                    break;
                case Orientation.South:
                    {

                        lock (mPen)
                        {
                            g.DrawLine(mPen, 0, this.WindowSize.Height, this.WindowSize.Width, this.WindowSize.Height);
                        }
                        lock (mPen)
                        {
                            g.DrawLine(mPen, 0, 0, 0, this.WindowSize.Height);
                        }
                        lock (mPen)
                        {
                            g.DrawLine(mPen, this.WindowSize.Width, 0, this.WindowSize.Width, this.WindowSize.Height);
                        }

                    }
                    break;
                case Orientation.West:
                    {
                        // West only: looks for a visible linear axis that uses a header. If one
                        // exists, a silver strip is painted at the top before the frame lines.
                        bool lHasMScale = false;
                        for (int i = 0; i < this.Objects.Count; ++i)
                        {
                            if ((this.Objects[i] is LVGraphicLinAxis) &&
                                (((LVGraphicAxis)this.Objects[i]).UseHeader) &&
                                (((LVGraphicAxis)this.Objects[i]).DoDraw))
                            {
                                lHasMScale = true;
                                break;
                            }
                        }
                        if (lHasMScale)
                        {
                            // The strip height comes from the first object in Objects, read as an
                            // axis. lCount is the number of Spacing steps between Min and Max, and
                            // lDiv is the pixels per step. Example: Min 0, Max 100, Spacing 10 and
                            // Height 200 give lCount 10 and lDiv 20, so the height is
                            // 200-(int)(20*9.5)=10, half a step.
                            float lCount = ((LVGraphicAxis)this.Objects[0]).Max - ((LVGraphicAxis)this.Objects[0]).Min;
                            lCount /= ((LVGraphicAxis)this.Objects[0]).Spacing;
                            float lDiv = ((float)this.WindowSize.Height / lCount);
                            SolidBrush lB = new SolidBrush(Color.Silver);
                            // The strip starts one pen width in from the top-left corner, and its
                            // brush is disposed right after the fill.
                            g.FillRectangle(lB,
                                new RectangleF(
                                new PointF(0 + this.mPen.Width, 0 + this.mPen.Width),
                                new SizeF(this.WindowSize.Width, this.WindowSize.Height - (int)(lDiv * (lCount - 0.5f)))));
                            lB.Dispose();
                        }
                        lock (mPen)
                        {
                            g.DrawLine(mPen, new Point(0, 0), new Point(this.WindowSize.Width, 0));
                        }
                        lock (mPen)
                        {
                            g.DrawLine(mPen, new Point(0, this.WindowSize.Height), new Point(this.WindowSize.Width, this.WindowSize.Height));
                        }
                        lock (mPen)
                        {
                            g.DrawLine(mPen, new Point(0, 0), new Point(0, this.WindowSize.Height));
                        }
                    }
                    break;
                case Orientation.East:
                    {

                        lock (mPen)
                        {
                            g.DrawLine(mPen, new Point(0, 0), new Point(this.WindowSize.Width, 0));
                        }
                        lock (mPen)
                        {
                            g.DrawLine(mPen, new Point(0, this.WindowSize.Height), new Point(this.WindowSize.Width, this.WindowSize.Height));
                        }
                        lock (mPen)
                        {
                            g.DrawLine(mPen, new Point(this.WindowSize.Width, 0), new Point(this.WindowSize.Width, this.WindowSize.Height));
                        }

                    }
                    break;
            }
            // Draws one separator per recorded seam: a horizontal line across the width for
            // North/South, or a vertical line down the height for West/East.
            for (int i = 0; i < this.mLineSpace.Count; i++)
            {
                switch (this.mAxisOrientation)
                {
                    case Orientation.North:
                        {
                            lock (mPen)
                            {
                                g.DrawLine(this.mPen, new Point(0, (int)this.mLineSpace[i]), new Point(this.WindowSize.Width, (int)this.mLineSpace[i]));
                            }
                        }
                        break;
                    case Orientation.South:
                        {
                            lock (mPen)
                            {
                                g.DrawLine(this.mPen, new Point(0, (int)this.mLineSpace[i]), new Point(this.WindowSize.Width, (int)this.mLineSpace[i]));
                            }
                        }
                        break;
                    case Orientation.West:
                        {
                            lock (mPen)
                            {
                                g.DrawLine(this.mPen, new Point((int)this.mLineSpace[i], 0), new Point((int)this.mLineSpace[i], this.WindowSize.Height));
                            }
                        }
                        break;
                    case Orientation.East:
                        {
                            lock (mPen)
                            {
                                g.DrawLine(this.mPen, new Point((int)this.mLineSpace[i], 0), new Point((int)this.mLineSpace[i], this.WindowSize.Height));
                            }
                        }
                        break;
                }

            }
            // Base drawing runs last, so anything it paints covers the frame, the strip and the
            // separators.
            base.Draw(g);
        }
        #endregion
    }
}
