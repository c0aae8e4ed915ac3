/*
 * Implements a small meter control that shows one measurement either as a numeric readout or as a
 * needle gauge with a small label, and lets the user switch display type, range, mode and units by
 * clicking its parts. Values arrive through Value and AnalogValue, which move onto the UI thread,
 * clamp against the digital limits or the gauge scale, pick a DisplayState and repaint;
 * DisplayState and Active together decide the readout colours. The scale and button captions come
 * from the MeterMode of the assigned MeterType, so the mode and unit handlers do nothing until
 * MeterType is set. User changes raise MeterSettingChanged, right clicks on the parts are
 * forwarded as MeterRightClick, and drag events from child controls are re-raised on the meter
 * itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using IOException = System.IO.IOException;

namespace RaltaLia.Windows.Forms {
  internal partial class Meter : UserControl {
    #region Delegates & Event Handler

    /// <summary>
    /// Raised after a click or edit changes the meter; ButtonType names the part used, while the
    /// display toggles, unit click and description edit send a fresh MeterEventArgs without setting
    /// it.
    /// </summary>
    [method: ComVisible(true)]
    public event MeterSettingChangedHandler MeterSettingChanged;

    [ComVisible(true)]
    public delegate void MeterSettingChangedHandler(object sender, MeterEventArgs e);

    /// <summary>
    /// Raised on a right click of most parts; sender is the child control that was clicked, not the
    /// meter.
    /// </summary>
    [method: ComVisible(true)]
    public event MeterRightClickHandler MeterRightClick;

    [ComVisible(true)]
    public delegate void MeterRightClickHandler(object sender, MouseEventArgs e);

    #endregion Delegates & Event Handler

    #region Constructor

    public Meter() {
      // Assigns the backing fields directly, so none of the property setters' side effects on
      // needle, tag check box, colours or layout run here.
      active = true;
      displayType = DeviceType.Digital;
      precision = "#0.000";
      digitalValMax = 9999;
      digitalValMin = -9999;
      isEditable = true;
      InitializeComponent();
    }

    #endregion Constructor

    #region Enumeration

    /// <summary>
    /// Selects the gauge span: Zero_100 runs from 0 to the current unit scale, Minus100_100 from
    /// its negative to it.
    /// </summary>
    [ComVisible(true)]
    public enum Range {
      [ComVisible(true)]
      Zero_100,
      [ComVisible(true)]
      Minus100_100
    }

    #endregion Enumeration

    #region public properties

    /// <summary>
    /// Backing fields preset by the constructor; limits of -9999 and 9999 and the format "#0.000"
    /// apply until changed.
    /// </summary>
    private bool active;
    private DeviceType displayType;
    private string precision;
    private double digitalValMax;
    private double digitalValMin;
    private bool isEditable;

    /// <summary>
    /// Drives only the needle: the value is stored unclamped but the panel is pinned to
    /// ScaleMin..ScaleMax, and unlike Value it never changes DisplayState or any label text.
    /// </summary>
    [ComVisible(true)]
    public double AnalogValue {
      [ComVisible(true)]
      get { return analogVal; }
      [ComVisible(true)]
      set {
        // the following solves cross-thread calls
        if (InvokeRequired) {
          // Off the UI thread, binds PropertyInfo.SetValue for this same property and invokes it
          // on the UI thread, which re-enters this setter there; the lookup is by name, so
          // renaming the property breaks it.
          SetAnalogValueThreadSafe SetAnalogValueThreadSafeDelegate = new SetAnalogValueThreadSafe(
            this.GetType().
            GetProperty("AnalogValue").
            SetValue);
          Invoke(SetAnalogValueThreadSafeDelegate, new object[] { this, value, null });
          return;
        }

        // return if the meter is turned off
        if (!Active) {
          // While inactive, incoming values are dropped and the last stored value is kept.
          return;
        }

        analogVal = value;
        if (DisplayType == DeviceType.Analog) {
          // the following check to see if the value is outside of the meter scale
          if (analogVal > analogMeterPanel.ScaleMax) {
            analogMeterPanel.Value = analogMeterPanel.ScaleMax;
          } else if (analogVal < analogMeterPanel.ScaleMin) {
            analogMeterPanel.Value = analogMeterPanel.ScaleMin;
          } else {
            analogMeterPanel.Value = analogVal;
          }
        }

        LVThreadSafe.Refresh(this);
      }
    }

    [ComVisible(true)]
    public double Value {
      [ComVisible(true)]
      get { return val; }
      [ComVisible(true)]
      set {
        // the following solves cross-thread calls
        if (InvokeRequired) {
          // Same UI-thread re-entry as in AnalogValue.
          SetValueThreadSafe SetValueThreadSafedelegate = new SetValueThreadSafe(
            this.GetType().
            GetProperty("Value").
            SetValue);
          Invoke(SetValueThreadSafedelegate, new object[] { this, value, null });
          return;
        }
        
        // return if the meter is turned off
        if (!Active) {
          return;
        }

        val = value;
        // Analog mode: an out-of-scale value pins needle and label to the nearer scale end and
        // marks Exceeded, but val keeps the raw value, so with ScaleMax 100 an input of 150 shows
        // 100.000 on the gauge while the hidden digital label gets 150.000.
        if (DisplayType == DeviceType.Analog) {
          // the following check to see if the value is outside of the meter scale
          if (val > analogMeterPanel.ScaleMax) {
            DisplayState = DisplayState.Exceeded;
            LVThreadSafe.SetText(analogDisplayLabel, analogMeterPanel.ScaleMax.ToString(precision));
            analogMeterPanel.Value = analogMeterPanel.ScaleMax;
          } else if (val < analogMeterPanel.ScaleMin) {
            DisplayState = DisplayState.Exceeded;
            LVThreadSafe.SetText(analogDisplayLabel, analogMeterPanel.ScaleMin.ToString(precision));
            analogMeterPanel.Value = analogMeterPanel.ScaleMin;
          } else {
            // Clipping only colours the readout when the value is inside the scale; being out of
            // scale takes precedence.
            if (clipping) {
              DisplayState = DisplayState.Clipping;
            } else {
              DisplayState = DisplayState.Normal;
            }

            LVThreadSafe.SetText(analogDisplayLabel, val.ToString(precision));
            analogMeterPanel.Value = val;
          }
        } else {
          // Digital mode: Clipping wins over the limits, so a clipping value is never clamped;
          // otherwise a value at or beyond a limit is replaced by it, e.g. 12000 with the default
          // max becomes 9999 and shows 9999.000 in red.
          if (clipping) {
            DisplayState = DisplayState.Clipping;
          } else if (val >= digitalValMax) {
            val = digitalValMax;
            DisplayState = DisplayState.Exceeded;
          } else if (val <= digitalValMin) {
            val = digitalValMin;
            DisplayState = DisplayState.Exceeded;
          } else {
            DisplayState = DisplayState.Normal;
          }

          // Also updates the hidden analog label and needle with the digitally clamped value.
          LVThreadSafe.SetText(analogDisplayLabel, val.ToString(precision));
          analogMeterPanel.Value = val;
        }

        // The digital label receives val after any digital clamping.
        LVThreadSafe.SetText(digitalDisplayLabel, val.ToString(precision));
        LVThreadSafe.Refresh(this);
      }
    }

    /// <summary>
    /// Every assignment recolours the readouts through UpdateDisplayColors and repaints, even when
    /// the state is unchanged.
    /// </summary>
    [ComVisible(true)]
    public DisplayState DisplayState {
      [ComVisible(true)]
      get { return displayState; }
      [ComVisible(true)]
      set {
        displayState = value;
        UpdateDisplayColors();
        LVThreadSafe.Refresh(this);
      }
    }

    /// <summary>
    /// The meter name is the caption of the on/off tag check box.
    /// </summary>
    [ComVisible(true)]
    public string MeterName {
      [ComVisible(true)]
      get { return LVThreadSafe.GetText(tagCheckBox); }
      [ComVisible(true)]
      set { LVThreadSafe.SetText(tagCheckBox, value); }
    }

    [ComVisible(true)]
    public string MeterFunction {
      [ComVisible(true)]
      get { return LVThreadSafe.GetText(fctButton); }
      [ComVisible(true)]
      set { LVThreadSafe.SetText(fctButton, value); }
    }

    [ComVisible(true)]
    public string Description {
      [ComVisible(true)]
      get { return LVThreadSafe.GetText(descTextBox); }
      [ComVisible(true)]
      set { LVThreadSafe.SetText(descTextBox, value); }
    }

    /// <summary>
    /// Null until a MeterType with a current function is assigned; the callers here check for null
    /// before use, except UpdateMode.
    /// </summary>
    [ComVisible(true)]
    public MeterMode Modes {
      [ComVisible(true)]
      get {
        if (meterType != null && meterType.GetCurrentFunction() != null) {
          return meterType.GetCurrentFunction().Modes;
        }

        return null;
      }
    }
    
    /// <summary>
    /// Turning off hides the needle, unchecks the tag box and blacks out both readouts; turning on
    /// restores them with colours for the current DisplayState. Neither repaints nor re-applies the
    /// stored value.
    /// </summary>
    [ComVisible(true)]
    public bool Active {
      [ComVisible(true)]
      get { return active; }
      [ComVisible(true)]
      set {
        active = value;
        if (active) {
          analogMeterPanel.ShowNeedle = true;
          tagCheckBox.Checked = true;
        } else {
          analogMeterPanel.ShowNeedle = false;
          tagCheckBox.Checked = false;
        }

        UpdateDisplayColors();
      }
    }

    /// <summary>
    /// Shows and enables either the gauge panel with its small label or the large digital label,
    /// never both.
    /// </summary>
    [ComVisible(true)]
    public DeviceType DisplayType {
      [ComVisible(true)]
      get { return displayType; }
      [ComVisible(true)]
      set {
        displayType = value;
        if (displayType == DeviceType.Analog) {
          LVThreadSafe.SetVisible(analogDisplayLabel, true);
          LVThreadSafe.SetEnable(analogDisplayLabel, true);
          LVThreadSafe.SetVisible(analogMeterPanel, true);
          LVThreadSafe.SetEnable(analogMeterPanel, true);
          LVThreadSafe.SetVisible(digitalDisplayLabel, false);
          LVThreadSafe.SetEnable(digitalDisplayLabel, false);
          // In the EMS layout the description box sits at (2,23), over the gauge panel at (6,24),
          // so it is hidden while the gauge is shown and shown again for the digital readout.
          if (isMeteringEms) {
            LVThreadSafe.SetVisible(descTextBox, false);
          }
        } else {
          LVThreadSafe.SetVisible(analogDisplayLabel, false);
          LVThreadSafe.SetEnable(analogDisplayLabel, false);
          LVThreadSafe.SetVisible(analogMeterPanel, false);
          LVThreadSafe.SetEnable(analogMeterPanel, false);
          LVThreadSafe.SetVisible(digitalDisplayLabel, true);
          LVThreadSafe.SetEnable(digitalDisplayLabel, true);
          if (isMeteringEms) {
            LVThreadSafe.SetVisible(descTextBox, true);
          }
        }
      }
    }

    /// <summary>
    /// Sets the panel's Min and centre tag from the range, and ScaleMax, plus ScaleMin for
    /// Minus100_100, from the current unit scale; e.g. a scale of 5000 gives -5000..5000 or
    /// 0..5000. Without Modes only Min, the centre tag and the zero ScaleMin change.
    /// </summary>
    [ComVisible(true)]
    public Range AnalogRange {
      [ComVisible(true)]
      get { return analogRange; }
      [ComVisible(true)]
      set {
        analogRange = value;
        if (analogRange == Range.Zero_100) {
          analogMeterPanel.ShowCeterTag = false;

          analogMeterPanel.Min = 0;
          analogMeterPanel.ScaleMin = 0;
        } else {
          analogMeterPanel.ShowCeterTag = true;
          
          analogMeterPanel.Min = -100;
          if (Modes != null) {
            analogMeterPanel.ScaleMin = -Modes.CurrentUnits.CurrentScale;
          }
        }

        if (Modes != null) {
          analogMeterPanel.ScaleMax = Modes.CurrentUnits.CurrentScale;
        }
      }
    }

    /// <summary>
    /// A .NET numeric format string used with double.ToString; with "#0.000", 3.14159 shows as
    /// 3.142.
    /// </summary>
    [ComVisible(true)]
    public string Precision {
      [ComVisible(true)]
      get { return precision; }
      [ComVisible(true)]
      set { precision = value; }
    }

    /// <summary>
    /// Read only inside the Value setter, so a change shows on the next Value assignment.
    /// </summary>
    [ComVisible(true)]
    public bool Clipping {
      [ComVisible(true)]
      get { return clipping; }
      [ComVisible(true)]
      set { clipping = value; }
    }

    /// <summary>
    /// Limits are inclusive in digital mode: a value equal to DigitalValMax or DigitalValMin
    /// already counts as Exceeded.
    /// </summary>
    [ComVisible(true)]
    public double DigitalValMax {
      [ComVisible(true)]
      get { return digitalValMax; }
      [ComVisible(true)]
      set { digitalValMax = value; }
    }

    [ComVisible(true)]
    public double DigitalValMin {
      [ComVisible(true)]
      get { return digitalValMin; }
      [ComVisible(true)]
      set { digitalValMin = value; }
    }

    /// <summary>
    /// Checked when the description box is clicked and when it loses focus; false keeps the box
    /// read-only and skips the commit.
    /// </summary>
    [ComVisible(true)]
    public bool IsEditable {
      [ComVisible(true)]
      get { return isEditable; }
      [ComVisible(true)]
      set { isEditable = value; }
    }

    /// <summary>
    /// Switches between two fixed layouts: the EMS one narrows the tag box, shows the function
    /// button beside it and moves the description onto its own full-width row, pushing the digital
    /// readout down from y 35 to 47. Description visibility is adjusted only by the DisplayType
    /// setter.
    /// </summary>
    [ComVisible(true)]
    public bool IsMeteringEms {
      [ComVisible(true)]
      get { return isMeteringEms; }
      [ComVisible(true)]
      set {
        isMeteringEms = value;
        if (isMeteringEms) {
          tagCheckBox.Size = new Size(35, 22);
          fctButton.Size = new Size(77, 22);
          fctButton.Location = new Point(33, 0);
          fctButton.Visible = true;
          descTextBox.Location = new Point(2, 23);
          descTextBox.Size = new Size(107, 20);
          digitalDisplayLabel.Location = new Point(6, 47);
        } else {
          tagCheckBox.Size = new Size(43, 22);
          fctButton.Visible = false;
          descTextBox.Location = new Point(41, 1);
          descTextBox.Size = new Size(70, 20);
          digitalDisplayLabel.Location = new Point(6, 35);
        }
      }
    }

    /// <summary>
    /// Assigning a type pushes the current display type into its modes, then copies mode and unit
    /// captions and the scale into the buttons and gauge; a type with no current function leaves
    /// them unchanged.
    /// </summary>
    [ComVisible(true)]
    public LVMeterType MeterType {
      [ComVisible(true)]
      get { return meterType; }
      [ComVisible(true)]
      set {
        meterType = value;
        if (Modes != null) {
          Modes.CurrentType = DisplayType;
          LVThreadSafe.SetText(modeButton, Modes.CurrentMode);
          LVThreadSafe.SetText(unitsButton, Modes.CurrentUnits.CurrentUnit);
          analogMeterPanel.ScaleMax = Modes.CurrentUnits.CurrentScale;
          if (analogRange == Range.Minus100_100) {
            analogMeterPanel.ScaleMin = -Modes.CurrentUnits.CurrentScale;
          }
        }
      }
    }

    #endregion public properties

    #region public methods

    /// <summary>
    /// Disabling also switches the meter off; enabling only re-enables the buttons and leaves
    /// Active as it was.
    /// </summary>
    [ComVisible(true)]
    public void EnableMeter(bool enable) {
      LVThreadSafe.SetEnable(tagCheckBox, enable);
      LVThreadSafe.SetEnable(modeButton, enable);
      LVThreadSafe.SetEnable(unitsButton, enable);
      LVThreadSafe.SetEnable(descTextBox, enable);
      if (!enable) {
        Active = false;
      }
    }

    /// <summary>
    /// Requires Modes to be non-null. Unlike MeterType, it does not set Modes.CurrentType and sets
    /// the captions directly rather than through LVThreadSafe.
    /// </summary>
    [ComVisible(true)]
    public void UpdateMode() {
      modeButton.Text = Modes.CurrentMode;
      unitsButton.Text = Modes.CurrentUnits.CurrentUnit;
      analogMeterPanel.ScaleMax = Modes.CurrentUnits.CurrentScale;
      if (analogRange == Range.Minus100_100) {
        analogMeterPanel.ScaleMin = -Modes.CurrentUnits.CurrentScale;
      }
    }

    [ComVisible(true)]
    public void ShowSymbols(bool show) {
      analogMeterPanel.ShowSymbols = show;
    }

    #endregion public methods

    #region private variables

    Range analogRange;
    double val;
    double analogVal;
    DisplayState displayState;
    bool clipping;
    Rectangle dragBoxFromMouseDown;

    bool isMeteringEms;

    LVMeterType meterType;

    #endregion private variables

    #region private method

    /// <summary>
    /// Left click flips the gauge range and rebuilds its scale; right click is forwarded instead.
    /// The EventArgs is cast to MouseEventArgs to read the button.
    /// </summary>
    private void OnAnalogMeterClick(object sender, EventArgs e) {
      if (((MouseEventArgs)e).Button == MouseButtons.Right) {
        if (MeterRightClick != null) {
          MeterRightClick(sender, (MouseEventArgs)e);
        }
        return;
      }

      if (AnalogRange == Range.Minus100_100) {
        AnalogRange = Range.Zero_100;
      } else {
        AnalogRange = Range.Minus100_100;
      }

      if (MeterSettingChanged != null) {
        MeterEventArgs args = new MeterEventArgs();
        args.ButtonType = ButtonTypeEnum.AnalogDisplay;
        MeterSettingChanged(this, args);
      }
    }

    /// <summary>
    /// Toggles the display type and refreshes the captions for it, without rescaling the gauge or
    /// re-applying Value as the digital label click does.
    /// </summary>
    private void OnAnalogDisplayClick(object sender, EventArgs e) {
      if (((MouseEventArgs)e).Button == MouseButtons.Right) {
        if (MeterRightClick != null) {
          MeterRightClick(sender, (MouseEventArgs)e);
        }
        return;
      }

      if (DisplayType == DeviceType.Analog) {
        DisplayType = DeviceType.Digital;
      } else {
        DisplayType = DeviceType.Analog;
      }

      if (Modes != null) {
        Modes.CurrentType = DisplayType;
        LVThreadSafe.SetText(modeButton, Modes.CurrentMode);
        LVThreadSafe.SetText(unitsButton, Modes.CurrentUnits.CurrentUnit);
      }

      if (MeterSettingChanged != null) {
        MeterSettingChanged(this, new MeterEventArgs());
      }
    }

    private void OnDigitalDisplayClick(object sender, EventArgs e) {
      if (((MouseEventArgs)e).Button == MouseButtons.Right) {
        if (MeterRightClick != null) {
          MeterRightClick(sender, (MouseEventArgs)e);
        }
        return;
      }

      if (DisplayType == DeviceType.Analog) {
        DisplayType = DeviceType.Digital;
      } else {
        DisplayType = DeviceType.Analog;
      }

      if (Modes != null) {
        Modes.CurrentType = DisplayType;
        LVThreadSafe.SetText(modeButton, Modes.CurrentMode);
        LVThreadSafe.SetText(unitsButton, Modes.CurrentUnits.CurrentUnit);
        analogMeterPanel.ScaleMax = Modes.CurrentUnits.CurrentScale;
        if (analogRange == Range.Minus100_100) {
          analogMeterPanel.ScaleMin = -Modes.CurrentUnits.CurrentScale;
        }

        // Re-assigning Value re-runs clamping, state and labels for the new display type, e.g. a
        // raw 150 shown as 100.000 on the gauge reappears as 150.000 digitally.
        if (Active) {
          Value = Value;
        }
      }

      if (MeterSettingChanged != null) {
        MeterSettingChanged(this, new MeterEventArgs());
      }
    }

    /// <summary>
    /// The Active setter then forces the check box state to match Active.
    /// </summary>
    private void OnTagClick(object sender, EventArgs e) {
      Active = !Active;

      if (MeterSettingChanged != null) {
        MeterEventArgs args = new MeterEventArgs();
        args.ButtonType = ButtonTypeEnum.OnOff;
        MeterSettingChanged(this, args);
      }
    }

    private void OnFunctionClick(object sender, EventArgs e) {
      if (MeterSettingChanged != null) {
        MeterEventArgs args = new MeterEventArgs();
        args.ButtonType = ButtonTypeEnum.Function;
        MeterSettingChanged(this, args);
      }
    }

    private void OnModeClick(object sender, EventArgs e) {
      if (Modes != null) {
        // When DoubleModeSwitch is not -1 that counter is stepped instead of CurrentModeIndex; how
        // either wraps is up to MeterMode.
        if (Modes.DoubleModeSwitch != -1) {
          Modes.DoubleModeSwitch += 1;
        } else {
          Modes.CurrentModeIndex += 1;
        }

        UpdateMode();

        if (MeterSettingChanged != null) {
          MeterEventArgs args = new MeterEventArgs();
          args.ButtonType = ButtonTypeEnum.Mode;
          MeterSettingChanged(this, args);
        }
      }
    }

    /// <summary>
    /// Steps to the next unit, rescales the gauge to that unit's scale and re-applies Value so
    /// clamping and labels follow; nothing happens without modes or units.
    /// </summary>
    private void OnUnitClick(object sender, EventArgs e) {
      if (Modes != null && Modes.CurrentUnits != null) {
        Modes.CurrentUnits.CurrentUnitIndex += 1;
        LVThreadSafe.SetText(unitsButton, Modes.CurrentUnits.CurrentUnit);
        analogMeterPanel.ScaleMax = Modes.CurrentUnits.CurrentScale;
        if (analogRange == Range.Minus100_100) {
          analogMeterPanel.ScaleMin = -Modes.CurrentUnits.CurrentScale;
        }

        if (Active) {
          Value = Value;
        }

        if (MeterSettingChanged != null) {
          MeterSettingChanged(this, new MeterEventArgs());
        }
      }
    }

    /// <summary>
    /// A click unlocks the description for editing only when IsEditable is set.
    /// </summary>
    private void OnDescMouseDown(object sender, MouseEventArgs e) {
      if (isEditable) {
        descTextBox.ReadOnly = false;
      }
    }

    /// <summary>
    /// Commits an edit: relocks the box, moves focus to the tag box, writes the text back through
    /// Description and reports the change. Runs on every focus loss while editable, even without an
    /// edit.
    /// </summary>
    private void OnDescFocusLeave(object sender, EventArgs e) {
      if (!isEditable) {
        return;
      }

      descTextBox.ReadOnly = true;
      tagCheckBox.Focus();
      Description = descTextBox.Text;

      if (MeterSettingChanged != null) {
        MeterSettingChanged(this, new MeterEventArgs());
      }
    }

    /// <summary>
    /// Enter ends editing by moving focus away, which raises Leave and so commits through
    /// OnDescFocusLeave.
    /// </summary>
    private void OnDescKeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return) {
        descTextBox.ReadOnly = true;
        tagCheckBox.Focus();
      }
    }

    /// <summary>
    /// The three drag handlers forward drag events from the child controls to the meter's own drag
    /// events, so a drop target set up on the meter works over its parts.
    /// </summary>
    private void OnControlDragDrop(object sender, DragEventArgs e) {
      this.OnDragDrop(e);
    }

    private void OnControlDragLeave(object sender, EventArgs e) {
      this.OnDragLeave(e);
    }

    private void OnControlDragOver(object sender, DragEventArgs e) {
      this.OnDragOver(e);
    }

    /// <summary>
    /// OnMouseUp and OnModeMouseUp report a right button release on their buttons as
    /// MeterRightClick; a left release does nothing here.
    /// </summary>
    private void OnMouseUp(object sender, MouseEventArgs e) {
      if (((MouseEventArgs)e).Button == MouseButtons.Right && MeterRightClick != null) {
        MeterRightClick(sender, (MouseEventArgs)e);
      }
    }

    private void OnModeMouseUp(object sender, MouseEventArgs e) {
      if (((MouseEventArgs)e).Button == MouseButtons.Right && MeterRightClick != null) {
        MeterRightClick(sender, (MouseEventArgs)e);
      }
    }

    private void OnClick(object sender, EventArgs e) {
      if (((MouseEventArgs)e).Button == MouseButtons.Right && MeterRightClick != null) {
        MeterRightClick(sender, (MouseEventArgs)e);
      }
    }

    /// <summary>
    /// Records a DragSize box centred on the press point in the child's coordinates; e.g. a 4 by 4
    /// drag size and a press at (20,10) give a box from (18,8) of size 4 by 4.
    /// </summary>
    private void OnControlMouseDown(object sender, MouseEventArgs e) {
      Size dragSize = SystemInformation.DragSize;
      dragBoxFromMouseDown = new Rectangle(
        new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)),
        dragSize);
    }

    private void OnControlMouseMove(object sender, MouseEventArgs e) {
      if ((e.Button == MouseButtons.Left) && (dragBoxFromMouseDown != Rectangle.Empty) &&
          (!dragBoxFromMouseDown.Contains(e.X, e.Y))) {
        // Once the left button moves outside that box, the meter's own MouseDown is raised with
        // these arguments so a handler on the meter can start a drag; each further move outside
        // the box raises it again until the next press.
        this.OnMouseDown(e);
      }
    }

    /// <summary>
    /// Normal is lime, Clipping yellow and any other state red, all on green; an inactive meter is
    /// black on black, which blanks the readouts.
    /// </summary>
    private void UpdateDisplayColors() {
      if (active) {
        if (displayState == DisplayState.Normal) {
          LVThreadSafe.SetForeColor(analogDisplayLabel, Color.Lime);
          LVThreadSafe.SetForeColor(digitalDisplayLabel, Color.Lime);
        } else if (displayState == DisplayState.Clipping) {
          LVThreadSafe.SetForeColor(analogDisplayLabel, Color.Yellow);
          LVThreadSafe.SetForeColor(digitalDisplayLabel, Color.Yellow);
        } else {
          LVThreadSafe.SetForeColor(analogDisplayLabel, Color.Red);
          LVThreadSafe.SetForeColor(digitalDisplayLabel, Color.Red);
        }

        LVThreadSafe.SetBackColor(analogDisplayLabel, Color.Green);
        LVThreadSafe.SetBackColor(digitalDisplayLabel, Color.Green);
      } else {
        LVThreadSafe.SetForeColor(analogDisplayLabel, Color.Black);
        LVThreadSafe.SetBackColor(analogDisplayLabel, Color.Black);
        LVThreadSafe.SetForeColor(digitalDisplayLabel, Color.Black);
        LVThreadSafe.SetBackColor(digitalDisplayLabel, Color.Black);
      }
    }

    #endregion private method
  }
}
