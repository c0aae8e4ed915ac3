using System.ComponentModel;

namespace RaltaLia.Windows.Forms.Design
{
    /// <summary>
    /// Category under which a property of a graphic object is listed in a property grid.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class LVCategoryAttribute : CategoryAttribute
    {
        public LVCategoryAttribute(string category) : base(category)
        {
        }
    }
}
