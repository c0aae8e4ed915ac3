/*
 * Holds another shared string array, null until code assigns it.
 */
namespace RaltaLia
{
	internal class List2
	{
        [System.Runtime.InteropServices.ComVisible(true)]
        public static string[] listOfItems = null;
	}
}
