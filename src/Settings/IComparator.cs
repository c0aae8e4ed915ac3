namespace RaltaLia.Settings
{
    /// <summary>
    /// Interface for comparaison
    /// </summary>
    interface IComparator
    {
        /// <summary>
        /// DoCompare value
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        int Compare(object a, object b);
    }
}
