/*
 * Provides three parts of a docking user interface: a recursive search that collects module types
 * from DLLs under a folder, a dockable color legend and a borderless document window.
 * ApplicationFinder walks a directory tree, loads each DLL it meets and returns the types that
 * derive from both a requested base type and LVModule. ColorScaleForm builds a row or column of
 * colored boxes with value labels on their boundaries, keeps the labels in two lists and exposes
 * them through indexers. BuildGrid recreates those labels, while ResizeScale only moves the
 * existing ones. LVDocument is an empty DockContent that follows the size of its host.
 */
namespace RaltaLia.Windows.GuiComponents
{
    using System;
    using System.Reflection;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;

    /// <summary>
    /// Derives from MarshalByRefObject, so an instance can be called through a proxy from another
    /// application domain.
    /// </summary>
    internal class ApplicationFinder : MarshalByRefObject
    {
        public ApplicationFinder()
        {
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public System.Type[] SearchForModules(string path, System.Type moduleType)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            // Errors from listing a directory are not caught here and reach the caller.
            string[] directories = Directory.GetDirectories(path);
            string[] files = Directory.GetFiles(path);
            // Subdirectories are searched before the files of this directory, so types from deeper
            // folders come earlier in the result.
            for (int i = 0; i < directories.Length; i++)
            {
                System.Type[] typeArray = this.SearchForModules(directories[i], moduleType);
                for (int m = 0; m < typeArray.Length; m++)
                {
                    list.Add(typeArray[m]);
                }
            }
            for (int j = 0; j < files.Length; j++)
            {
                // The extension test ignores case, so .DLL files count too; other files are never
                // loaded.
                if (files[j].ToLower().EndsWith(".dll"))
                {
                    // A file that fails to load or to list its types is skipped, and the search
                    // goes on with the next file.
                    try
                    {
                        Assembly assembly = System.Reflection.Assembly.LoadFrom(files[j]);
                        if (assembly != null)
                        {
                            System.Type[] typeArray2 = assembly.GetTypes();
                            for (int k = 0; k < typeArray2.Length; k++)
                            {
                                // IsSubclassOf is strict, so moduleType and LVModule themselves
                                // are never returned and a type must derive from both; passing
                                // LVModule as moduleType returns every LVModule subclass found.
                                if (typeArray2[k].IsSubclassOf(moduleType) && typeArray2[k].IsSubclassOf(typeof(LVModule)))
                                {
                                    list.Add(typeArray2[k]);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // An empty tree gives an empty array, not null.
            return (System.Type[])list.ToArray(typeof(System.Type));
        }
    }

    internal class ColorScaleForm : DockContent
    {
        /// <summary>
        /// colors holds numberOfValue box labels and values holds numberOfValue + 1 value labels,
        /// one per boundary including both ends; BuildGrid refills both lists together.
        /// </summary>
        protected System.Collections.ArrayList colors;
        protected System.Collections.ArrayList values;
        protected bool verticalScale;
        protected System.Windows.Forms.Label unitsLabel;

        /// <summary>
        /// Layout in pixels: border is the margin before the first box and valueBoxWidth the width
        /// of each value label; valueStringFilter is the numeric format applied when a value is
        /// written.
        /// </summary>
        protected int border;
        protected int valueBoxWidth;
        protected int numberOfValue;
        protected string valueStringFilter;

        [System.Runtime.InteropServices.ComVisible(true)]
        public enum DataBox
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            Color = 0,
            [System.Runtime.InteropServices.ComVisible(true)]
            Value = 1
        }


        public ColorScaleForm()
        {
            this.border = 20;
            this.valueBoxWidth = 30;
            this.numberOfValue = 10;
            this.valueStringFilter = "0.00";
            this.colors = new System.Collections.ArrayList();
            this.values = new System.Collections.ArrayList();
            // InitializeComponent sets the 360 by 79 client size before BuildGrid, which sizes the
            // boxes from it.
            this.InitializeComponent();
            this.BuildGrid();
        }

        protected void BuildGrid()
        {
            this.colors.Clear();
            this.values.Clear();
            // Removes every child control, not only the scale labels; all boxes return to white
            // and all texts to empty.
            this.Controls.Clear();
            int height;
            if (this.verticalScale)
            {
                height = (this.ClientSize.Height - (this.border * 2)) - 25;
                // numberOfValue must be positive; zero makes this integer division throw
                // DivideByZeroException.
                height /= this.numberOfValue;
                this.unitsLabel = new System.Windows.Forms.Label();
                this.unitsLabel.Location = new System.Drawing.Point(30, 5);
                this.unitsLabel.Size = new System.Drawing.Size(this.ClientSize.Width - 10, 20);
                this.unitsLabel.TextAlign = ContentAlignment.MiddleLeft;
                this.unitsLabel.TabIndex = 0;
                this.unitsLabel.Text = "";
                this.Controls.Add(this.unitsLabel);
            }
            else
            {
                // Horizontal cell width: with the default 360-pixel width, (360 - 40 - 40) / 10 =
                // 28, so box i starts at x 20 + 28i and the last box ends at x 300.
                height = (this.ClientSize.Width - (this.border * 2)) - 40;
                height /= this.numberOfValue;
                this.unitsLabel = new System.Windows.Forms.Label();
                // The units label goes just right of the last value label: 300 - 15 + 30 + 5 = 320
                // with the defaults.
                this.unitsLabel.Location = new System.Drawing.Point(((this.border + (this.numberOfValue * height)) - ((int)(((float)this.valueBoxWidth) / 2f))) + this.valueBoxWidth + 5, 31);
                this.unitsLabel.Size = new System.Drawing.Size(35, 20);
                this.unitsLabel.TextAlign = ContentAlignment.MiddleLeft;
                this.unitsLabel.TabIndex = 0;
                this.unitsLabel.Text = "";
                this.Controls.Add(this.unitsLabel);
            }
            System.Windows.Forms.Label item;
            for (int i = 0; i < this.numberOfValue; i++)
            {
                item = new System.Windows.Forms.Label();
                if (this.verticalScale)
                {
                    // Vertical boxes start 20 pixels below the border to leave room for the units
                    // label above them.
                    item.Location = new System.Drawing.Point(10, (this.border + (i * height)) + 20);
                    item.Size = new System.Drawing.Size(20, height);
                }
                else
                {
                    item.Location = new System.Drawing.Point(this.border + (i * height), 10);
                    item.Size = new System.Drawing.Size(height, 20);
                }
                item.TabIndex = 0;
                item.Text = "";
                item.BorderStyle = BorderStyle.FixedSingle;
                item.BackColor = System.Drawing.Color.White;
                this.Controls.Add(item);
                this.colors.Add(item);
                item = new System.Windows.Forms.Label();
                if (this.verticalScale)
                {
                    // Each vertical value label is 20 pixels high and starts 10 pixels above its
                    // box, so it is centered on the box's top edge; a horizontal one is centered
                    // under the box's left edge by subtracting half of valueBoxWidth.
                    item.Location = new System.Drawing.Point(0x1f, ((this.border + (i * height)) - 10) + 20);
                    item.Size = new System.Drawing.Size(this.ClientSize.Width - 0x20, 20);
                    item.TextAlign = ContentAlignment.MiddleLeft;
                }
                else
                {
                    item.Location = new System.Drawing.Point((this.border + (i * height)) - ((int)(((float)this.valueBoxWidth) / 2f)), 0x1f);
                    item.Size = new System.Drawing.Size(this.valueBoxWidth, 20);
                    item.TextAlign = ContentAlignment.TopCenter;
                }
                item.TabIndex = 0;
                item.Text = "";
                this.Controls.Add(item);
                this.values.Add(item);
            }
            // One more value label marks the far end of the last box.
            item = new System.Windows.Forms.Label();
            if (this.verticalScale)
            {
                item.Location = new System.Drawing.Point(0x1f, ((this.border + (this.numberOfValue * height)) - 10) + 20);
                item.Size = new System.Drawing.Size(this.ClientSize.Width - 0x20, 20);
                item.TextAlign = ContentAlignment.MiddleLeft;
            }
            else
            {
                item.Location = new System.Drawing.Point((this.border + (this.numberOfValue * height)) - ((int)(((float)this.valueBoxWidth) / 2f)), 0x1f);
                item.Size = new System.Drawing.Size(this.valueBoxWidth, 20);
                item.TextAlign = ContentAlignment.TopCenter;
            }
            item.TabIndex = 0;
            item.Text = "";
            this.Controls.Add(item);
            this.values.Add(item);
        }

        /// <summary>
        /// Applies the same layout formulas as BuildGrid but only moves existing labels, so colors
        /// and texts survive; unitsLabel must already exist, which BuildGrid ensures.
        /// </summary>
        protected void ResizeScale()
        {
            int height;
            if (this.verticalScale)
            {
                height = (this.ClientSize.Height - (this.border * 2)) - 25;
                height /= this.numberOfValue;
                this.unitsLabel.Location = new System.Drawing.Point(30, 5);
                this.unitsLabel.Size = new System.Drawing.Size(this.ClientSize.Width - 10, 20);
            }
            else
            {
                height = (this.ClientSize.Width - (this.border * 2)) - 40;
                height /= this.numberOfValue;
                this.unitsLabel.Location = new System.Drawing.Point(((this.border + (this.numberOfValue * height)) - ((int)(((float)this.valueBoxWidth) / 2f))) + this.valueBoxWidth + 5, 31);
                this.unitsLabel.Size = new System.Drawing.Size(35, 20);
            }
            for (int i = 0; i < this.numberOfValue; i++)
            {
                if (i < this.colors.Count)
                {
                    if (this.verticalScale)
                    {
                        ((System.Windows.Forms.Label)this.colors[i]).Location = new System.Drawing.Point(10, (this.border + (i * height)) + 20);
                        ((System.Windows.Forms.Label)this.colors[i]).Size = new System.Drawing.Size(20, height);
                    }
                    else
                    {
                        ((System.Windows.Forms.Label)this.colors[i]).Location = new System.Drawing.Point(this.border + (i * height), 10);
                        ((System.Windows.Forms.Label)this.colors[i]).Size = new System.Drawing.Size(height, 20);
                    }
                }
                if (i < this.values.Count)
                {
                    if (this.verticalScale)
                    {
                        ((System.Windows.Forms.Label)this.values[i]).Location = new System.Drawing.Point(0x1f, ((this.border + (i * height)) - 10) + 20);
                        ((System.Windows.Forms.Label)this.values[i]).Size = new System.Drawing.Size(this.ClientSize.Width - 0x20, 20);
                        ((System.Windows.Forms.Label)this.values[i]).TextAlign = ContentAlignment.MiddleLeft;
                    }
                    else
                    {
                        ((System.Windows.Forms.Label)this.values[i]).Location = new System.Drawing.Point((this.border + (i * height)) - ((int)(((float)this.valueBoxWidth) / 2f)), 0x1f);
                        ((System.Windows.Forms.Label)this.values[i]).Size = new System.Drawing.Size(this.valueBoxWidth, 20);
                        ((System.Windows.Forms.Label)this.values[i]).TextAlign = ContentAlignment.TopCenter;
                    }
                }
            }
            // Index numberOfValue is the extra end label in values.
            if (this.numberOfValue < this.values.Count)
            {
                if (this.verticalScale)
                {
                    ((System.Windows.Forms.Label)this.values[this.numberOfValue]).Location = new System.Drawing.Point(0x1f, ((this.border + (this.numberOfValue * height)) - 10) + 20);
                    ((System.Windows.Forms.Label)this.values[this.numberOfValue]).Size = new System.Drawing.Size(this.ClientSize.Width - 0x20, 20);
                    ((System.Windows.Forms.Label)this.values[this.numberOfValue]).TextAlign = ContentAlignment.MiddleLeft;
                }
                else
                {
                    ((System.Windows.Forms.Label)this.values[this.numberOfValue]).Location = new System.Drawing.Point((this.border + (this.numberOfValue * height)) - ((int)(((float)this.valueBoxWidth) / 2f)), 0x1f);
                    ((System.Windows.Forms.Label)this.values[this.numberOfValue]).Size = new System.Drawing.Size(this.valueBoxWidth, 20);
                    ((System.Windows.Forms.Label)this.values[this.numberOfValue]).TextAlign = ContentAlignment.TopCenter;
                }
            }
        }

        private void OnResize(object sender, System.EventArgs e)
        {
            this.ResizeScale();
        }

        /// <summary>
        /// The Resize handler is attached last, after ClientSize is set, because ResizeScale uses
        /// unitsLabel, which the constructor creates only after this method returns.
        /// </summary>
        private void InitializeComponent()
        {
            base.AutoScaleBaseSize = new Size(4, 13);
            base.ClientSize = new Size(360, 0x4f);
            this.Name = "ColorScaleForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.Resize += new System.EventHandler(this.OnResize);
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public int NumberOfValue
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return this.numberOfValue;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                // Changing the count rebuilds all labels, so every color and value set earlier is
                // lost and must be written again.
                this.numberOfValue = value;
                this.BuildGrid();
            }
        }

        /// <summary>
        /// DataBox picks the list: colors travel as the packed ARGB integer held in a float, and
        /// values are written with valueStringFilter and read back by parsing the label text.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public float this[int index, DataBox box]
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                if (box == DataBox.Color)
                {
                    // An index past the end reads as opaque black; writes past the end are
                    // ignored.
                    if (index < this.colors.Count)
                    {
                        return ((System.Windows.Forms.Label)this.colors[index]).BackColor.ToArgb();
                    }
                    return System.Drawing.Color.Black.ToArgb();
                }
                if (index < this.values.Count)
                {
                    // A value label stays empty until written, and parsing empty text makes
                    // Convert.ToSingle throw FormatException.
                    return Convert.ToSingle(((System.Windows.Forms.Label)this.values[index]).Text);
                }
                return 0f;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                if (box == DataBox.Color)
                {
                    if (index < this.colors.Count)
                    {
                        ((System.Windows.Forms.Label)this.colors[index]).BackColor = System.Drawing.Color.FromArgb((int)value);
                    }
                }
                else if (index < this.values.Count)
                {
                    ((System.Windows.Forms.Label)this.values[index]).Text = value.ToString(this.valueStringFilter);
                }
            }
        }

        /// <summary>
        /// The same color boxes as the DataBox.Color case, read and written as Color values; valid
        /// indexes run from 0 to numberOfValue - 1.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public System.Drawing.Color this[int index]
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                if (index < this.colors.Count)
                {
                    return ((System.Windows.Forms.Label)this.colors[index]).BackColor;
                }
                return System.Drawing.Color.Black;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                if (index < this.colors.Count)
                {
                    ((System.Windows.Forms.Label)this.colors[index]).BackColor = value;
                }
            }
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public string ValueStringFilter
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return this.valueStringFilter;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                // Only later writes use the new format; texts already shown keep the old one.
                this.valueStringFilter = value;
            }
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public bool VerticalScale
        {
            [System.Runtime.InteropServices.ComVisible(true)]
            get
            {
                return this.verticalScale;
            }
            [System.Runtime.InteropServices.ComVisible(true)]
            set
            {
                // Switching orientation moves the existing labels without rebuilding them, so
                // colors and values stay.
                this.verticalScale = value;
                this.ResizeScale();
            }
        }
    }

    /// <summary>
    /// A borderless dockable window with 512 by 512 pixels of client area, anchored on all four
    /// sides and padded by 2 pixels around docked children.
    /// </summary>
    internal class LVDocument : DockContent
    {
        private System.ComponentModel.Container components;

        public LVDocument()
        {
            this.InitializeComponent();
            this.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.FormBorderStyle = FormBorderStyle.None;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            base.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(0x200, 0x200);
            this.DockPadding.All = 2;
            this.Name = "LVDocument";
            this.Text = "Document";
        }
    }
}
