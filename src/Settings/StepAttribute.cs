/*
 * Property attribute holding a coarse and a fine step amount as untyped objects, both writable
 * after construction. The Step methods of IntTypeConverter and HexStringConverter accept only an
 * int step and throw otherwise.
 */
using System;

namespace RaltaLia.Settings
{
	[AttributeUsage(AttributeTargets.Property)]
	internal class StepAttribute:Attribute
	{
        public StepAttribute(object coarseStep, object fineStep)
        {
            this.coarseStep = coarseStep;
            this.fineStep = fineStep;
        }

		public object CoarseStep
		{
            get { return coarseStep; }
            set { coarseStep = value; }
		}
		public object FineStep
		{
            get { return fineStep; }
            set { fineStep = value; }
        }

        #region Private Variables
		private object coarseStep;
		private object fineStep;
		#endregion
	}
}
