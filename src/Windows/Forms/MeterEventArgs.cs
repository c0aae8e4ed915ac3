using System;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms {
  /// <summary>
  /// Arguments of the Meter's MeterSettingChanged event: the button the user pressed, or None
  /// when the unit, the display or the description changed.
  /// </summary>
  internal class MeterEventArgs : EventArgs {
    private ButtonTypeEnum buttonType = ButtonTypeEnum.None;

    [ComVisible(true)]
    public ButtonTypeEnum ButtonType {
      [ComVisible(true)]
      get { return buttonType; }
      [ComVisible(true)]
      set { buttonType = value; }
    }
  }
}
