/*
 * Lets a property inspector edit settings objects. Setting reflects over its own properties when
 * constructed, wraps each one in a SettingModifier kept in settingTable, and hands those modifiers
 * out through ICustomTypeDescriptor, so the inspector edits them as property descriptors. Nested
 * Setting and SettingCollection values are linked to their owner, and their refresh events are
 * passed upward through the owner's own events. Translate fills in display names, categories and
 * descriptions from resource sets, which are cached per assembly, resource name and UI culture.
 * Values can be saved as integer-keyed snapshots and pasted back, and whole objects round-trip
 * through XmlSerializer; the double and long converters clean typed text, clamp and format it, and
 * step values on the mouse wheel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;



namespace RaltaLia.Settings
{
    #region couche equipement

    #region convertisseur de types
    /// <summary>
    /// Converts double settings between text and value. Parsed text is clamped to the property's
    /// ValidationAttribute bounds, and display text uses the attribute's Format. The IStepConverter
    /// and IValidator members support mouse wheel editing.
    /// </summary>
    internal class DoubleTypeConverter : DoubleConverter, IStepConverter, IValidator
    {


        #region IStepConverter Members



        public void MouseWheel(int delta, int x, int y, bool ctrl, SettingModifier  modifier)
        {
            // Besides Step, this passes Validate to StepHelper. The long converter's call passes
            // no validator.
            StepHelper.MouseWheel(delta, ctrl, modifier, Step, Validate);

        }

        #endregion

        #region IStepConverter Members
        /// <summary>
        /// Moves val by nbSteps increments of step. For example, val 1.5, step 0.1 and nbSteps -3
        /// give about 1.2. Both arguments must be boxed doubles, otherwise the method throws.
        /// </summary>
        public object Step(object val, object step, int nbSteps)
        {
            if (val is double && step is double)
                return (double)val + (double)step * nbSteps;

            throw new Exception("Mauvais Type");
        }
        #endregion

        #region IValidator Members
        public object Validate(object obj, SettingModifier modifier)
        {
            // The value is rounded only when the modifier reports that its format affects the
            // stored value. Otherwise obj comes back unchanged.
            if (modifier.FormatAffectInternal)
            {

                double val = (double)obj;
                if (obj is double)
                    try
                    {
                        // With Format "0.00", 1.2345 is formatted to "1.23" and parsed back, so
                        // the stored value keeps only the shown precision. A null or empty format
                        // leaves the value alone. A parse failure is swallowed by the empty catch,
                        // and obj is returned.
                        if (modifier.Format != null && modifier.Format != "")
                        {
                            string txt = ((double)obj).ToString(modifier.Format);
                            val = float.Parse(txt);
                            return val;
                        }

                    }
                    catch { }

            }

            return obj;
        }
        #endregion

        #region TypeConverter Members

        /// <summary>
        /// Typed text is reduced to a parsable number that uses the current culture's separator,
        /// then clamped. With Bottom 0 and Up 10, typing "12,5" gives 12.5 and then 10. The clamped
        /// text, not the typed text, goes to the base converter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {


            if (value is string)
            {
                string str = StringAjusteToFloat((string)value);

                try
                {
                    double val = double.Parse(str);
                    // This path needs a context with a PropertyDescriptor. If reading it throws,
                    // the catch below gives the original text to the base converter.
                    ValidationAttribute validateAttr = (ValidationAttribute)context.PropertyDescriptor.Attributes[typeof(ValidationAttribute)];



                    if (validateAttr != null)
                    {
                        // Bottom and Up are unboxed as double, so the attribute must hold doubles
                        // for this property; any other boxed type ends in the catch.
                        if (val < (double)validateAttr.Bottom)
                            val = (double)validateAttr.Bottom;

                        if (val > (double)validateAttr.Up)
                            val = (double)validateAttr.Up;

                        str = val.ToString();


                    }



                }
                catch
                {
                    // Any failure while parsing or clamping leaves the decision to the base
                    // DoubleConverter, which receives the original, uncleaned text.
                    return base.ConvertFrom(context, culture, value);
                }
                return base.ConvertFrom(context, culture, str);





            }






            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Cleans the text with ValidateString and turns an empty result into "0". Either separator
        /// is then rewritten to the current culture's one, so "3.5" becomes "3,5" under a comma
        /// culture. If the culture uses some other separator, the text is left as it is.
        /// </summary>
        private string StringAjusteToFloat(string s)
        {
            string res = ValidateString(s);
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (res == "")
                res = "0";

            if (separator == ".")
            {
                res = res.Replace(",", ".");
            }
            else if (separator == ",")
            {
                res = res.Replace(".", ",");
            }


            return res;
        }

        /// <summary>
        /// Filters text one character at a time. A leading minus, exponent markers with the sign
        /// right after them, the first '.' or ',' and digits are kept; everything else is dropped.
        /// Traced: "1 2.3.4e-5x" gives "12.34e-5", because the space, the second point and the 'x'
        /// are removed.
        /// </summary>
        private string ValidateString(string s)
        {
            bool firstChart = true;
            bool exposantValide = true;
            bool canHaveExposant = true;
            string res = "";
            bool hasPoint = false;

            char[] chars = s.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                // firstChart stays true throughout, so only the i == 0 test limits the minus sign
                // to the first position. A minus sign anywhere else is dropped, unless it comes
                // right after an exponent marker.
                if (firstChart && chars[i] == '-' && i == 0)
                {
                    res += chars[i];
                    continue;

                }

                // exposantValide and canHaveExposant keep their initial true value, so every 'e'
                // or 'E' is copied. A '+' or '-' directly after it is copied too, and the loop
                // index skips past it.
                if ((canHaveExposant && exposantValide && (chars[i] == 'E' || chars[i] == 'e')))
                {
                    res += chars[i];
                    if (chars.Length > i + 1)
                    {
                        if (chars[i + 1] == '-' || chars[i + 1] == '+')
                        {
                            i++;
                            res += chars[i];
                        }

                    }
                    continue;


                }


                // Only the first point or comma is kept, so "1,2.3" becomes "1,23" before the
                // separator rewrite.
                if (!hasPoint && exposantValide && (chars[i] == '.' || chars[i] == ','))
                {
                    res += chars[i];
                    hasPoint = true;
                    continue;
                }

                if (chars[i] == '0' || chars[i] == '1' || chars[i] == '2' || chars[i] == '3' || chars[i] == '4' || chars[i] == '5' || chars[i] == '6' || chars[i] == '7' || chars[i] == '8' || chars[i] == '9')
                {
                    res += chars[i];
                }

            }
            return res;
        }

        /// <summary>
        /// When the property carries a ValidationAttribute with a non-empty Format, the double is
        /// formatted with it and leading spaces are trimmed; with "0.00", 3.14159 shows as "3.14".
        /// The formatting uses the current culture, not the culture argument. Without such a
        /// format, the base converter decides.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            ValidationAttribute validateAttr = (context != null && context.PropertyDescriptor != null) ? (ValidationAttribute)context.PropertyDescriptor.Attributes[typeof(ValidationAttribute)] : null;

            if (value is double && validateAttr != null && validateAttr.Format != null && validateAttr.Format != "")
            {
                string txt = ((double)value).ToString(validateAttr.Format);
                return txt.TrimStart(new char[] { ' ' });
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
    }
    #endregion

    #region Setting
    /// <summary>
    /// Base class for settings objects. A derived class declares properties, and this constructor
    /// builds one SettingModifier per property. The inspector sees those modifiers instead of the
    /// raw reflected properties.
    /// </summary>
    public class Setting : ICustomTypeDescriptor, ISetting
    {


        /// <summary>
        /// Resource set cache shared by every Setting instance. It is keyed by assembly full name,
        /// then by resource base name, then by UI culture name. A null result is cached too.
        /// </summary>
        public static Dictionary<string, Dictionary<string, Dictionary<string, System.Resources.ResourceSet>>> resDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, System.Resources.ResourceSet>>>();
        /// <summary>
        /// Holds one modifier per reflected property name of the runtime type. It is filled in the
        /// constructor and emptied by Dispose.
        /// </summary>
        protected Dictionary<string, SettingModifier> settingTable = new Dictionary<string, SettingModifier>();
        /// <summary>
        /// Snapshots made by SaveSettings, keyed by a caller-chosen id. Each snapshot maps a
        /// property name to a copied value.
        /// </summary>
        protected Dictionary<int, Dictionary<string, SettingCopy>> savedSettings = new Dictionary<int, Dictionary<string, SettingCopy>>();
        /// <summary>
        /// The owning Setting or collection when this object is nested. It is set by the owner's
        /// constructor or by PropagateSettingParent.
        /// </summary>
        private ISetting mySettingParent = null;

        #region constructeur
        public Setting()
        {

            // Includes public and non-public, instance and static properties of the runtime type,
            // so properties declared in derived classes are covered. Derived field initializers
            // have already run when this base constructor executes, but derived constructor bodies
            // have not. Only nested objects created by initializers, or returned by getters, are
            // seen here.
            PropertyInfo[] infos = GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < infos.Length; i++)
            {
                settingTable.Add(infos[i].Name, new SettingModifier(this, infos[i].Name));

                object value = null;

                // A non-null nested Setting gets this object as parent, and its refresh events are
                // passed on through this object's events. A null value is skipped here.
                if (typeof(Setting).IsAssignableFrom(infos[i].PropertyType) || infos[i].PropertyType == typeof(Setting))
                {


                    value = infos[i].GetValue(this, null);


                    if (value != null)
                    {
                        ((Setting)value).RefreshNotification += new System.EventHandler(SubSetting_RefreshNotification);
                        ((Setting)value).DeepRefreshNotification += new System.EventHandler(SubSetting_DeepRefreshNotification);

                        ((ISetting)value).SetMySettingParent(this);
                    }



                }
                else if (infos[i].PropertyType.IsGenericType)
                {
                    // Properties whose generic definition is SettingCollection are hooked the same
                    // way as nested settings. Other generic property types only get their
                    // modifier.
                    if (typeof(SettingCollection<>).IsAssignableFrom(infos[i].PropertyType) || infos[i].PropertyType.GetGenericTypeDefinition() == typeof(SettingCollection<>))
                    {
                        value = infos[i].GetValue(this, null);


                        if (value != null)
                        {
                            ((ISetting)value).RefreshNotification += new System.EventHandler(SubSetting_RefreshNotification);
                            ((ISetting)value).DeepRefreshNotification += new System.EventHandler(SubSetting_DeepRefreshNotification);

                            ((ISetting)value).SetMySettingParent(this);
                        }
                    }

                }







            }
        }



        #endregion
        #region ISetting Members

        /// <summary>
        /// Retourne le parent de supersetting si il y en a un
        /// </summary>
        /// <returns>parent</returns>
        public ISetting GetMySettingParent()
        {
            return mySettingParent;
        }

        /// <summary>
        /// Spécifier un parent
        /// </summary>
        /// <param name="parent">parent</param>
        public void SetMySettingParent(ISetting parent)
        {
            mySettingParent = parent;
        }

        /// <summary>
        /// Raises a child's refresh on this object's event and keeps the child as sender. A
        /// listener on the root can therefore tell which nested object asked for the refresh.
        /// </summary>
        private void SubSetting_RefreshNotification(object sender, EventArgs e)
        {
            if (mrefreshNotification != null)
            {
                mrefreshNotification(sender, e);
            }
        }

        /// <summary>
        /// Passes a child's deep refresh upward in the same way, with the original sender.
        /// </summary>
        private void SubSetting_DeepRefreshNotification(object sender, EventArgs e)
        {
            if (mdeeprefreshNotification != null)
            {

                mdeeprefreshNotification(sender, e);
            }
        }
        #endregion



        #region INDEXER
        /// <summary>
        /// permet d'accéder aux propriété d'un pointeur
        /// </summary>
        /// <param name="name">Nom de la propriété</param>
        /// <returns>Le pointeur sur la propriété</returns>
        [Browsable(false)]
        public SettingModifier this[string name]
        {
            get
            {
                // An unknown name gives null instead of throwing, and GetModifier passes that null
                // on.
                if (settingTable.ContainsKey(name))
                {
                    return settingTable[name];
                }

                return null;

            }


        }
        #endregion

        /// <summary>
        /// Retourne l'objet décrivant les propriétés d'une propriété
        /// </summary>
        /// <param name="id">Nom de la propriété</param>
        /// <returns>L'objet décrivant les propriétés d'une propriété</returns>
        public System.ComponentModel.PropertyDescriptor GetModifier(string id)
        {
            return this[id];
        }



        /// <summary>
        /// retourne le pointeur sur la proprité d'un objet setting à partir d'une propriété donnée
        /// </summary>
        /// <param name="setting">object setting</param>
        /// <param name="property">propriété</param>
        /// <returns>pointeur</returns>
        public static SettingModifier Modify(Setting setting, object property)
        {
            // The lookup key is the runtime type name of the object passed, not a property name.
            // Passing a string looks up "String", so a modifier is found only when a property
            // carries that type's name.
            string name = property.GetType().Name;
            if (setting.settingTable.ContainsKey(name))
                return setting.settingTable[name];

            return null;


        }





        #region refresh

        /// <summary>
        /// Cet événement est déclenché à chaque fois que l'objet est envoyé à l'afficheur de propriétés (inspecteur d'objets) afin d'informer le contrôle que l'objet peut être rechargé.
        /// </summary>
        EventHandler mrefreshNotification;

        /// <summary>
        /// Handlers are added and removed with a compare-exchange loop. Each pass builds the new
        /// delegate from a snapshot of the field. It retries until no other thread has changed the
        /// field in between, so concurrent subscriptions are not lost.
        /// </summary>
        public event EventHandler RefreshNotification
        {
            add
            {

                EventHandler localEvent;
                EventHandler compare = mrefreshNotification;


                do
                {
                    localEvent = compare;
                    EventHandler temp = (EventHandler)System.Delegate.Combine(localEvent, value);
                    // CompareExchange returns the value it found in the field. If that differs
                    // from the snapshot, another thread wrote first, and the loop retries from the
                    // newer value.
                    compare = System.Threading.Interlocked.CompareExchange(ref mrefreshNotification, temp, localEvent);
                }
                while (compare != localEvent);
            }
            remove
            {

                EventHandler localEvent;
                EventHandler compare = mrefreshNotification;


                do
                {
                    localEvent = compare;
                    EventHandler temp = (EventHandler)System.Delegate.Remove(localEvent, value);
                    compare = System.Threading.Interlocked.CompareExchange(ref mrefreshNotification, temp, localEvent);
                }
                while (compare != localEvent);
            }
        }


        /// <summary>
        /// Backing delegate for DeepRefreshNotification, updated with the same lock-free loop.
        /// </summary>
        EventHandler mdeeprefreshNotification;

        /// <summary>
        /// Cet événement est déclenché à chaque fois que l'objet est envoyé à l'afficheur de propriétés (inspecteur d'objets) afin d'informer le contrôle que l'objet peut être rechargé.
        /// </summary>
        public event EventHandler DeepRefreshNotification
        {
            add
            {

                EventHandler localEvent;
                EventHandler compare = mdeeprefreshNotification;


                do
                {
                    localEvent = compare;
                    EventHandler temp = (EventHandler)System.Delegate.Combine(localEvent, value);
                    compare = System.Threading.Interlocked.CompareExchange(ref mdeeprefreshNotification, temp, localEvent);
                }
                while (compare != localEvent);
            }
            remove
            {

                EventHandler localEvent;
                EventHandler compare = mdeeprefreshNotification;


                do
                {
                    localEvent = compare;
                    EventHandler temp = (EventHandler)System.Delegate.Remove(localEvent, value);
                    compare = System.Threading.Interlocked.CompareExchange(ref mdeeprefreshNotification, temp, localEvent);
                }
                while (compare != localEvent);
            }
        }



        /// <summary>
        /// Raises RefreshNotification with this object as sender. A parent that hooked this object
        /// in its constructor passes the event further up.
        /// </summary>
        public void SendRefreshNotification()
        {
            if (mrefreshNotification != null)
            {
                mrefreshNotification(this, new EventArgs());
            }
        }

        /// <summary>
        /// Deep variant of the refresh event, passed upward in the same way through the parent's
        /// DeepRefreshNotification.
        /// </summary>
        public void SendDeepRefreshNotification()
        {
            if (mdeeprefreshNotification != null)
            {
                mdeeprefreshNotification(this, new EventArgs());
            }

        }


        #endregion
        #region dispose

        /// <summary>
        /// Set by the first Dispose, so a second call does nothing.
        /// </summary>
        protected bool disposed;

        /// <summary>
        /// Disposes every modifier, then clears the modifier table and the snapshots. After that,
        /// the indexer returns null for every name, and GenerateValueChangedEvent throws.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    foreach (SettingModifier modifier in settingTable.Values)
                        modifier.Dispose();
                    settingTable.Clear();
                    savedSettings.Clear();
                }
                this.disposed = true;
            }
        }
        public void Dispose()
        {

            Dispose(true);
            GC.SuppressFinalize(this);
        }


        #endregion




        /// <summary>
        /// The name must be a key of settingTable. An unknown name throws KeyNotFoundException
        /// before any event is raised.
        /// </summary>
        protected void GenerateValueChangedEvent(string settingName)
        {
            object obj = settingTable[settingName];
            ((SettingModifier)obj).GenerateValueChangedEvent();


        }

        /// <summary>
        /// Empty virtual hooks that derived classes can use to persist values. ShouldWriteSetting
        /// sends single-setting writes to WriteSetting.
        /// </summary>
        public virtual void WriteAllSettings()
        {
        }

        public virtual void WriteSetting(string name)
        {

        }

        /// <summary>
        /// Calls ResetValue on each modifier, with this object as the component, which is the usual
        /// PropertyDescriptor reset path.
        /// </summary>
        public void ResetAllSettings()
        {
            foreach (SettingModifier modifier in settingTable.Values)
                modifier.ResetValue(this);

        }

        /// <summary>
        /// Gives types in this assembly a way to call the virtual WriteSetting for one property.
        /// </summary>
        internal void ShouldWriteSetting(string name)
        {

            WriteSetting(name);

        }

        /// <summary>
        /// Translates nested settings and setting collections first. It then fills each modifier's
        /// category, display name and description from the resources named by its StringsClass. The
        /// txts list collects the names used so far, so that duplicate display names within this
        /// object can be told apart.
        /// </summary>
        public void Translate()
        {

            List<String> txts = new List<string>();
            string s = "";

            foreach (SettingModifier property in settingTable.Values)
            {
                // Only non-null values are translated recursively. A nested object assigned after
                // this call keeps its old texts until it is translated itself.
                if (property.Value != null)
                {

                    Type type = property.Value.GetType();

                    if (typeof(Setting).IsAssignableFrom(type) || property.Value is Setting)
                    {
                        ((Setting)property.Value).Translate();
                    }
                    else if (property.PropertyType.IsGenericType)
                    {
                        if (typeof(SettingCollection<>).IsAssignableFrom(property.PropertyType) || property.PropertyType.GetGenericTypeDefinition() == typeof(SettingCollection<>))
                        {
                            ((ISetting)property.Value).Translate();


                        }
                    }
                }

                // A modifier with an empty StringsClass keeps all its texts as they are.
                if (property.StringsClass != "")
                {


                    if (property.CategoryKey != "")
                    {

                        string space = "";

                        // The category gets one carriage return per Order step; Order 2 puts
                        // "\r\r" before the translated text. Categories with the same visible text
                        // but different Order therefore have different strings and sort keys.
                        for (int i = 0; i < property.Order; i++)
                            space += "\r";

                        property.SetCategory(space + GetText(property.StringsClass, property.CategoryKey));

                    }




                    if (property.NameKey != "")
                    {
                        s = GetText(property.StringsClass, property.NameKey);
                        // A name already used by an earlier modifier of this object gets trailing
                        // spaces, so a second "Speed" becomes "Speed ".
                        s = GetUniqueString(txts, s);
                        txts.Add(s);
                        property.SetDisplayName(s);
                    }
                    if (property.DescriptionKey != "")
                    {
                        property.SetDescription(GetText(property.StringsClass, property.DescriptionKey));
                    }


                }








            }
        }

        /// <summary>
        /// Appends a space for every list entry equal to txt, then scans the list again, for at
        /// most 25 passes. Traced with list ["A", "A "] and txt "A": the first pass gives "A " and
        /// then "A  ", and the second pass finds no match, so "A  " is returned. After 25 passes,
        /// the current text is returned even if it still matches an entry.
        /// </summary>
        protected string GetUniqueString(List<string> list, string txt)
        {
            bool finished = false;
            int max = 25;

            for (int i = 0; !finished && i < max; i++)
            {
                finished = true;
                foreach (string stre in list)
                {
                    if (stre == txt)
                    {
                        txt += " ";
                        finished = false;
                    }



                }
            }
            return txt;

        }

        #region flash settings
        /// <summary>
        /// Copies only the modifiers marked Reloadable, each through Copy. Saving again under an
        /// existing id replaces the earlier snapshot.
        /// </summary>
        public void SaveSettings(int id)
        {




            Dictionary<string, SettingCopy> savedConfig = new Dictionary<string, SettingCopy>();

            foreach (SettingModifier modifier in settingTable.Values)
            {


                if (modifier.Reloadable == true)
                {
                    savedConfig.Add(modifier.Name, modifier.Copy());
                }

            }




            if (savedSettings.ContainsKey(id))
                savedSettings.Remove(id);

            savedSettings.Add(id, savedConfig);



        }

        /// <summary>
        /// An unknown id does nothing. Otherwise, each current property found in the snapshot gets
        /// its copy pasted back, and properties missing from the snapshot keep their values.
        /// </summary>
        public void LoadSettings(int id)
        {
            if (!savedSettings.ContainsKey(id))
                return;


            // Iterates over a copied key array, so the loop does not enumerate settingTable itself
            // while Paste runs.
            string[] names = settingTable.Keys.ToArray();

            foreach (string name in names)
                if (savedSettings[id].ContainsKey(name)) settingTable[name].Paste(savedSettings[id][name]);




        }


        #region serialisation-deserialisation
        /// <summary>
        /// Deserializes an object of the given type, which must derive from Setting, then
        /// translates it and links nested objects to their parents. Any exception, such as a
        /// missing file, malformed XML or a type that is not a Setting, makes the method return
        /// null.
        /// </summary>
        public static Setting LoadXml(string path, Type type)
        {

            try
            {
                TextReader textReader = new StreamReader(path);
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // With DTD processing prohibited and no resolver set, the reader rejects a DTD and
                // does not fetch external references.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                XmlReader xmlReader = XmlReader.Create(textReader, readerSettings);
                XmlSerializer serializer = new XmlSerializer(type);
                Setting config = (Setting)serializer.Deserialize(xmlReader);

                // Translation and parent linking come after deserialization. XmlSerializer sets
                // properties after the constructor has run, and may replace the nested objects
                // that the constructor linked.
                config.Translate();
                config.PropagateSettingParent();
                textReader.Close();
                return config;

            }
            catch (Exception)
            {
                return null;
            }




        }


        /// <summary>
        /// Specifier a chaque sous setting son parent
        /// </summary>
        public void PropagateSettingParent()
        {
            // Links nested objects to their parent again. Collections propagate inside themselves,
            // and direct nested settings get this object as parent. Unlike the constructor, it
            // does not hook refresh events. Every matching property must hold a value, because the
            // value is used directly.
            PropertyInfo[] infos = GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public | BindingFlags.Instance);

            for (int i = 0; i < infos.Length; i++)
            {
                object value = null;
                if (infos[i].PropertyType.IsGenericType)
                {
                    if (typeof(SettingCollection<>).IsAssignableFrom(infos[i].PropertyType) || infos[i].PropertyType.GetGenericTypeDefinition() == typeof(SettingCollection<>))
                    {
                        value = infos[i].GetValue(this, null);

                        ((ISettingCollection)value).PropagateSettingParent();


                    }
                }
                else if (typeof(Setting).IsAssignableFrom(infos[i].PropertyType) || infos[i].PropertyType == typeof(Setting))
                {
                    value = infos[i].GetValue(this, null);

                    ((ISetting)value).SetMySettingParent(this);


                }


            }
        }

        /// <summary>
        /// Serializes the object with its runtime type, so derived properties are written. The
        /// empty namespace entry keeps the xsi and xsd declarations off the root element. Any
        /// failure is rethrown as a general exception that wraps the cause.
        /// </summary>
        public static void SaveXml(string path, Setting setting)
        {


            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();


            namespaces.Add("", "");

            try
            {
                TextWriter writer = new StreamWriter(path);
                XmlSerializer serializer = new XmlSerializer(setting.GetType());

                serializer.Serialize(writer, setting, namespaces);
                writer.Close();






            }
            catch (Exception e)
            {
                throw new Exception("File not saved", e);
            }
        }


        #endregion

        #endregion



        #region Traduction

        /// <summary>
        /// Looks in the three-level cache for the current UI culture and creates missing levels on
        /// the way. On a cache miss, it asks a ResourceManager for that culture's set with parent
        /// fallback. If that fails, it asks for the invariant set without fallback, then caches the
        /// result.
        /// </summary>
        private static System.Resources.ResourceSet GetResourceSet(System.Reflection.Assembly a, string resources)
        {
            // The cache key is the UI culture name, such as "fr-FR". Translation follows
            // CurrentUICulture, while the number converters use CurrentCulture.
            string currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            if (!resDictionary.ContainsKey(a.FullName))
            {

                resDictionary.Add(a.FullName, new Dictionary<string, Dictionary<string, System.Resources.ResourceSet>>());

            }
            if (!resDictionary[a.FullName].ContainsKey(resources))
            {

                resDictionary[a.FullName].Add(resources, new Dictionary<string, System.Resources.ResourceSet>());

            }


            if (resDictionary[a.FullName][resources].ContainsKey(currentCulture))
            {

                return resDictionary[a.FullName][resources][currentCulture];

            }


            System.Resources.ResourceManager resManager = null;
            System.Resources.ResourceSet rs = null;

            try
            {



                // GetResourceSet with tryParents true throws MissingManifestResourceException when
                // no set exists up to the neutral resources. The catch turns that into null, and
                // the invariant retry below runs.
                resManager = new System.Resources.ResourceManager(resources, a);

                rs = resManager.GetResourceSet(System.Threading.Thread.CurrentThread.CurrentUICulture, true, true);



            }
            catch
            {
                rs = null;

            }
            if (rs == null)
            {
                // Retries with the invariant culture, named by the empty string, and no parent
                // fallback.
                rs = resManager.GetResourceSet(System.Globalization.CultureInfo.GetCultureInfo(""), true, false);

            }

            // The result is stored even when it is null, so later lookups for this culture return
            // it without asking the ResourceManager again.
            resDictionary[a.FullName][resources][currentCulture] = rs;

            return rs;
        }


        /// <summary>
        /// Returns the text for key from the cached set, and retries the invariant set when the
        /// cached one is null. It returns an empty string when both are missing.
        /// ResourceSet.GetString returns null when the set lacks the key, so null can come back
        /// too.
        /// </summary>
        public static string GetText(System.Reflection.Assembly assembly, string resources, string key)
        {



            string s = "";


            // This manager is only used for the invariant retry below.
            System.Resources.ResourceManager resManager = new System.Resources.ResourceManager(resources, assembly);
            System.Resources.ResourceSet rs = GetResourceSet(assembly, resources);


            if (rs != null)
            {

                s = rs.GetString(key);

            }
            else
            {

                rs = resManager.GetResourceSet(System.Globalization.CultureInfo.GetCultureInfo(""), true, false);

                if (rs != null)
                {

                    s = rs.GetString(key);

                }


            }

            return s;







        }

        /// <summary>
        /// Tries the assembly of the runtime type, then the assemblies of its base types in turn.
        /// It stops at the first result that is not an empty string, or before reaching Object. For
        /// a class derived directly from Setting in another assembly, the class's assembly is tried
        /// first, then Setting's. A null result also ends the loop, because null is not equal to
        /// "".
        /// </summary>
        protected string GetText(string resources, string key)
        {
            Type currentType = this.GetType();
            Assembly assemblyCurrent = null;
            string s = "";



            while (s == "")
            {
                assemblyCurrent = currentType.Assembly;

                s = GetText(assemblyCurrent, resources, key);

                currentType = currentType.BaseType;

                if (currentType == typeof(Object))
                {
                    break;
                }



            }







            return s;



        }

        #endregion
        #region Custom Type Descriptor

        /// <summary>
        /// Retourne une collection d'objet représentant les attributs
        /// </summary>
        /// <returns>Attributs</returns>
        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {

            // The remaining descriptor members defer to TypeDescriptor with noCustomTypeDesc true,
            // which avoids calling back into this implementation.
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// retourne le nom de la classe
        /// </summary>
        /// <returns>Le nom de la classe</returns>
        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// retourne le nom du composant
        /// </summary>
        /// <returns>le nom du composant</returns>
        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// retourne le convertisseur de type
        /// </summary>
        /// <returns>Le convertisseur de type</returns>
        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// Retourne l'évenement par défaut
        /// </summary>
        /// <returns>l'évenement par défaut</returns>
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Retourne la propriété par défaut
        /// </summary>
        /// <returns>la propriété par défaut</returns>
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            // Returns whichever modifier the dictionary enumerates first, or null when the table
            // is empty.
            foreach (SettingModifier property in settingTable.Values)
            { return property; }
            return null;


        }

        /// <summary>
        /// Retourne un editor
        /// </summary>
        /// <param name="editorBaseType">type</param>
        /// <returns>Un editor</returns>
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <summary>
        /// Retourne les évenements
        /// </summary>
        /// <returns>Les évenements</returns>
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Retourne les évenements selon un attribut donné
        /// </summary>
        /// <param name="attributes">Attribut</param>
        /// <returns>Les évenements</returns>
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Retourne les propriétés
        /// </summary>
        /// <returns>Les propriétés</returns>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // Uses the filtered overload with an empty filter.
            return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[] { });


        }

        /// <summary>
        /// Retourne les propriétés selon un attribut donné
        /// </summary>
        /// <param name="attributes">attribut</param>
        /// <returns>Les propriétés</returns>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {

            // The attributes argument is not applied: the collection holds every modifier in
            // settingTable.
            List<SettingModifier> list = new List<SettingModifier>();

            foreach (SettingModifier modifier in settingTable.Values)

                list.Add(modifier);




            return new PropertyDescriptorCollection(list.ToArray());
        }

        /// <summary>
        /// Retourne le propriétaire d'une propriété
        /// </summary>
        /// <param name="pd">la propriété</param>
        /// <returns>le propriétaire</returns>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every modifier belongs to this object, so the inspector passes this as the component
            // when getting and setting values.
            return this;
        }
        #endregion
    }
    #endregion

    #region other


    /// <summary>
    /// Long counterpart of the double converter. It reduces text to an optional leading minus and
    /// digits, clamps it to the ValidationAttribute bounds and formats it for display. Its mouse
    /// wheel stepping has no validation pass.
    /// </summary>
    internal class LongTypeConverter : Int64Converter, IStepConverter
    {

        #region IStepConverter Members

        public void MouseWheel(int delta, int x, int y, bool ctrl, SettingModifier  modifier)
        {
            StepHelper.MouseWheel(delta, ctrl, modifier, Step);
        }

        public object Step(object val, object step, int nbSteps)
        {
            if (val is long && step is long)
                return (long)val + (long)step * nbSteps;

            throw new Exception("Mauvais Type");
        }
        #endregion

        #region TypeConverter Members
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {

                // Spaces are removed, then every character except digits and a leading minus is
                // dropped. "1 2a3" becomes "123", and text with no digits becomes "0".
                string str = ((string)value).Replace(" ", "");
                char[] chars = str.ToCharArray();
                str = "";

                for (int i = 0; i < chars.Length; i++)
                {
                    if (chars[i] == '-' && i == 0)
                        str += chars[i];

                    if (chars[i] == '0' || chars[i] == '1' || chars[i] == '2' || chars[i] == '3' || chars[i] == '4' || chars[i] == '5' || chars[i] == '6' || chars[i] == '7' || chars[i] == '8' || chars[i] == '9')
                    {
                        str += chars[i];
                    }


                }

                if (str == "") str = "0";

                try
                {
                    // long.Parse throws OverflowException for values outside the long range, and
                    // the catch then gives the original text to the base converter. Bottom and Up
                    // must be boxed longs.
                    long val = long.Parse(str);
                    ValidationAttribute validateAttr = (ValidationAttribute)context.PropertyDescriptor.Attributes[typeof(ValidationAttribute)];


                    if (validateAttr != null)
                    {
                        if (val < (long)validateAttr.Bottom)
                            val = (long)validateAttr.Bottom;

                        if (val > (long)validateAttr.Up)
                            val = (long)validateAttr.Up;

                        str = val.ToString();

                        // Only with a ValidationAttribute is the cleaned and clamped text
                        // converted here. Without one, control reaches the final return, which
                        // converts the original text.
                        return base.ConvertFrom(context, culture, str);
                    }

                }
                catch
                {
                    return base.ConvertFrom(context, culture, value);
                }




            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Uses the same display rule as the double converter: a non-empty Format is applied and
        /// leading spaces are trimmed, so "N0" shows 1234567 as "1,234,567" under an English
        /// culture.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {

            ValidationAttribute validateAttr = (context != null && context.PropertyDescriptor != null) ? (ValidationAttribute)context.PropertyDescriptor.Attributes[typeof(ValidationAttribute)] : null;

            if (value is long && validateAttr != null && validateAttr.Format != null && validateAttr.Format != "")
            {
                string txt = ((long)value).ToString(validateAttr.Format);
                return txt.TrimStart(new char[] { ' ' });
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
    }


    #endregion

    #region expandable setting

    /// <summary>
    /// A Setting with a GUID-based id per instance, overridable summary texts that are empty by
    /// default, and a destroy event raised just before disposal.
    /// </summary>
    public class ExpandableSetting : Setting
    {
        protected string id = "";
        public ExpandableSetting()
        {
            // Each instance gets a new GUID string. Id is XmlIgnore, so a deserialized object
            // keeps its new id rather than a saved one.
            id = System.Guid.NewGuid().ToString();
        }


        /// <summary>
        /// The four summary texts are marked Browsable(false) and return an empty string unless a
        /// subclass overrides them.
        /// </summary>
        [Browsable(false)]
        public virtual string GeneralDisplayName
        {
            get
            {
                return "";
            }
        }

        [Browsable(false)]
        public virtual string GeneralDisplayValue
        {
            get
            {
                return "";
            } 
        }

        [Browsable(false)]
        public virtual string GeneralCategory
        {
            get
            {
                return "";
            }  
        }

        [Browsable(false)]
        public virtual string GeneralDescription
        {
            get
            {
                return "";
            }  
        }
        /// <summary>
        /// Backing delegate for DestroyNotification, updated with the same compare-exchange loop as
        /// the refresh events.
        /// </summary>
        EventHandler mdestroyNotification;
        [Browsable(false), XmlIgnore]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public event EventHandler DestroyNotification
        {
            add
            {

                EventHandler localEvent;
                EventHandler compare = mdestroyNotification;


                do
                {
                    localEvent = compare;
                    EventHandler temp = (EventHandler)System.Delegate.Combine(localEvent, value);
                    compare = System.Threading.Interlocked.CompareExchange(ref mdestroyNotification, temp, localEvent);
                }
                while (compare != localEvent);
            }
            remove
            {

                EventHandler localEvent;
                EventHandler compare = mdestroyNotification;


                do
                {
                    localEvent = compare;
                    EventHandler temp = (EventHandler)System.Delegate.Remove(localEvent, value);
                    compare = System.Threading.Interlocked.CompareExchange(ref mdestroyNotification, temp, localEvent);
                }
                while (compare != localEvent);
            }
        }

        /// <summary>
        /// Notifies listeners while the object is still intact, then disposes it. After this call,
        /// the modifier table is empty and Dispose does nothing more.
        /// </summary>
        internal void SendDestroyNotification()
        {
            if (mdestroyNotification != null)
            {
                mdestroyNotification(this, new EventArgs());
            }

            Dispose();
        }




    }
    #endregion

    #endregion



}
