using System.ComponentModel;

namespace RaltaLia.Windows.Forms.Design
{
    /// <summary>
    /// Edits a boolean property of a graphic object in a property grid as True or False.
    /// </summary>
    internal class LVBooleanTypeConverter : BooleanConverter
    {
    }
}
