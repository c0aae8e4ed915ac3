namespace RaltaLia.Windows.Forms
{
    using System.Windows.Forms;
    using System.Drawing;
    using System;

    /// <summary>
    /// This message form is used to display a single line of text all by itself
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form"/>
    internal class LVLinkMessageForm : Form
    {
        /// <summary>
        /// the width spacing between form and label.
        /// </summary>
        private const int FORM_WIDTH_SPACING = 50;

        /// <summary>
        /// The form bottom spacing.
        /// </summary>
        private const int FORM_BOTTOM_SPACING = 60;

        /// <summary>
        /// The label spacing
        /// </summary>
        private const int LABEL_SPACING = 20;

        private System.ComponentModel.IContainer components;
        private LVButton okButton;
        private LinkLabel linkLabel1;

        /// <summary>
        /// occurence is the 1-based match of linkText in text that becomes the link. Values below 1
        /// are treated as 1.
        /// </summary>
        public LVLinkMessageForm(string caption, string text, string linkText, string url, int occurence = 1)
        {
            this.totalSpacing = LABEL_SPACING;

            if (occurence < 1)
                occurence = 1;

            // InitializeComponent creates linkLabel1, so it must run before the label is touched.
            InitializeComponent();

            this.Text = caption;
            linkLabel1.Text = text;

            // This must follow setting linkLabel1.Text, because the link is searched for in that
            // text and the size is measured from it.
            InitializeHyperlinks(linkText, occurence, url);
        }

        /// <summary>
        /// contains the total spacing needed.
        /// </summary>
        private int totalSpacing;

        /// <summary>
        /// Initializes the hyperlinks.
        /// </summary>
        /// <param name="linkText">LinkText</param>
        /// <param name="url">URL link</param>
        private void InitializeHyperlinks(string linkText, int occurence, string url)
        {
            // Starting at -1 makes the first pass search from index 0. Each later pass resumes one
            // character after the previous match, so overlapping matches count. Example: "aaa"
            // with "aa" and occurence 2 gives 1.
            int start = -1;
            string text = linkLabel1.Text;

            Graphics w = CreateGraphics();

            // calculate the position of the link text in the label
            for (int i = 1; i <= occurence; ++i)
            {
                ++start;
                start = linkLabel1.Text.IndexOf(linkText, start);
                if (start == -1)
                    break;
            }
            // IndexOf returns -1 when a search finds no match. This is raised as an
            // exception instead of adding a link.
            if (start == -1)
            {
                throw new Exception("L'occurence du texte à \"hyperlier\" n'a pas été trouvé");
            }

            // add the link data
            linkLabel1.Links.Add(start, linkText.Length, url);

            // set the width and location
            linkLabel1.Width = this.Width - FORM_WIDTH_SPACING;
            // The left margin of 25 is half of FORM_WIDTH_SPACING, and the label width is the form
            // width minus 50, so 25 is left on each side.
            linkLabel1.Location = new Point(25, LABEL_SPACING);

            // measure the string initially
            SizeF size = w.MeasureString(linkLabel1.Text, linkLabel1.Font, linkLabel1.Width);
            // Rounded up so the last wrapped line is not clipped.
            linkLabel1.Height = (int)Math.Ceiling(size.Height);

            // check for expansion width wise
            if (size.Width < this.Width - FORM_WIDTH_SPACING)
            {
                // The form only ever narrows here. Example: width 450 and measured text 200.3 give
                // 251, and the label becomes 201 wide.
                this.Width = (int)Math.Ceiling(size.Width) + FORM_WIDTH_SPACING;
            }
            linkLabel1.Width = this.Width - FORM_WIDTH_SPACING;

            // set the height
            this.Height = (40 + linkLabel1.Height) + FORM_BOTTOM_SPACING;
        }

        /// <summary>
        /// Handles the LinkClicked event of the linkLabel1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs" /> instance containing the event data.</param>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marking the link as visited switches it to the visited link colour.
            linkLabel1.Links[linkLabel1.Links.IndexOf(e.Link)].Visited = true;
            // The URL is handed to the shell, which opens it with the default handler for that
            // kind of address.
            System.Diagnostics.Process.Start((string)e.Link.LinkData);
        }

        /// <summary>
        /// Handles the Click event of the okButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.linkLabel1 = new LinkLabel();
            this.okButton = new LVButton();
            this.SuspendLayout();
            // 
            // linkLabel1
            // 
            this.linkLabel1.ActiveLinkColor = Color.RoyalBlue;
            this.linkLabel1.Location = new Point(12, 9);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(53, 13);
            this.linkLabel1.TabIndex = 1;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "LinkLabel";
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(177, 116);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(78, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // LVLinkMessageForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(433, 151);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LVLinkMessageForm";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
