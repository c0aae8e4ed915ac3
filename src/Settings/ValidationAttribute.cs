/*
 * Holds, as an attribute, a target type, a lower bound and an upper bound stored as plain objects,
 * a format string and two flags. Each constructor overload sets a larger subset of these, and
 * every value can still be changed afterwards through its settable property.
 */
using System;

namespace RaltaLia.Settings {
    internal class ValidationAttribute : Attribute {
        /// <summary>
        /// Both bounds are stored as object with no check against type and no comparison with each
        /// other, so whoever reads the attribute must do any conversion.
        /// </summary>
        private object bottom;
        private object up;
        private Type type;
        /// <summary>
        /// Stays empty unless an overload that takes a format is used.
        /// </summary>
        private string format = "";
        /// <summary>
        /// True unless an overload taking loop passes false.
        /// </summary>
        private bool loopStep = true;
        /// <summary>
        /// Only the six-argument constructor or the property can set this to false.
        /// </summary>
        private bool formatAffectInternal = true;

        public ValidationAttribute(Type type, object bottom, object up) {
            this.type = type;
            this.bottom = bottom;
            this.up = up;
        }

        public ValidationAttribute(Type type, object bottom, object up, bool loop) {
            this.type = type;
            this.bottom = bottom;
            this.up = up;
            this.loopStep = loop;
        }

        public ValidationAttribute(Type type, object bottom, object up, string format) {
            this.type = type;
            this.bottom = bottom;
            this.up = up;
            this.format = format;
        }

	public ValidationAttribute(Type type, object bottom, object up, string format, bool loop) {
            this.type = type;
            this.bottom = bottom;
            this.up = up;
            this.format = format;
            this.loopStep = loop;
        }

        public ValidationAttribute(Type type, object bottom, object up, string format, bool loop, bool formatAffectInternal) {
            this.type = type;
            this.bottom = bottom;
            this.up = up;
            this.format = format;
            this.loopStep = loop;
            this.formatAffectInternal = formatAffectInternal;
        }

        public object Bottom { get { return bottom; } set { bottom = value;} }
        public object Up { get { return up; } set { up = value;} }
        public Type Type { get { return type; } set { type = value;} }
        public string Format { get { return format; } set { format = value;} }
        public bool LoopStep { get { return loopStep; } set { loopStep = value;} }
        public bool FormatAffectInternal { get { return formatAffectInternal; } set { formatAffectInternal = value;} }
    }
}
