namespace RaltaLia.Windows.Forms
{
      /// <summary>
      /// An enum value shown as an item of an LVComboBox: its text is the translation of the
      /// value's [Description] key, read through LVDescGetter.
      /// </summary>
      internal class LVTransEnumContent : LVTranslatableContent
      {
            protected object mObject;

            public LVTransEnumContent(object aEnumValue)
                  : base(null, null)
            {
                  mObject = aEnumValue;
            }

            /// <summary>
            /// The enum value itself
            /// </summary>
            [System.Runtime.InteropServices.ComVisible(true)]
            public object Object
            {
                  [System.Runtime.InteropServices.ComVisible(true)]
                  get { return mObject; }
            }

            [System.Runtime.InteropServices.ComVisible(true)]
            public override string ToString()
            {
                  // A key missing from the enum assembly's table gives null, shown as "".
                  return LVDescGetter.GetTranslateDesc(mObject) ?? "";
            }
      }
}
