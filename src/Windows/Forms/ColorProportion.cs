/*
 * Pairs a colour with an integer percentage for editing in a property grid.
 * ExpandableObjectConverter lets the grid unfold an instance into its Color and Proportion rows,
 * and NotifyParentProperty reports edits of those rows to the owning property.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;

namespace RaltaLia.Windows.Forms {
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ColorProportion {
        private Color m_color;
        private int m_proportion;

        /// <summary>
        /// Stores prop without the 0 to 100 check the Proportion setter applies.
        /// </summary>
        public ColorProportion(Color color, int prop) {
            this.m_color = color;
            this.m_proportion = prop;
        }
        public ColorProportion() {
            this.m_color = Color.White;
            this.m_proportion = 0;
        }
        [Category("Colors")]
        [NotifyParentProperty(true)]
        public Color Color { get { return this.m_color; } set { this.m_color = value; } }
        [Category("Proportions")]
        [NotifyParentProperty(true)]
        public int Proportion {
            get {
                return this.m_proportion;
            }
            set {
                // Accepts 0 through 100 inclusive and throws for anything else.
                if(value > 100 || value < 0) throw new Exception("Error : The Proportions property is upper than 100");
                this.m_proportion = value;
            }
        }
        
    }
}
