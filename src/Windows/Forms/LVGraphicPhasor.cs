/*
 * Draws a phasor diagram centred in the window: a grid of concentric rings and crosshair axes, one
 * line per phasor whose angle is its phase in degrees and whose length is its RMS value divided by
 * its per-ring unit, and a ring of degree labels around the edge. The constructors copy the RMS,
 * phase, unit and colour arrays. Draw calls InitGraph first to size and centre the diagram from
 * WindowSize, then paints the grid, the phasors and the labels in that order.
 * GetImgDataFromAxisData maps a value to a distance from mainRadius.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace RaltaLia.Windows.Forms
{
	internal class LVGraphicPhasor : LVGraphicAxis
	{
		/// <summary>
		/// Ring margin subtracted from the radius in InitGraph; it is three times borderOffset, so
		/// 63 pixels with the offset of 21.
		/// </summary>
		private int border;
		private int borderOffset;
		Point mainCenter;
		Point mainPos;
		private int mainRadius;
		/// <summary>
		/// End points relative to the centre, one per phasor, recomputed on each Draw; its length
		/// sets how many entries are read from the other arrays.
		/// </summary>
		Point[] phasorpoint;
		private double[] unitdiv;
		private double[] pha;
		private double[] rms;
		private Color[] Couleurs;
		private Color Graph;

		[System.Runtime.InteropServices.ComVisible(true)]
		public Point Center {[System.Runtime.InteropServices.ComVisible(true)]get {return mainCenter;}}
		/// <summary>
		/// Drawing radius plus two border offsets, e.g. 102 + 2 × 21 = 144.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		public int ExternalRadius {[System.Runtime.InteropServices.ComVisible(true)]get {return mainRadius + borderOffset * 2;}}


        public LVGraphicPhasor()
		{	
			this.borderOffset = 21;
			this.border = 3 * this.borderOffset;
			this.mainCenter = new Point();
			this.mainPos = new Point();
			
			this.mFont  = new Font(SystemFonts.DefaultFont.ToString(),11, FontStyle.Bold);
			
		}
			public LVGraphicPhasor(double[] RMS,double[] phase, double[] div)
		{
			this.phasorpoint = new Point[RMS.Length];
			this.unitdiv = new double[div.Length];
			this.pha = new double [phase.Length];
			this.rms = new double[RMS.Length];
			for (int i=0;i<this.phasorpoint.Length;i++)
			{
				this.rms[i]=RMS[i];
				this.pha[i]=phase[i];
				// Divided by 1000, so a div of 50000 becomes a unit of 50 per ring.
				this.unitdiv[i]=(div[i])/1000;
			}
			this.borderOffset = 21;
			this.border = 3 * this.borderOffset;
			this.mainCenter = new Point();
			this.mainPos = new Point();
			
			this.mFont  = new Font(SystemFonts.DefaultFont.ToString(),11, FontStyle.Bold);
			
		}
				public LVGraphicPhasor(double[] RMS, double[] phase, double[] div, Color[] Couleur)
		{
			this.phasorpoint = new Point[RMS.Length];
			this.unitdiv = new double[div.Length];
			this.pha = new double [phase.Length];
			this.rms = new double[RMS.Length];
			this.Couleurs = new Color[Couleur.Length];
			for (int i=0;i<this.phasorpoint.Length;i++)
			{
				this.rms[i]=RMS[i];
				this.pha[i]=phase[i];
				this.unitdiv[i]=(div[i])/1000;
				this.Couleurs[i] = Couleur[i];
			}
			this.borderOffset = 21;
			this.border = 3 * this.borderOffset;
			this.mainCenter = new Point();
			this.mainPos = new Point();
			
			this.mFont  = new Font(SystemFonts.DefaultFont.ToString(),11, FontStyle.Bold);
			
		}
				public LVGraphicPhasor(double[] RMS, double[] phase, double[] div, Color[] Couleur, Color Graphique)
		{
			this.phasorpoint = new Point[RMS.Length];
			this.unitdiv = new double[div.Length];
			this.pha = new double [phase.Length];
			this.rms = new double[RMS.Length];
			this.Couleurs = new Color[Couleur.Length];
			this.Graph = new Color();
			for (int i=0;i<this.phasorpoint.Length;i++)
			{
				this.rms[i]=RMS[i];
				this.pha[i]=phase[i];
				this.unitdiv[i]=(div[i])/1000;
				this.Couleurs[i] = Couleur[i];
			}
			this.Graph = Graphique;
			this.borderOffset = 21;
			this.border = 3 * this.borderOffset;
			this.mainCenter = new Point();
			this.mainPos = new Point();
			
			this.mFont  = new Font(SystemFonts.DefaultFont.ToString(),11, FontStyle.Bold);
			
		}

		        [System.Runtime.InteropServices.ComVisible(true)]
		public override void Draw(Graphics g)
		{
			// Echelle is the outer ring radius in pixels: mainRadius, but never below 25, so a
			// tiny window still shows a grid.
			int EchelleMin=25;
			int dx =0;
			int dy =0;
			Point pos = new Point();
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Center;
			SolidBrush brush = new SolidBrush(TextColor);
			this.mPen.Width=2;
			// Both arrays are empty when no data was given, so the phasor block below is skipped
			// and only the grid and labels are drawn.
			int [] index = new int[phasorpoint == null ? 0 : phasorpoint.Length];
			double [] TempPhasor = new double[phasorpoint == null ? 0 : phasorpoint.Length];
			
			InitGraph(g);
			try
			{
				this.mPen.Color=Graph;
				int Echelle;
				if (mainRadius > EchelleMin)
				{Echelle = mainRadius;}
				else
				{Echelle = EchelleMin;}
				g.DrawEllipse(this.mPen,this.mainCenter.X ,this.mainCenter.Y, 1,1);
				// Four rings with diameters (Echelle/2)·i, i.e. radii from Echelle/4 up to
				// Echelle; with Echelle 200 the radii are 50, 100, 150 and 200. Each ring marks
				// one unit of the phasor scale.
				for (int i=1 ;i<5;i++)
				{
					g.DrawEllipse(this.mPen,this.mainCenter.X- (((Echelle/2)*i)/2) ,this.mainCenter.Y- ((Echelle/2)*i)/2, ((Echelle/2)*i),((Echelle/2)*i));
				}
				g.DrawLine(this.mPen,this.mainCenter.X-Echelle,this.mainCenter.Y,this.mainCenter.X+Echelle,this.mainCenter.Y);
				g.DrawLine(this.mPen,this.mainCenter.X,this.mainCenter.Y-Echelle,this.mainCenter.X,this.mainCenter.Y+Echelle);
			
				//Dessine les éléments vecteur
				if (phasorpoint!=null)
				{
					for (int i = 0; i < phasorpoint.Length; i++)
					{
						index[i]=i;
						// Length in rings, capped at 4 so a phasor never passes the outer ring;
						// e.g. RMS 150 with a unit of 50 gives 3 rings.
						TempPhasor[i]= rms[i]/unitdiv[i];
						if (TempPhasor[i]>4)
						{TempPhasor[i]=4;}
					}
					// Sorts the indices by RMS, largest first, so big phasors are drawn before
					// smaller ones and cannot cover them.
					for (int i = 0; i < phasorpoint.Length - 1; i++)
					{
						double maxi = rms[index[i]];
						for (int j = i + 1; j < phasorpoint.Length; j++)
						{
							if (rms[index[j]] > maxi)
							{
								int const_i = index[i];
								index[i] = index[j];
								index[j] = const_i;
								maxi = rms[index[i]];
							}
						}
					}
					for (int i=0;i<phasorpoint.Length;i++)
						{	int indexMini = index[i];
							
							// Scaled by Echelle/4 pixels per ring, so 3 rings at Echelle 200 give
							// 150 pixels.
							phasorpoint[indexMini].X = (int)((Math.Cos(pha[indexMini]*Math.PI/180)*(Echelle/4))*TempPhasor[indexMini]);
							phasorpoint[indexMini].Y = (int)((Math.Sin(pha[indexMini]*Math.PI/180)*(Echelle/4))*TempPhasor[indexMini]);
						
							if (Couleurs!=null)
							{
								this.mPen.Color = Couleurs[indexMini];
							}
							this.mPen.Width=2;
							// Y is subtracted because screen y grows downward, so a positive phase
							// turns counterclockwise.
							g.DrawLine(this.mPen,mainCenter.X,mainCenter.Y,mainCenter.X + phasorpoint[indexMini].X,mainCenter.Y - phasorpoint[indexMini].Y);
						
							// Without a colour array, the first phasor uses the grid colour and
							// every later one inherits this black.
							this.mPen.Color = Color.Black;
							this.mPen.Width=1;
						}
					}	

				this.mPen.Color = Graph;
				//point -(180) (max) à 180
				brush.Color=Graph;
				// Walks from 180 down to -175 in 5-degree steps; -180 is not reached because 180
				// is labelled ±180.
				for (int i=180;i>-180;i=i-5)
				{
					// Point on the outer ring; with screen y pointing down, a positive i lies
					// below the centre, which is why labels print -i.
					pos.X =(int)((Math.Cos(i*Math.PI/180)*Echelle));
					pos.Y =(int)((Math.Sin(i*Math.PI/180)*Echelle));

					g.TranslateTransform(mainCenter.X + pos.X,mainCenter.Y + pos.Y);
					// dx moves the label left of the point on the left half and right of it on the
					// right half; dy lifts it on the upper half and at 0 and 180.
					if (Math.Abs(i) > 90)
					{
					dx = -19;
					}
					else if (Math.Abs(i) < 90)
					{
					dx = 13;
					}
					else
					{
					dx = 0;
					}
					if (i==180 || i==0)
					{
						dy=-10;
						

					}
					else if (i < 0)
					{
						dy = -16;
					
						
					}
					else if (i > 0)
					{
						dy = 0;
					}
					
					
					if(i==180)
					{
						//Affichage des +/-180(doublon) pour degré de phase.
						g.DrawString("±" + 180 , this.mFont, brush, dx, dy , stringFormat);
						// Rotating by i+90 turns the local y axis toward the centre, so the
						// 5-pixel line is a tick pointing inward from the ring.
						g.RotateTransform(i + 90);
						g.DrawLine(this.mPen,0,0,0,5);
			
					}
					else if ((Echelle < 200) && (Echelle >= 100) &&(i % 30==0))
					{
						g.DrawString((-i).ToString() , this.mFont, brush, dx, dy , stringFormat);
						g.RotateTransform(i + 90);
						g.DrawLine(this.mPen,0,0,0,5);
					}
					else if (Echelle < 100 &&(i % 45==0))
					{
						g.DrawString((-i).ToString() , this.mFont, brush, dx, dy , stringFormat);
						g.RotateTransform(i + 90);
						g.DrawLine(this.mPen,0,0,0,5);
					}
					else if (Echelle >= 200 && (i % 10==0))
					{
						g.DrawString((-i).ToString() , this.mFont, brush, dx, dy , stringFormat);
						g.RotateTransform(i + 90);
						g.DrawLine(this.mPen,0,0,0,5);

					}
					
					
					// Cleared after each step so the translate and rotate do not pile up across
					// angles.
					g.ResetTransform();
				}
			}
			
			catch(Exception e)
			{
				
			}
		}

		private void InitGraph(Graphics g)
		{
			try
			{	
				
				// Radius is 55% of the smaller window side minus the border; a 400×300 window
				// gives 300 × 0.55 − 63 = 102.
				this. mainRadius = (int)(Math.Min(this.WindowSize.Height, this.WindowSize.Width) * 0.55 - this.border);
				
				mainCenter.X= WindowSize.Width/2;
				mainCenter.Y= WindowSize.Height/2;
				
				mainPos.X= WindowSize.Width/2 - mainRadius;
				mainPos.Y= WindowSize.Height/2 - mainRadius;
				
				mPen.Color= System.Drawing.Color.Black;
				

				g.SmoothingMode=SmoothingMode.AntiAlias; 
				g.TextRenderingHint=System.Drawing.Text.TextRenderingHint.AntiAlias; 
				
			}
			catch(Exception e)
			{
				
			}

		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public override float GetAxisDataFromImgData(int aImgData)
		{	
			return 0;
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public override int GetImgDataFromAxisData(float mAxisData)
		{
			return GetImgDataFromAxisData(mAxisData,true);
		}
		[System.Runtime.InteropServices.ComVisible(true)]
		public override int GetImgDataFromAxisData(float mAxisData,bool aOutOfBoundCheck)
		{	
			
			// Values below 1 map to 0; the formula also gives 0 at exactly 1.
			if(mAxisData<1)
			{return 0;}
			int ImgData;
			// Equals 2·(int)(R·a/(a+1)) − R: with mainRadius 100 and a value of 3, 100·3/4 = 75
			// and the result is 50. It approaches mainRadius as the value grows.
			ImgData=mainRadius-2*(mainRadius-(int)(mainRadius*mAxisData/(mAxisData+1)));
			// Only results above mainRadius raise OutOfBoundEvent, and the result is returned
			// either way.
			if(aOutOfBoundCheck)
			{
				if(ImgData>mainRadius)
				{
					this.OutOfBoundEvent(ImgData, mainRadius, OutOfBoundOrientation.Width);
				}
			}
			return ImgData;
		}
	}
}
