namespace RaltaLia.Settings
{
    /// <summary>
    /// Operation of comparaison for ISetting
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>
    /// If a == b -> 0
    /// If a > b -> 1
    /// If a < b -> -1
    /// </returns>
    delegate int CompareOperation(object a, object b);
}
