/*
 * Customises the standard CollectionEditor form for setting collections. CreateCollectionForm sets
 * the title and then walks the whole control tree, relabelling known controls by name with strings
 * from the Strings resources; it hides the cancel button and the properties label. CreateInstance
 * translates each new ISetting element and sends it a refresh notification before the editor shows
 * it. FormText and ListLabelText take effect only if they are set before the form is created.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using RaltaLia.Settings.Resources.Translation;

namespace RaltaLia.Settings
{
    /// <summary>
    /// Editeur pour les collections
    /// </summary>
    internal class SettingCollectionEditor : CollectionEditor
    {

        #region Fields
        /// <summary>
        /// Titre du formulaire 
        /// </summary>
        private string formText = Strings.CollecitonEditorTitle;
        /// <summary>
        /// Texte du Label pour la liste des membres
        /// </summary>
        private string listLabelText = Strings.CollecitonEditorMembersLabel;
        /// <summary>
        /// Formulaire reçut
        /// </summary>
        private CollectionForm cform;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="type"></param>
        public SettingCollectionEditor(Type type)
            : base(type)
        {
        }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// Création du formulaire d'édition
        /// </summary>
        /// <returns></returns>
        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            // The form is kept in cform after being built by the base class, so its controls can
            // be relabelled before it is returned.
            cform = base.CreateCollectionForm();
            cform.Text = this.formText;

            // Controls can be nested inside panels, so each top-level control is handed to the
            // recursive TranslateControls.
            for (int i = 0; i < cform.Controls.Count; i++)
            {
                TranslateControls(cform.Controls[i]);

            }
            return cform;
        }
        /// <summary>
        /// Lors de la création d'un nouvel élément
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
        protected override object CreateInstance(Type itemType)
        {

            object element = base.CreateInstance(itemType);

            // Elements that are not ISetting are returned unchanged.
            if (typeof(ISetting).IsAssignableFrom(element.GetType()))
            {
                ((ISetting)element).Translate();
                ((ISetting)element).SendRefreshNotification();
            }
            return element;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Méthode de traduction des controls du formulaire
        /// </summary>
        /// <param name="c"></param>
        private void TranslateControls(Control c)
        {
            // Matching is by the Name of each control inside the base CollectionEditor form; names
            // that do not match are left as they are.
            switch (c.Name)
            {
                case "addButton":
                    {
                        c.Text = Strings.CollecitonEditorAddButton;
                        break;
                    }
                case "removeButton":
                    {
                        c.Text = Strings.CollecitonEditorRemoveButton;
                        break;
                    }
                case "okButton":
                    {
                        c.Text = Strings.CollecitonEditorOkButton;
                        break;
                    }
                case "cancelButton":
                    {
                        c.Text = Strings.CollecitonEditorCancelButton;
                        // The cancel button is relabelled and then hidden, so OK is the only
                        // visible way to close the form.
                        c.Visible = false;
                        break;
                    }
                case "propertiesLabel":
                    {
                        c.Visible = false;
                        break;
                    }
                case "membersLabel":
                    {
                        c.Text = listLabelText;
                        break;
                    }
                // The up and down buttons keep their default appearance.
                case "upButton":
                case "downButton":
                    {
                        break;
                    }
            }

            // The recursion is needed because buttons and labels sit inside layout containers, not
            // directly on the form.
            for (int i = 0; i < c.Controls.Count; i++)
            {
                TranslateControls(c.Controls[i]);

            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Titre du formulaire
        /// </summary>
        public string FormText
        {
            get { return this.formText; }
            set { this.formText = value; }
        }

        /// <summary>
        /// Texte du Label pour la liste des éléments
        /// </summary>
        public string ListLabelText
        {
            get { return this.listLabelText; }
            set { this.listLabelText = value; }
        }
        #endregion
    }
}
