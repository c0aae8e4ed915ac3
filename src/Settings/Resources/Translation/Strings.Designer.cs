namespace RaltaLia.Settings.Resources.Translation
{
    /// <summary>
    /// Typed access to the Settings string table (RaltaLia.Settings.Resources.Translation.Strings)
    /// for the texts the code reads by name.
    /// </summary>
    internal class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("RaltaLia.Settings.Resources.Translation.Strings", typeof(Strings).Assembly);
                return resourceMan;
            }
        }

        internal static string CollecitonEditorTitle { get { return ResourceManager.GetString("CollecitonEditorTitle"); } }

        internal static string CollecitonEditorMembersLabel { get { return ResourceManager.GetString("CollecitonEditorMembersLabel"); } }

        internal static string CollecitonEditorAddButton { get { return ResourceManager.GetString("CollecitonEditorAddButton"); } }

        internal static string CollecitonEditorRemoveButton { get { return ResourceManager.GetString("CollecitonEditorRemoveButton"); } }

        internal static string CollecitonEditorOkButton { get { return ResourceManager.GetString("CollecitonEditorOkButton"); } }

        internal static string CollecitonEditorCancelButton { get { return ResourceManager.GetString("CollecitonEditorCancelButton"); } }
    }
}
