using System.ComponentModel;

namespace RaltaLia.Windows.Forms.Design
{
    /// <summary>
    /// Edits an Orientation property in a property grid; only the four sides are offered, as an
    /// axis group has no middle.
    /// </summary>
    internal class LVDirectionTypeConverter : EnumConverter
    {
        public LVDirectionTypeConverter() : base(typeof(Orientation))
        {
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new Orientation[] { Orientation.North, Orientation.South, Orientation.East, Orientation.West });
        }
    }
}
