/*
 * Property attribute holding two flags, Reloadable and ReloadableAttr, both set by a constructor
 * and writable afterwards; the one-argument constructor passes false for ReloadableAttr.
 */
using System;

namespace RaltaLia.Settings
{
	[AttributeUsage(AttributeTargets.Property)]
	internal class ReloadableAttribute:Attribute
	{
        private bool reloadable = true;
        private bool reloadableAttr = false;

		public ReloadableAttribute(bool reloadValue):this(reloadValue,false)
		{
		}
        public ReloadableAttribute(bool reloadValue, bool reloadAttributes)
        {
            reloadable = reloadValue;
            reloadableAttr = reloadAttributes;
        }

		public bool Reloadable
		{
			get{return reloadable;}
			set{reloadable = value;}
		}
		public bool ReloadableAttr
		{
			get{return reloadableAttr;}
			set{reloadableAttr = value;}
		}
	}
}
