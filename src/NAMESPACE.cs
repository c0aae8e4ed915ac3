/*
 * Declares an empty internal class holding no state and doing nothing beyond construction.
 */
namespace RaltaLia
{
	internal class NAMESPACE
	{
		public NAMESPACE()
		{
		}
	}
}
