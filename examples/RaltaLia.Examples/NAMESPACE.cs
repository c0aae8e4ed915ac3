namespace RaltaLia.Examples
{
	/// <summary>
	/// Marks the examples' namespace, so LVLanguage finds their table
	/// RaltaLia.Examples.Resources.Translation.Strings.
	/// </summary>
	class NAMESPACE
	{
	}
}
