namespace RaltaLia.Windows.Forms
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// a special PropertyGrid class that provides an additional method to set the splitter position.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.PropertyGrid"/>
    internal class LVPropertyGrid : PropertyGrid
    {
        /// <summary>
        /// Sets the spitter to a value.
        /// </summary>
        /// <param name="value">The value.</param>
        [ComVisible(true)]
        public void SetSpitterTo(int value) 
        {
            // This reaches the PropertyGrid's private "gridView" field and its non-public
            // MoveSplitterTo by reflection. Mono's PropertyGrid has neither, so the call is
            // skipped when not on Windows.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            FieldInfo fi = typeof(PropertyGrid).GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
            Object view = fi.GetValue(this);
            MethodInfo mi = view.GetType().GetMethod("MoveSplitterTo", BindingFlags.Instance | BindingFlags.NonPublic);
            mi.Invoke(view, new object[] { value });
        }
    }
}
