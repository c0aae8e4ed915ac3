namespace RaltaLia.App
{
	/// <summary>
	/// Marks the namespace of the program's translation table
	/// (RaltaLia.App.Resources.Translation.Strings), which LVLanguage reads from the entry assembly.
	/// </summary>
	internal class NAMESPACE
	{
	}
}
