/*
 * Empty type whose namespace LVLanguage.GetAssemblyNamespace finds by looking for a type named
 * NAMESPACE.
 */
namespace RaltaLia.Drawing
{
	class NAMESPACE
	{
		public NAMESPACE()
		{
		}
	}
}
