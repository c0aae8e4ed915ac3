/*
 * Marshals reads and writes of Windows Forms control state onto the thread that owns the control.
 * Most methods follow one pattern. If InvokeRequired is true, the method packs its own arguments
 * into an object array and re-posts itself through BeginInvoke with a private delegate of matching
 * signature. That second pass runs on the UI thread, where InvokeRequired is false, and touches
 * the control directly. Setters return as soon as the call is queued, getters block on EndInvoke
 * until the value comes back, and every method catches and discards exceptions, with getters
 * falling back to an empty string, Point.Empty or null.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Provides set of functions to handle Threed-Safe methods for controls.
	/// </summary>
    internal class LVThreadSafe
    {
        /// <summary>
        /// Each delegate mirrors the parameter list of one or more methods below so a method can
        /// hand itself to BeginInvoke; the object-typed parameters let one delegate serve several
        /// setters, with the casts deferred to the UI-thread pass.
        /// </summary>
        private delegate void ControlCallback(Control control);
        private delegate void ControlColorCallback(Control control,
            Color color);
        private delegate void ControlObjectCallback(Control control,
            object property);
        /// <summary>
        /// Typed to PropertyGrid rather than Control because SelectObject must reach the grid's
        /// SelectedObject property.
        /// </summary>
        private delegate void ControlSelectedObjectCallback(PropertyGrid control,
            object selectedObject);
        private delegate void FormCallback(Form form);
        /// <summary>
        /// Getter delegates return a value so that EndInvoke can hand it back to the waiting
        /// caller, which then casts it.
        /// </summary>
        private delegate object GetObjectControlCallback(Control control);
        private delegate Point GetPointControlCallback(Control control);
        private delegate void SetPropertyCallback(object o, string property, object val);
        private delegate object GetPropertyCallback(object o, string property);
        /// <summary>
        /// Matches the array overload of SetPropertyFromResKey exactly; the single-key overload
        /// needs no delegate because it only forwards to that overload.
        /// </summary>
        private delegate void SetPropertyFromResKeyDelegate(Control control,
        Type strings, string[] keys, string[] separators, string property, object index);
        private delegate void ToolTipControlTextCallback(ToolTip toolTip,
            Control control, string text);


        /// <summary>
        /// Holds no state; all work is done through the static methods.
        /// </summary>
        public LVThreadSafe()
        {
        }

        /// <summary>
        /// Thread-safe assignement of text
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SetText(Control control, object newText)
        {
            // A null control is ignored rather than dereferenced for InvokeRequired.
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    // The order must match ControlObjectCallback, since BeginInvoke binds the
                    // array positionally to the delegate's parameters.
                    object[] args = { control, newText};
                    // Returns at once without waiting; the text is applied later, when the UI
                    // thread runs the queued call.
                    control.BeginInvoke(new ControlObjectCallback(LVThreadSafe.SetText), args);
                }
                else
                {
                    // Runs on the owning thread; a newText that is not a string makes the cast
                    // throw, which the catch absorbs, leaving the text unchanged.
                    control.Text = (string)newText;
                }
            }
            catch (Exception e)
            {

            }

        }

        /// <summary>
        /// Thread-safe call for getting control's text attribute
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public string GetText(Control control)
        {
            // A null control yields an empty string, the same value returned on any failure.
            if (control == null) return "";
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control };
                    // BeginInvoke followed at once by EndInvoke blocks this worker thread until
                    // the UI thread has run GetText, making the read synchronous.
                    IAsyncResult result = control.BeginInvoke(new
                        GetObjectControlCallback(LVThreadSafe.GetText), args);
                    return (string)control.EndInvoke(result);
                }
                else
                {
                    return control.Text;
                }
            }
            catch (Exception e)
            {
                return "";
            }

        }

        /// <summary>
        /// Thread-safe call for getting control's location attribute
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public Point GetLocation(Control control)
        {
            // Point.Empty, the origin (0,0), is the fallback here and in the catch.
            if (control == null) return Point.Empty;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control };
                    IAsyncResult result = control.BeginInvoke(new
                        GetPointControlCallback(LVThreadSafe.GetLocation), args);
                    return (Point)control.EndInvoke(result);
                }
                else
                {
                    return control.Location;
                }
            }
            catch (Exception e)
            {
                return Point.Empty;
            }

        }

        /// <summary>
        /// Thread-safe read of the control's Font, waiting on the UI thread as GetText does; null
        /// for a null control or on any failure.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public Font GetFont(Control control)
        {
            if (control == null) return null;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control };
                    IAsyncResult result = control.BeginInvoke(new
                        GetObjectControlCallback(LVThreadSafe.GetFont), args);
                    return (Font)control.EndInvoke(result);
                }
                else
                {
                    return control.Font;
                }
            }
            catch (Exception e)
            {
                return null;
            }

        }


        /// <summary>
        /// Thread-safe call for setting control's Visible attribute
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SetVisible(Control control, object visible)
        {
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control, visible };
                    control.BeginInvoke(new ControlObjectCallback(
                        LVThreadSafe.SetVisible), args);
                }
                else
                {
                    // visible must be a boxed bool; anything else, including null, makes the
                    // unboxing cast throw and Visible stays as it was.
                    control.Visible = (bool)visible;
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Thread-safe call for setting control's Enabled attribute
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SetEnable(Control control, object enable)
        {
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control, enable };
                    control.BeginInvoke(new ControlObjectCallback(
                        LVThreadSafe.SetEnable), args);
                }
                else
                {
                    // Same boxed-bool rule as SetVisible: a non-bool enable leaves Enabled
                    // unchanged.
                    control.Enabled = (bool)enable;
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Thread-safe call for setting control's ForeColor attribute
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SetForeColor(Control control, Color color)
        {
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control, color };
                    // Color is a struct, so the value is boxed into args now and the queued call
                    // applies that copy.
                    control.BeginInvoke(new ControlColorCallback(
                        LVThreadSafe.SetForeColor), args);
                }
                else
                {
                    control.ForeColor = color;
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Thread-safe call for setting control's BackColor attribute
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SetBackColor(Control control, Color color)
        {
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control, color };
                    control.BeginInvoke(new ControlColorCallback(
                        LVThreadSafe.SetBackColor), args);
                }
                else
                {
                    control.BackColor = color;
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Thread-safe call for setting ToolTip's Text attribute
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SetToolTip(ToolTip toolTip, Control control, string text)
        {
            // Both the tooltip and the control are required; InvokeRequired is checked on the
            // control, since the ToolTip is not itself a Control.
            if (control == null || toolTip == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    // The order toolTip, control, text matches ToolTipControlTextCallback and this
                    // method's own parameters.
                    object[] args = { toolTip, control, text };
                    control.BeginInvoke(new ToolTipControlTextCallback(
                        LVThreadSafe.SetToolTip), args);
                }
                else
                {
                    toolTip.SetToolTip(control, text);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Thread-safe call for control's Refresh method
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void Refresh(Control control)
        {
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control };
                    control.BeginInvoke(new ControlCallback(
                        LVThreadSafe.Refresh), args);
                }
                else
                {
                    // Refresh invalidates the control and forces an immediate repaint, which is
                    // why it must run on the owning thread.
                    control.Refresh();
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Thread-safe call for Show control's Show method
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void Show(Control control)
        {
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control };
                    control.BeginInvoke(new ControlCallback(
                        LVThreadSafe.Show), args);
                }
                else
                {
                    control.Show();
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Thread-safe call for Hide control's Hide method
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void Hide(Control control)
        {
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control };
                    control.BeginInvoke(new ControlCallback(
                        LVThreadSafe.Hide), args);
                }
                else
                {
                    control.Hide();
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
		/// Thread-safe call for Form's Close method
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(true)]
		static public void Close(Form form)
		{
			// Forms get their own FormCallback because Close is declared on Form, not on Control.
			if (form == null) return;
			try
			{
				if (form.InvokeRequired)
				{
					object[] args = {form};
					form.BeginInvoke(new FormCallback(
						LVThreadSafe.Close), args);
				}
				else
				{
					form.Close();
				}
			}
			catch (Exception e)
			{
			}
		}

        /// <summary>
        /// Thread-safe assignment of a PropertyGrid's SelectedObject; a null selectedObject is
        /// passed through unchanged.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SelectObject(PropertyGrid control, object selectedObject)
        {
            if (control == null)
                return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control, selectedObject };
                    control.BeginInvoke(new ControlSelectedObjectCallback(
                        LVThreadSafe.SelectObject), args);
                }
                else
                {
                    control.SelectedObject = selectedObject;
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Thread-safe resize that takes the size boxed as object, so it can share
        /// ControlObjectCallback with the other object-valued setters.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void Size(Control control, object size)
        {
            // Only a boxed Size passes this check; a null size or any other type returns before
            // the control is touched.
            if (!(size is Size))
                return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control, size };
                    control.BeginInvoke(new ControlObjectCallback(
                        LVThreadSafe.Size), args);
                }
                else
                {
                    control.Size = (Size)size;
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Thread-safe setter for properties : Allows for setting any property with value
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SetProperty(object o, string property, object val)
        {
            // b holds what the object's InvokeRequired reported.
            bool b = false;
            if (o == null) return;
            System.Type x = o.GetType();

            try
            {
                // InvokeRequired is found by reflection so any object exposing it can be handled;
                // an object without it throws here and the call does nothing.
                System.Reflection.PropertyInfo r
                     = x.GetProperty("InvokeRequired");
                if (r == null)
                    throw (new Exception("Invalid property."));
                b = (bool)r.GetValue(o, null);
                if (b)
                {
                    // The (Delegate, object[]) overload is requested explicitly because Control
                    // also declares a single-argument BeginInvoke, and a lookup by name alone
                    // would be ambiguous.
                    System.Reflection.MethodInfo bgnInvk
                        = x.GetMethod("BeginInvoke", new Type[] { typeof(
                            System.Delegate), typeof(object[]) });
                    if (bgnInvk == null)
                        throw (new Exception("Invalid method."));

                    // The inner array is the delegate's own argument list o, property, val; the
                    // outer array is the argument list passed to BeginInvoke.
                    bgnInvk.Invoke(o, new object[]{new SetPropertyCallback(
                        LVThreadSafe.SetProperty),new object[]{o,property,val}});
                }
                else
                {
                    // Looks up a public property by exact, case-sensitive name on the runtime
                    // type; a missing name throws and nothing is set.
                    r = x.GetProperty(property);
                    if (r == null)
                        throw (new Exception("Invalid property."));
                    // The value must be null or an instance of the property type: a widening
                    // conversion, such as an int for a long property, is refused.
                    if (val != null && !r.PropertyType.IsInstanceOfType(val))
                        throw (new Exception("Invalid property type."));
                    // A read-only property makes SetValue throw, which is absorbed like the other
                    // failures.
                    r.SetValue(o, val, null);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Thread-safe setter for properties : Allows for setting a control's (text)
        /// property value, by retreiving strings from resources.
        /// Reserved for Strings that cannot be placed into 1 resource key.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SetPropertyFromResKey(Control control, Type strings, string key,
            string property, object index)
        {
            // Wraps the single key in one-element arrays with an empty separator, so the result is
            // exactly that one resource string.
            string[] keys = { key };
            string[] separators = { "" };
            SetPropertyFromResKey(control, strings, keys, separators, property, index);
        }

        /// <summary>
        /// Thread-safe setter for properties : Allows for setting a control's (text)
        /// property value, by retreiving strings and bundling them, from resources.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public void SetPropertyFromResKey(Control control,
            Type strings, string[] keys, string[] separators, string property, object index)
        {
            int i;
            // One slot per key, filled in key order.
            object[] resValues = new object[keys.Length];
            string finalString = "";
            if (control == null) return;
            try
            {
                if (control.InvokeRequired)
                {
                    object[] args = { control, strings, keys, 
                                        separators, property, index};
                    // The arrays are passed by reference to the UI-thread pass, so the caller
                    // should not alter keys or separators before that queued call has run.
                    control.BeginInvoke(new SetPropertyFromResKeyDelegate(
                        LVThreadSafe.SetPropertyFromResKey), args);
                }
                else
                {
                    System.Type x = control.GetType();
                    for (i = 0; i < keys.Length; i++)
                    {
                        System.Reflection.PropertyInfo y;
                        // Each key names a static or instance property, public or not, on the
                        // strings type, read with a null target; a missing key leaves y null,
                        // GetValue throws, and the whole update is abandoned.
                        y = strings.GetProperty(keys[i],
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic |
                            System.Reflection.BindingFlags.Static |
                            System.Reflection.BindingFlags.Instance);
                        resValues[i] = y.GetValue(null, null);
                    }
                    // Separators drive the assembly: each separator is followed by the value at
                    // the same position, and separators past the last key are appended alone. For
                    // keys {A,B} and separators {"", ": ", "."} the result is A + ": " + B + ".",
                    // and keys beyond the separator count are not used.
                    for (i = 0; i < separators.Length; i++)
                    {
                        if (i < keys.Length)
                            finalString += separators[i] + resValues[i];
                        else finalString += separators[i];
                    }
                    // The target property is looked up by name on the control's runtime type.
                    System.Reflection.PropertyInfo prop = x.GetProperty(property);
                    // With an index, the property's value is treated as an indexed collection, and
                    // finalString is written through its default indexer at that index; e.g.
                    // property Items with index 2 sets Items[2].
                    if (index != null)
                    {
                        object propvalue = prop.GetValue(control, null);
                        System.Reflection.PropertyInfo iprop = null;
                        // GetDefaultMembers returns the members named by DefaultMemberAttribute;
                        // the last property among them is kept, and if there is none iprop stays
                        // null and the assignment throws.
                        foreach (System.Reflection.MemberInfo mi in propvalue.GetType().GetDefaultMembers())
                        {
                            if (mi.MemberType == System.Reflection.MemberTypes.Property)
                                iprop = (System.Reflection.PropertyInfo)mi;
                        }
                        iprop.SetValue(propvalue, finalString, new object[]{
                            index });
                    }
                    else prop.SetValue(control, finalString, null);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Thread-safe getter for properties : Allows for getting any property 's value
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        static public object GetProperty(object o, string property)
        {
            // b holds what the object's InvokeRequired reported.
            bool b = false;
            if (o == null) return null;
            System.Type x = o.GetType();
            try
            {
                System.Reflection.PropertyInfo r
                     = x.GetProperty("InvokeRequired");
                if (r == null)
                    throw (new Exception("Invalid property."));
                b = (bool)r.GetValue(o, null);
                if (b)
                {
                    System.Reflection.MethodInfo bgnInvk
                        = x.GetMethod("BeginInvoke", new Type[] { typeof(
                            System.Delegate), typeof(object[]) });
                    if (bgnInvk == null)
                        throw (new Exception("Invalid method."));
                    // A lookup by name alone is enough here because Control declares a single
                    // EndInvoke.
                    System.Reflection.MethodInfo endInvk
                        = x.GetMethod("EndInvoke");
                    if (endInvk == null)
                        throw (new Exception("Invalid method."));
                    // Blocks until the UI thread has run the queued GetProperty; EndInvoke then
                    // yields that pass's return value, which may itself be the empty-string
                    // fallback.
                    IAsyncResult result = (IAsyncResult)bgnInvk.Invoke(o,
                        new object[] { new GetPropertyCallback(
                            LVThreadSafe.GetProperty), 
                            new object[]{o,property}});
                    return endInvk.Invoke(o, new object[] { result });
                }
                else
                {
                    r = x.GetProperty(property);
                    if (r == null)
                        throw (new Exception("Invalid property."));
                    // Value types come back boxed; the caller casts them.
                    return r.GetValue(o, null);
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing InvokeRequired, BeginInvoke or named property,
                // returns an empty string rather than null.
                return "";
            }
        }
    }
}
