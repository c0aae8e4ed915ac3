/*
 * Shows an error message in a small fixed dialog whose caption is localized. The caption is read
 * from the translation ID set in InitializeComponent. While the form is alive, a handler on the
 * static LVLanguage.Translate event refreshes the caption, and Dispose removes that handler.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RaltaLia.Windows.Forms;
using RaltaLia.Localization;
using System.Reflection;
namespace RaltaLia
{
	/// <summary>
	/// Boite de dialogue pour signaler une erreur.
	/// </summary>
	internal class LVErrorMessageBox : Form
	{
		#region attributs
		private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label ErrorDisplayZone;                                                
        private string mMessage;
        private LVLanguagePropertyProvider lvLanguagePropertyProvider1;
        private System.ComponentModel.IContainer components;

		#endregion


        #region constructeur

		public LVErrorMessageBox(string message)
		{
            mMessage = message;
			InitializeComponent();
            // This must follow InitializeComponent, which registers the form's translation ID and
            // creates the provider it is read from.
            Text = LVLanguage.GetText(lvLanguagePropertyProvider1.GetTranslationID(this), Assembly.GetExecutingAssembly());
            LVLanguage.Translate += new EventHandler(LVLanguage_Translate);
		}
		
		#endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing a fresh delegate still works because delegates compare by target and
                // method. Without this, the static event would keep a reference to the closed
                // form.
                LVLanguage.Translate -= new EventHandler(LVLanguage_Translate);
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region InitializeComponent()
		#region Description
		//
		// Autre portion du constructeur.
		// Il y a un peu plus que cela au niveau de la méthode InitializeComponent()
		// en effet, on doit ajouter une ligne par attribut du dialog box.
		// Heureusement, visiblement, on utilisera jamais deux fois une telle DialogBox,
		// il n'est pas nécessaire comme avec les autres winforms de rajouter des accesseurs.
		// 
		// Pour vous renseigner voir :
		// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/vbcon/html/vbconFormsOverview.asp

        #endregion
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button1 = new System.Windows.Forms.Button();
            this.ErrorDisplayZone = new System.Windows.Forms.Label();
            this.lvLanguagePropertyProvider1 = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(176, 80);
            this.button1.Name = "button1";
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            this.lvLanguagePropertyProvider1.SetTranslationID(this.button1, "LKEY_4_ERR");
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ErrorDisplayZone
            // 
            this.ErrorDisplayZone.Location = new System.Drawing.Point(16, 16);
            this.ErrorDisplayZone.Name = "ErrorDisplayZone";
            this.ErrorDisplayZone.Size = new System.Drawing.Size(224, 56);
            this.ErrorDisplayZone.TabIndex = 2;
            // 
            // LVErrorMessageBox
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(258, 110);
            this.Controls.Add(this.ErrorDisplayZone);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LVErrorMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Invalid Parameter";
            this.lvLanguagePropertyProvider1.SetTranslationID(this, "LKEY_5_ERR");
            this.Load += new System.EventHandler(this.LVErrorMessageBox_Load);
            this.ResumeLayout(false);

        }


		
		#endregion

        #region accès aux attributs
        [System.Runtime.InteropServices.ComVisible(true)]
         public string Message
         {
             [System.Runtime.InteropServices.ComVisible(true)]
             get{return mMessage;}
             [System.Runtime.InteropServices.ComVisible(true)]
             set {mMessage = value;}
         }

        #endregion

        #region evenements
        private void LVErrorMessageBox_Load(object sender, EventArgs e)
        {
            // The message is copied into the label when the form loads, not in the constructor, so
            // a value assigned to Message before ShowDialog is still shown.
            ErrorDisplayZone.Text = mMessage;
        }
        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void LVLanguage_Translate(object sender, EventArgs e)
        {
            // Only the caption is refreshed when the language changes.
            Text = LVLanguage.GetText(lvLanguagePropertyProvider1.GetTranslationID(this), Assembly.GetExecutingAssembly());
        }
        #endregion

    }
}
