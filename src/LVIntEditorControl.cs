/*
 * Pairs a track bar with a numeric box to edit one integer inside a range, keeps the two in step,
 * and raises ValueChanged when either control's value changes. When the user drags the track bar,
 * its Scroll event updates the box. When the user edits the box, its ValueChanged updates the
 * track bar. The exchange stops because setting an equal value raises no further event. Both inner
 * ValueChanged events feed one forwarding handler, so a single edit can reach subscribers more
 * than once.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Runtime.InteropServices;


namespace RaltaLia
{
	internal class LVIntEditorControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// VariabilÄƒ designer necesarÄƒ.
		/// </summary>
		private System.Windows.Forms.TrackBar mTrackBar;
		private System.Windows.Forms.NumericUpDown mNumValue;
		private System.ComponentModel.Container components = null;

		public event EventHandler ValueChanged;

		public LVIntEditorControl (int aValeur, int aMin, int aMax, int aTickFrequency, int aIncrement)
		{
			//
			// Necesar pentru suport Designer Windows Forms
			//
			InitializeComponent();
			mTrackBar.ValueChanged+=new EventHandler(this.mTrackBar_ValueChanged);
			mNumValue.ValueChanged+=new EventHandler(this.mTrackBar_ValueChanged);
			// The track bar takes the range first: narrowing the box's range can move its value,
			// and the box hands that value on to the track bar.
			mTrackBar.Minimum = aMin;
			mTrackBar.Maximum = aMax;
			mNumValue.Maximum = (decimal)aMax;
			mNumValue.Minimum = (decimal)aMin;
			mTrackBar.TickFrequency = aTickFrequency;
			mTrackBar.SmallChange = aIncrement;
			mNumValue.Increment = (decimal)aIncrement;
			// aValeur must lie within aMin to aMax, or both controls throw
			// ArgumentOutOfRangeException. Setting the box first already moves the track bar
			// through mNumValue_ValueChanged.
			mNumValue.Value = (decimal)aValeur;
			mTrackBar.Value = aValeur;
		}

		/// <summary>
		/// CurÄƒÅ£Äƒ toate resursele care se utilizeazÄƒ.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Metoda necesar&#259; pentru suportul Designerului - nu modifica&#355;i
		/// cu ajutorul editorului de cod.
		/// </summary>
		private void InitializeComponent()
		{
			this.mTrackBar = new System.Windows.Forms.TrackBar();
			this.mNumValue = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.mTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mNumValue)).BeginInit();
			this.SuspendLayout();
			// 
			// mTrackBar
			// 
			this.mTrackBar.Location = new System.Drawing.Point(0, 0);
			this.mTrackBar.Maximum = 60;
			this.mTrackBar.Minimum = 1;
			this.mTrackBar.Name = "mTrackBar";
			this.mTrackBar.Size = new System.Drawing.Size(120, 45);
			this.mTrackBar.TabIndex = 0;
			this.mTrackBar.TickFrequency = 5;
			this.mTrackBar.Value = 1;
			this.mTrackBar.Scroll += new System.EventHandler(this.mTrackBar_Scroll);
			// 
			// mNumValue
			// 
			this.mNumValue.Location = new System.Drawing.Point(120, 8);
			this.mNumValue.Maximum = new System.Decimal(new int[] {
																													 60,
																													 0,
																													 0,
																													 0});
			this.mNumValue.Minimum = new System.Decimal(new int[] {
																														1,
																														0,
																														0,
																														0});
			this.mNumValue.Name = "mNumValue";
			this.mNumValue.Size = new System.Drawing.Size(48, 20);
			this.mNumValue.TabIndex = 1;
			this.mNumValue.Value = new System.Decimal(new int[] {
																													 1,
																													 0,
																													 0,
																													 0});
			this.mNumValue.ValueChanged += new System.EventHandler(this.mNumValue_ValueChanged);
			// 
			// LVIntEditorControl
			// 
			this.Controls.Add(this.mNumValue);
			this.Controls.Add(this.mTrackBar);
			this.Name = "LVIntEditorControl";
			this.Size = new System.Drawing.Size(176, 40);
			((System.ComponentModel.ISupportInitialize)(this.mTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mNumValue)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		[ComVisible(true)]
		public int Value
		{
			[ComVisible(true)]
			get
			{
				// The track bar holds the value that the box mirrors.
				return mTrackBar.Value;
			}
		}

		private void mTrackBar_Scroll(object sender, System.EventArgs e)
		{
			mNumValue.Value = (decimal)mTrackBar.Value;
		}

		private void mNumValue_ValueChanged(object sender, System.EventArgs e)
		{
			mTrackBar.Value = (int)mNumValue.Value;
		}

		private void mTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

	}
}
