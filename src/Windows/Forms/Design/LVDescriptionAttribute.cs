using System.ComponentModel;

namespace RaltaLia.Windows.Forms.Design
{
    /// <summary>
    /// Description shown for a property of a graphic object in a property grid.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class LVDescriptionAttribute : DescriptionAttribute
    {
        public LVDescriptionAttribute(string description) : base(description)
        {
        }
    }
}
