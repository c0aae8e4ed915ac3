using System;

namespace RaltaLia.Windows.Forms {
    /// <summary>
    /// Lets a property grid edit a collection of ColorProportion items, creating new ones through
    /// the default constructor and selecting one item at a time.
    /// </summary>
    class ColorProportionCollectionEditor : System.ComponentModel.Design.CollectionEditor {
        public ColorProportionCollectionEditor(Type type)
            : base(type) {
        }
        protected override bool CanSelectMultipleInstances() {
            return false;
        }
        protected override Type CreateCollectionItemType() {
            return typeof(ColorProportion);
        }
    }
}
