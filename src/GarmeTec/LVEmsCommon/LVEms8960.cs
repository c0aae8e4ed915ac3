/*
 * Holds the defaults, limits, lookup tables and enumerations shared by the LVEms 8960 code, as
 * static data with no methods. Most default constants are typed by the nested enums declared
 * further down, so a default names an enum member rather than a bare number. Command8960,
 * ControlMode and PulleyRatioMode define their members from PowerSupplyType, LoadType, HostCommand
 * and PulleyRatio, so their numbers follow those enums. Most enum members carry a Translation
 * attribute pairing a resource base name with a key. The two public static lookup arrays are the
 * only shared state that can change.
 */
using System;

using System.Drawing;
using System.Windows.Forms;


using RaltaLia.Settings;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
  /// <summary>
  /// Collection of general constants. 
  /// </summary>
  class LVEms8960
  {
      #region Defaults Constants
      /// <summary>
      /// Being const, each value here is copied into the code that reads it at compile time, so a
      /// change takes effect only after that code is rebuilt. Both control defaults pick member 0
      /// of their enum, Knob and Slider.
      /// </summary>
      public const KnobControl DEFAULT_VOLTAGE_CTRL = KnobControl.Knob;
      public const KnobControl DEFAULT_CURRENT_CTRL = KnobControl.Knob;
      public const SliderControl DEFAULT_SOLAR_IRRADIANCE_CTRL = SliderControl.Slider;
      /// <summary>
      /// Every plain supply and AC source setpoint default from here to the 60 Hz voltage is zero,
      /// so none of those PowerSupplyType modes gets a nonzero starting setpoint from this class.
      /// </summary>
      public const float DEFAULT_VOLTAGE = 0;
      public const float DEFAULT_VOLTAGE_PLUS = 0;
      public const float DEFAULT_VOLTAGE_NEG = 0;
      public const float DEFAULT_CURRENT = 0;
      public const float DEFAULT_CURRENT_PLUS = 0;
      public const float DEFAULT_CURRENT_NEG = 0;
      public const float DEFAULT_AC_SOURCE_VOLTAGE = 0;
      /// <summary>
      /// Offset and frequency are int while the AC voltages are float, so code filling them from
      /// float input must convert.
      /// </summary>
      public const int DEFAULT_AC_SOURCE_OFFSET = 0;
      public const int DEFAULT_AC_SOURCE_FREQUENCY = 0;
      public const float DEFAULT_AC_SOURCE_50HZ_VOLTAGE = 0;
      public const float DEFAULT_AC_SOURCE_60HZ_VOLTAGE = 0;

      /// <summary>
      /// DEFAULT_FLO_FLOAT_VOLTAGE and DEFAULT_FLA_FLOAT_VOLTAGE are separate constants that both
      /// hold 13.8f; changing one leaves the other at 13.8f.
      /// </summary>
      public const float DEFAULT_FLO_FLOAT_VOLTAGE = 13.8f;

      /// <summary>
      /// The FLA max current is four times the FLA C current: 0.23 × 4 = 0.92.
      /// </summary>
      public const float DEFAULT_FLA_MAX_CURRENT = 0.92f;

      /// <summary>
      /// The gassing default of 14.4 sits 0.6 above the float default of 13.8.
      /// </summary>
      public const float DEFAULT_FLA_GASSING_VOLTAGE = 14.4f;

      public const float DEFAULT_FLA_C_CURRENT = 0.23f;

      /// <summary>
      /// Pairs with DEFAULT_FLO_FLOAT_VOLTAGE above; keep the two in step if both modes should
      /// float at the same level.
      /// </summary>
      public const float DEFAULT_FLA_FLOAT_VOLTAGE = 13.8f;

      public const float DEFAULT_CV_CURRENT = 0.1f;

      /// <summary>
      /// The CV cutoff default of 14.5 is 0.1 above the FLA gassing default;
      /// StopParameter.CvVoltageCutoff is the matching stop reason.
      /// </summary>
      public const float DEFAULT_CV_CUTOFF_VOLTAGE = 14.5f;

      /// <summary>
      /// DEFAULT_CV_TCO, DEFAULT_TC_TCO, DEFAULT_DV_TCO, DEFAULT_DT_TCO and DEFAULT_TSC_TCO all
      /// hold 50.0f, yet each has its own constant and its own StopParameter member (CvTco, TcTco,
      /// DVTco, DTTco, TscTco), so they can be tuned apart.
      /// </summary>
      public const float DEFAULT_CV_TCO = 50.0f;

      /// <summary>
      /// The TC current default of 0.2 equals DEFAULT_TSC_STEP2_CURRENT.
      /// </summary>
      public const float DEFAULT_TC_CURRENT = 0.2f;

      /// <summary>
      /// StopParameter.TcTimeLimit is the stop reason that pairs with this limit.
      /// </summary>
      public const float DEFAULT_TC_TIME_LIMIT = 15.0f;

      public const float DEFAULT_TC_TCO = 50.0f;

      public const float DEFAULT_DV_CURRENT = 1;

      /// <summary>
      /// StopParameter.DVdV is the matching stop reason for this threshold.
      /// </summary>
      public const float DEFAULT_DV_DV = 0.065f;

      public const float DEFAULT_DV_TCO = 50.0f;

      /// <summary>
      /// The dT/dt current of 1 and threshold of 0.85 are the same numbers as three-step step one
      /// below, held in separate constants.
      /// </summary>
      public const float DEFAULT_DT_CURRENT = 1;

      /// <summary>
      /// StopParameter.DTdT is the matching stop reason for this threshold.
      /// </summary>
      public const float DEFAULT_DT_DTDT = 0.85f;

      public const float DEFAULT_DT_TCO = 50.0f;

      public const float DEFAULT_TSC_TCO = 50.0f;

      /// <summary>
      /// The three step currents fall from 1 to 0.2 to 0.06; only step two has a duration constant.
      /// </summary>
      public const float DEFAULT_TSC_STEP1_CURRENT = 1;

      public const float DEFAULT_TSC_STEP1_DTDT = 0.85f;

      public const float DEFAULT_TSC_STEP2_CURRENT = 0.2f;

      /// <summary>
      /// Float like the other durations, though its value is whole.
      /// </summary>
      public const float DEFAULT_TSC_STEP2_DURATION = 30;

      public const float DEFAULT_TSC_STEP3_CURRENT = 0.06f;

      /// <summary>
      /// The discharge current of 1 pairs with a 60 duration and a 9.8 cutoff, matched by
      /// StopParameter.DisDuration and DisVoltageCutoff.
      /// </summary>
      public const float DEFAULT_DIS_CURRENT = 1;

      public const float DEFAULT_DIS_DURATION = 60;

      public const float DEFAULT_DIS_CUTOFF_VOLTAGE = 9.8f;
      
      /// <summary>
      /// The solar panel defaults are int, unlike the float charge defaults above, so float input
      /// needs conversion before comparison or assignment.
      /// </summary>
      public const int DEFAULT_SPE_IRRADIANCE = 1000;
      
      public const int DEFAULT_SPE_NBR_IN_SERIES = 6;
      
      public const int DEFAULT_SPE_NBR_IN_PARALLEL = 30;

      /// <summary>
      /// Torque and speed defaults pick Knob and wind picks Slider, member 0 of each control enum.
      /// </summary>
      public const KnobControl DEFAULT_TORQUE_CTRL = KnobControl.Knob;
      public const KnobControl DEFAULT_SPEED_CTRL = KnobControl.Knob;
      public const SliderControl DEFAULT_WIND_CTRL = SliderControl.Slider;

      /// <summary>
      /// Every torque and speed setpoint default for the prime mover and four-quadrant load types
      /// is zero.
      /// </summary>
      public const float DEFAULT_TQ_TORQUE2_QUAD = 0;
      public const float DEFAULT_SP_PRIMEMOVER_CW = 0;
      public const float DEFAULT_SP_PRIMEMOVER_CCW = 0;
      public const float DEFAULT_SP_CS_PRIMEMOVER_CW = 0;
      public const float DEFAULT_SP_CS_PRIMEMOVER_CCW = 0;
      public const float DEFAULT_SP_SPEED_4QUAD = 0;
      public const float DEFAULT_TQ_CT_PRIMEMOVER_CW = 0;
      public const float DEFAULT_TQ_CT_PRIMEMOVER_CCW = 0;
      /// <summary>
      /// Only FlyWheel, Conveyor and Crane among MechanicalLoadType members have a friction default
      /// here; they rise 0.05, 0.10, 0.50.
      /// </summary>
      public const float DEFAULT_ML_INERTIA = 0.01f;
      public const float DEFAULT_ML_FRICTION_TORQUE_FLYWHEEL = 0.05f;
      public const float DEFAULT_ML_FRICTION_TORQUE_CONVEYOR = 0.10f;
      public const float DEFAULT_ML_FRICTION_TORQUE_CRANE = 0.50f;
      /// <summary>
      /// FlyWheel is MechanicalLoadType 0, the enum's first member.
      /// </summary>
      public const MechanicalLoadType DEFAULT_ML_TYPE = MechanicalLoadType.FlyWheel;
      /// <summary>
      /// The speed sweep default runs from 0 to 1000, inside the ±2500 SPEED_8960 limits below.
      /// </summary>
      public const float DEFAULT_SS_START_SPEED = 0;
      public const float DEFAULT_SS_FINISH_SPEED = 1000;
      /// <summary>
      /// Step counts are float here though their values are whole.
      /// </summary>
      public const float DEFAULT_SS_STEP_NUMBER = 25;
      public const float DEFAULT_SS_STEP_TIME = 5;
      public const float DEFAULT_SS_INIT_TIME = 15;
      /// <summary>
      /// DEFAULT_TS_FINISH_TORQUE equals TORQUE_8960_MAX, so the default torque sweep ends at the
      /// top torque limit; it shares the 25-step count and 5 step time with the speed sweep.
      /// </summary>
      public const float DEFAULT_TS_START_TORQUE = 0;
      public const float DEFAULT_TS_FINISH_TORQUE = 3;
      public const float DEFAULT_TS_STEP_NUMBER = 25;
      public const float DEFAULT_TS_STEP_TIME = 5;
      public const float DEFAULT_WT_WIND_SPEED = 12.5f;
      /// <summary>
      /// 1.225 is the standard sea-level air density in kg/m³, and DEFAULT_BI_AIR_DENSITY holds the
      /// same number as a separate constant.
      /// </summary>
      public const float DEFAULT_WT_AIR_DENSITY = 1.225f;
      public const float DEFAULT_WT_INERTIA = 0.02831f;
      public const float DEFAULT_WT_GEAR_RATIO = 1.0f;
      /// <summary>
      /// Typical is WindTurbineType 0.
      /// </summary>
      public const WindTurbineType DEFAULT_WT_TYPE = WindTurbineType.Typical;

      /// <summary>
      /// The vane control default is Slider, and Typical is the only HydraulicTurbineType member.
      /// </summary>
      public const SliderControl DEFAULT_VANE_CTRL = SliderControl.Slider;
      public const HydraulicTurbineType DEFAULT_HT_TYPE = HydraulicTurbineType.Typical;
      public const float DEFAULT_HT_VANE_SPEED_MAX = 10;
      public const float DEFAULT_HT_INERTIA = 0.3f;
      /// <summary>
      /// Bicycle defaults; wind speed and road grade start at zero, while the rider power default
      /// is 150.
      /// </summary>
      public const float DEFAULT_BI_MASS = 90f;
      public const float DEFAULT_BI_WHEEL_DIAM = 700;
      public const float DEFAULT_BI_COEFF_ROLL = 0.01f;
      public const float DEFAULT_BI_GEAR_RATIO = 18f;
      public const float DEFAULT_BI_AREA = 0.5f;
      public const float DEFAULT_BI_DRAG = 0.88f;
      public const float DEFAULT_BI_AIR_DENSITY = 1.225f;
      public const float DEFAULT_BI_WIND_SPEED = 0;
      public const float DEFAULT_BI_ROAD_GRADE = 0;
      public const float DEFAULT_BI_POWER_RIDER = 150;


      /// <summary>
      /// DEFAULT_BATT_THERMISTOR_TYPE is T1 while DEFAULT_THERMISTOR_TYPE is None, so battery code
      /// and other code start from different ThermistorType members.
      /// </summary>
      public const YesNo DEFAULT_RECORD_DATA = YesNo.No;
      public const ThermistorType DEFAULT_BATT_THERMISTOR_TYPE = ThermistorType.T1;
      public const ThermistorType DEFAULT_THERMISTOR_TYPE = ThermistorType.None;
      public const StartStopStatus DEFAULT_OP_STATUS = StartStopStatus.Stopped;
      /// <summary>
      /// _24_24 is PulleyRatio 1 and the Ratio_1_1 member of PulleyRatioMode.
      /// </summary>
      public const PulleyRatio DEFAULT_P_RATIO= PulleyRatio._24_24;
      public const PowerSupplyType DEFAULT_PS_TYPE = PowerSupplyType.Voltage;
      /// <summary>
      /// Torque2Quad is LoadType 0.
      /// </summary>
      public const LoadType DEFAULT_LD_TYPE= LoadType.Torque2Quad;
      /// <summary>
      /// 127 is 2^7 − 1, the value with the low seven bits set, the same count as NB_8960_DATA.
      /// </summary>
      public const int NB_8960_DATA = 7;
      public const int NB_8960_DATA_BYTES = 15;
      public const int ALL_PACKAGES = 127;
      #endregion

      #region Minimum & Maximum Values
      // Torque and Speed Set Point Limits
      // for Torque and Speed Control Boxes & LCW
      public const float VOLTAGE_8960_MAX = 154.63039f;
      /// <summary>
      /// The voltage limits are not symmetric: the minimum is 0.07553 further from zero than the
      /// maximum, and the ±152 display limits sit inside both.
      /// </summary>
      public const float VOLTAGE_8960_MIN = -154.70592f;
      public const double VOLTAGE_8960_MAX_FOR_DISPLAY = 152f;
      public const double VOLTAGE_8960_MIN_FOR_DISPLAY = -152f;
      /// <summary>
      /// The current limits are not symmetric either: −8.6021 is 0.0042 further from zero than
      /// 8.5979, so their midpoint is −0.0021.
      /// </summary>
      public const float CURRENT_8960_MAX = 8.5979f;
      public const float CURRENT_8960_MIN = -8.6021f;
      /// <summary>
      /// Temperature limits are ±100 for the 8960 data, separate from the display minimums below.
      /// </summary>
      public const float TEMP_8960_MAX = 100f;
      public const float TEMP_8960_MIN = -100f;

      /// <summary>
      /// The imperial display minimum is the Fahrenheit form of the metric one: 19.13 × 9/5 + 32 =
      /// 66.434, so changing one means recomputing the other.
      /// </summary>
      public const double TEMP_8960_MIN_FOR_DISPLAY = 19.13;
      public const double TEMP_8960_MIN_FOR_DISPLAY_IMP = 66.434;

      /// <summary>
      /// Torque is bounded at ±3 and speed at ±2500, while the ASSER speed limits reach 3000; the
      /// wind, hydraulic and bicycle ASSER minimums are 0 and the mechanical load one is −3000.
      /// </summary>
      public const float TORQUE_8960_MAX = 3.0f;
      public const float TORQUE_8960_MIN = -3.0f;
      public const float SPEED_8960_MAX = 2500.0f;
      public const float SPEED_8960_MIN = -2500.0f;
      public const float SPEED_8960_ASSER_MAX = 3000.0f;
      public const float SPEED_8960_ASSER_WIND_HYD_MIN = 0f;
      public const float SPEED_8960_ASSER_ML_MIN = -3000.0f;
      public const float SPEED_8960_ASSER_BI_MIN = 0f;
      public const float SPEED_8960_DELTA_BI = 500f;
      /// <summary>
      /// Display speed limits of ±9999 are far wider than every speed limit above.
      /// </summary>
      public const double SPEED_8960_MAX_FOR_DISPLAY = 9999f;
      public const double SPEED_8960_MIN_FOR_DISPLAY = -9999f;
      
      /// <summary>
      /// The wind speed range is 0 to 12.
      /// </summary>
      public const float WIND_SPEED_MAX = 12.0f;
      public const float WIND_SPEED_MIN = 0.0f;
      /// <summary>
      /// Values fall from first to last, from 5467 down to 306, so a search over this table can
      /// treat it as sorted in descending order. As a static array it is shared by every user, and
      /// a write to any element is seen everywhere.
      /// </summary>
      public static int[] lutT1 = new int[] {    5467, 4240, 3369, 2787, 2426, 2220, 2103, 2012, 1929, 1856, 1792, 1736, 1687, 1644, 1604, 1568, 1533, 1501, 1471, 1443, 1416, 1391 ,1367, 1345, 1323, 1303, 1283, 1264, 1246, 1229, 
                                                   1213, 1197, 1181, 1167, 1152, 1139, 1125, 1112, 1100, 1088, 1076, 1064, 1053, 1042, 1032, 1021, 1011, 1002, 992,  983,  973,  964,  956, 947,  938,  930,  922,  914,  906,  898, 
                                                   890,  883,  876,  868,  861,  854,  847,  841,  834,  828,  821,  815,  809,  803,  797,  791,  785,  780,  774,  769,  763,  758, 753,  748,  743,  738,  733,  728,  724,  719, 715,  710,  706, 
                                                   701,  697,  693,  689,  685,  681,  677,  673,  669,  665,  661,  657,  654,  650,  646,  643,  639,  635,  632,  628,  625,  621, 618,  615,  611,  608,  604,  601,  598,  594,  591, 
                                                   588,  585,  582,  578,  575,  572,  569,  566,  563,  560,  557,  554,  551,  548,  545,  542,  539,  536,  534,  531,  528, 525,  522,  520,  517,  514,  512,  509,  506,
                                                   504,  501,  499,  496,  493,  491,  488,  486,  483,  481,  478,  476,  474,  471,  469,  467,  464,  462,  460, 457,  455,  453,  451,  448,  446,  444,  442, 440,  437,  435,
                                                   433,  431,  429,  427,  425, 423,  421, 419, 417, 415, 413, 411, 409, 407, 405, 403, 401, 399, 397, 395, 393, 391, 389, 388, 386, 384, 382, 380, 379, 377, 375,
                                                   373,  371,  370, 368,  366,  364,  363,  361,  359,  358,  356,  354,  353,  351, 349,  348,  346,  344,  343, 341,  339,  338,  336,  335,  333,  331,  330, 328,  327, 325,
                                                   323,  322, 320, 319,  317,  316, 314, 312,  311,  309,  308,  306};
      /// <summary>
      /// Also sorted descending, from 3518 down to 292; it starts lower than lutT1, and its entries
      /// do not line up with lutT1 index for index.
      /// </summary>
      public static int[] lutT2 = new int[] {3518, 3279, 3065, 2876, 2708, 2560, 2429, 2315, 2216, 2129, 2052, 1984, 1923, 1868, 1818, 1772, 1730, 1692, 1656, 1623, 1592, 1562, 1533, 1506, 1480, 1456, 1432, 1410, 1388, 1368, 1348, 
                                                  1330,1312,1294,1277,1261,1245,1230,1215,1201,1187,1173,1160,1147,1135,1122,1111,1099,1088,1077,1066,1056,1045,1035,1025,1016,1006,997,988,979,971,962,954,945,
                                                  937,929,921,914,906,898,891,884,876,869,862,856,849,842,836,829,823,817,811,805,799,793,787,781,776,770,765,759,754,749,744,
                                                  739,734,729,724,719,714,710,705,701,696,692,687,683,679,675,670,666,662,658,654,650,646,642,638,634,631,627,623,
                                                  619,616,612,608,605,601,597,594,590,587,583,580,576,573,570,566,563,560,556,553,550,547,543,540,537,534,531,528,525,522,519,516,513,
                                                  510,507,504,501,498,496,493,490,487,484,482,479,476,474,471,468,466,463,460,458,455,453,450,448,445,443,440,438,436,433,431,428,
                                                  426,424,421,419,417,414,412,410,408,405,403,401,399,397,394,392,390,388,386,384,382,380,378,375,373,371,369,367,365,363,361,359,
                                                  357,355,353,351,350,348,346,344,342,340,338,336,334,332,330,329,327,325,323,321,319,317,316,314,312,310,308,306,305,303,301,299,
                                                  297,296,294,292};

      /// <summary>
      /// This base name lies under RaltaLia.Instruments.LV8960Ctrl, not the
      /// RaltaLia.GarmeTec.LVEmsCommon base named by the Translation attributes below, so the two
      /// refer to different string tables.
      /// </summary>
      public const string RESOURCES = "RaltaLia.Instruments.LV8960Ctrl.Resources.Translation.Strings";

      #endregion


      #region Enumerations
      #region ChargeStep
      /// <summary>
      /// Members 0 to 3 carry the same numbers as the FastLeadAcidState members of the same names,
      /// but other per-mode enums do not line up: FloatLeadAcidState.FloatVoltage is 1 here 3, and
      /// ThreeStepCharge.Current1 is 1 here 5. Converting from those enums needs a mapping by name,
      /// not a cast.
      /// </summary>
      public enum ChargeStep 
      {
          /// <summary>
          /// The StepInit, StepCurrent and StepCutoff keys are reused by DischargeStep.
          /// </summary>
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepInit")]
          Init = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepMaxCurrent")]
          MaxCurrent = 1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepGassingVoltage")]
          GassingVoltage = 2,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepFloatVoltage")]
          FloatVoltage = 3,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepCurrent")]
          Current = 4,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepCurrent1")]
          Current1 = 5,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepCurrent2")]
          Current2 = 6,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepCurrent3")]
          Current3 = 7,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepCutoff")]
          Cutoff = 8
      };
      #endregion
      #region DischargeStep
      /// <summary>
      /// Init 0, Current 1 and Cutoff 2 match the numbers in TimedCharge, WithVoltageCutoff,
      /// WithdTdt and WithdVdt, so a cast between these enums keeps the meaning.
      /// </summary>
      public enum DischargeStep 
      {
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepInit")]
          Init = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepCurrent")]
          Current = 1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StepCutoff")]
          Cutoff = 2
      };
      #endregion
      #region FastLeadAcid
      /// <summary>
      /// Carries no Translation attributes; the labeled ChargeStep members of the same names use
      /// the same numbers 0 to 3.
      /// </summary>
      public enum FastLeadAcidState 
      {
          Init = 0,
          MaxCurrent = 1,
          GassingVoltage = 2,
          FloatVoltage = 3
      };
      #endregion
      #region FloatLeadAcid
      /// <summary>
      /// FloatVoltage is 1 here but 3 in ChargeStep, so a cast to ChargeStep yields MaxCurrent.
      /// </summary>
      public enum FloatLeadAcidState 
      {
          Init = 0,
          FloatVoltage = 1
      };
      #endregion
      #region HostCommand
      /// <summary>
      /// Numbered implicitly from 0, so ResetFW is 0, LangUnit 1, FrictionCalib 4, StartNormal 6
      /// and GetSwitchState 13. Inserting or reordering a member shifts every later number and with
      /// it the ControlMode members built from them.
      /// </summary>
      public enum HostCommand
      {
          ResetFW = 0,
          LangUnit,
          StartCalib,
          VersionFW,
          FrictionCalib,
          CopyFrictionLUT,
          StartNormal,
          App8960Closing,
          OverwriteFrictionLUT,
          DeviceID,
          FeatureKeys,
          RevisionNumber,
          GetLangUnit,
          GetSwitchState
      };
      #endregion
      /// <summary>
      /// One member only; DEFAULT_HT_TYPE uses it.
      /// </summary>
      public enum HydraulicTurbineType 
      {
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "HTTypeTypical")]
          Typical = 0
      };
      #region KnobControl
      /// <summary>
      /// CommandKnob and CommandInput share numbers 1 and 2 and translation keys with
      /// SliderControl; only member 0 differs, Knob here versus Slider there.
      /// </summary>
      public enum KnobControl 
      {
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ControlKnob")]
          Knob = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ControlCommandKnob")]
          CommandKnob =  1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ControlCommandInput")]
          CommandInput = 2
      };
      #endregion
      #region LoadType
      /// <summary>
      /// Explicit values 0 to 13, and Command8960.SetupLoadCmd mirrors every member, so a value
      /// here converts one-to-one to a setup load code.
      /// </summary>
      public enum LoadType 
      {
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeTorque2Quad")]
          Torque2Quad = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeSpeedCW")]
          PrimeMoverCW = 1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeSpeedCCW")]
          PrimeMoverCCW = 2,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeCSpeedCW")]
          CSPrimeMoverCW = 3,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeCSpeedCCW")]
          CSPrimeMoverCCW = 4,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeCTPrimeMoverCW")]
          CTPrimeMoverCW = 5,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeCTPrimeMoverCCW")]
          CTPrimeMoverCCW = 6,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeSpeed4Quad")]
          Speed4Quad = 7,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeMechanicalLoad")]
          MechanicalLoad = 8,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeSpeedSweep")]
          SpeedSweep = 9,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeTorqueSweep")]
          TorqueSweep = 10,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeWindTurbine")]
          WindTurbine = 11,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeHydraulicTurbine")]
          HydraulicTurbine = 12,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeBicycle")]
          Bicycle = 13

      };
      #endregion
      #region MechanicalLoadType
      /// <summary>
      /// UserDefined is 6; the DEFAULT_ML friction constants cover only members 0, 3 and 5.
      /// </summary>
      public enum MechanicalLoadType 
      {
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "MLTypeFlyWheel")]
          FlyWheel = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "MLTypeFan")]
          Fan = 1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "MLTypeGrinder")]
          Grinder = 2,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "MLTypeConveyor")]
          Conveyor = 3,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "MLTypeCalender")]
          Calender = 4,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "MLTypeCrane")]
          Crane = 5,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "MLTypeUserDefined")]
          UserDefined = 6
      };
      #endregion
      #region Power Enum
      /// <summary>
      /// Stop 0, Start 1 and NoChange 2; unlike most enums here it carries no Translation
      /// attributes.
      /// </summary>
      public enum Power 
      {
        Stop=0, 
        Start,
        NoChange
      };
      #endregion
      #region EMS_POWER_SUPPLY_TYPE
      /// <summary>
      /// Enum for the power supply type.
      /// </summary>
      public enum PowerSupplyType 
      { 
          /// <summary>
          /// Explicit values 0 to 17; Command8960.SetupSourceCmd has a member for each one, taking
          /// the number from here, so renumbering flows through to it.
          /// </summary>
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeVoltage")]
          Voltage = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeVoltagePlus")]
          VoltagePlus = 1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeVoltageNeg")]
          VoltageNeg = 2,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeCurrent")]
          Current=3,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeCurrentPlus")]
          CurrentPlus = 4,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeCurrentNeg")]
          CurrentNeg = 5, 
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeACPowerSource")]
          ACPowerSource = 6, 
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeACPowerSource50Hz")]
          ACPowerSource50Hz = 7,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeACPowerSource60Hz")]
          ACPowerSource60Hz = 8,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeFloatLeadAcid")]
          FloatLeadAcid = 9,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeFastLeadAcid")]
          FastLeadAcid = 10,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeVoltageCutOff")]
          VoltageCutOff = 11,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeTimedCharge")]
          TimedCharge = 12,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeWithdVdt")]
          WithdVdt = 13,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeWithdTdt")]
          WithdTdt = 14,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeThreeStepCharge")]
          ThreeStepCharge = 15,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeDischarger")]
          Discharger = 16,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "TypeSolarPanel")]
          SolarPanel = 17,
      };
      #endregion
      #region Pulle Ratio Enum
      public enum PulleyRatio { 
          /// <summary>
          /// Numbered implicitly: _24_12 is 0, _24_24 is 1 and _24_32 is 2, numbers PulleyRatioMode
          /// copies.
          /// </summary>
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "PulleyRatio2412")]
          _24_12=0, 
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "PulleyRatio2424")]
          _24_24, 
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "PulleyRatio2432")]
          _24_32
      };
      #endregion
      #region LVDC_8960_SLIDER_CONTROL
      /// <summary>
      /// Enum for the slider control.
      /// </summary>
      public enum SliderControl 
      { 
          /// <summary>
          /// Uses the same ControlCommandKnob and ControlCommandInput keys as KnobControl's members
          /// 1 and 2.
          /// </summary>
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ControlSlider")]
          Slider = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ControlCommandKnob")]
          CommandKnob = 1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ControlCommandInput")]
          CommandInput = 2 
      };
      #endregion
      #region StopParameters
      public enum StopParameter 
      {
          /// <summary>
          /// Values 0 to 12; each of the first twelve names a stop limit that has a DEFAULT
          /// constant above, for example FlaCCurrent and DEFAULT_FLA_C_CURRENT, while
          /// ThermistorDisconnected has no matching constant.
          /// </summary>
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopFlaCCurrent")]
          FlaCCurrent = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopCvVoltageCutoff")]
          CvVoltageCutoff = 1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopCvTco")]
          CvTco = 2,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopTcTco")]
          TcTco = 3,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopTcTimeLimit")]
          TcTimeLimit = 4,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopDVTco")]
          DVTco = 5,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopDVdV")]
          DVdV = 6,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopDTTco")]
          DTTco = 7,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopDTdT")]
          DTdT = 8,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopTscTco")]
          TscTco = 9,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopDisDuration")]
          DisDuration = 10,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopDisVoltageCutoff")]
          DisVoltageCutoff = 11,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "StopThermistorDisconnected")]
          ThermistorDisconnected = 12
      };
      #endregion
      #region ThermistorType
      public enum ThermistorType 
      {
          /// <summary>
          /// None is 0; the defaults above choose T1 for the battery and None otherwise.
          /// </summary>
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ThermistorNone")]
          None = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ThermistorT1")]
          T1 = 1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ThermistorT2")]
          T2 = 2,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "ThermistorT3")]
          T3 = 3
      };
      #endregion
      #region ThreeStepCharge
      public enum ThreeStepCharge 
      {
          /// <summary>
          /// Current1 to Current3 are 1 to 3 and Cutoff 4 here, whereas ChargeStep places the same
          /// steps at 5 to 8.
          /// </summary>
          Init = 0,
          Current1 = 1,
          Current2 = 2,
          Current3 = 3,
          Cutoff = 4
      };
      #endregion
      #region TimedCharge
      public enum TimedCharge 
      {
          /// <summary>
          /// Same layout as DischargeStep, WithVoltageCutoff, WithdTdt and WithdVdt: Init 0,
          /// Current 1, Cutoff 2.
          /// </summary>
          Init = 0,
          Current = 1,
          Cutoff = 2
      };
      #endregion
      #region WindTurbineType
      public enum WindTurbineType 
      {
          /// <summary>
          /// Typical, the default, is 0; Typical2 and Typical3 follow at 1 and 2.
          /// </summary>
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "WTTypeTypical")]
          Typical = 0,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "WTTypeTypical2")]
          Typical2 = 1,
          [Translation("RaltaLia.GarmeTec.LVEmsCommon.Resources.Translation.Strings", "WTTypeTypical3")]
          Typical3 = 2
      };
      #endregion
      #region WithVoltageCutoff
      public enum WithVoltageCutoff 
      {
          /// <summary>
          /// Identical numbers to TimedCharge, so the two can be cast between.
          /// </summary>
          Init = 0,
          Current=1,
          Cutoff = 2
      };
      #endregion
      #region WithdTdt
      public enum WithdTdt 
      {
          /// <summary>
          /// Identical numbers to TimedCharge.
          /// </summary>
          Init = 0,
          Current = 1,
          Cutoff = 2
      };
      #endregion
      #region WithdVdt
      public enum WithdVdt 
      {
          /// <summary>
          /// Identical numbers to TimedCharge.
          /// </summary>
          Init = 0,
          Current = 1,
          Cutoff = 2
      };
      #endregion
      #region Command8960
      /// <summary>
      /// The source and load codes of the setup frame: PowerSupplyType and LoadType under the
      /// names the controller gives them.
      /// </summary>
      public class Command8960
      {
          /// <summary>
          /// Each member takes its number from PowerSupplyType, so casting a PowerSupplyType
          /// through int gives the member here with the same meaning; only the names differ, such
          /// as Current becoming DCSupply20kW and VoltageCutOff becoming VoltageWithCutoff.
          /// </summary>
          public enum SetupSourceCmd
          {
              DCSupply = PowerSupplyType.Voltage,
              DCSupplyPlus = PowerSupplyType.VoltagePlus,
              DCSupplyNeg = PowerSupplyType.VoltageNeg,
              DCSupply20kW = PowerSupplyType.Current,
              DCSupply20kWPlus = PowerSupplyType.CurrentPlus,
              DCSupply20kWNeg = PowerSupplyType.CurrentNeg,
              ACSource = PowerSupplyType.ACPowerSource,
              AC50Hz = PowerSupplyType.ACPowerSource50Hz,
              AC60Hz = PowerSupplyType.ACPowerSource60Hz,
              FloatingLeadAcid = PowerSupplyType.FloatLeadAcid,
              FastLeadAcid = PowerSupplyType.FastLeadAcid,
              VoltageWithCutoff = PowerSupplyType.VoltageCutOff,
              TimedCharge = PowerSupplyType.TimedCharge,
              WithdVdt = PowerSupplyType.WithdVdt,
              WithdTdt = PowerSupplyType.WithdTdt,
              ThreeStepCharge = PowerSupplyType.ThreeStepCharge,
              Discharger = PowerSupplyType.Discharger,
              SolarPanel = PowerSupplyType.SolarPanel
          };

          public enum SetupLoadCmd
          {
              /// <summary>
              /// Mirrors LoadType in the same way, renaming MechanicalLoad to MachineLoad and
              /// Bicycle to BikeIncline.
              /// </summary>
              Torque2Quad = LoadType.Torque2Quad,
              PrimeMoverCW = LoadType.PrimeMoverCW,
              PrimeMoverCCW = LoadType.PrimeMoverCCW,
              CSPrimeMoverCW = LoadType.CSPrimeMoverCW,
              CSPrimeMoverCCW = LoadType.CSPrimeMoverCCW,
              CTPrimeMoverCW = LoadType.CTPrimeMoverCW,
              CTPrimeMoverCCW = LoadType.CTPrimeMoverCCW,
              Speed4Quad = LoadType.Speed4Quad,
              MachineLoad = LoadType.MechanicalLoad,
              SpeedSweep = LoadType.SpeedSweep,
              TorqueSweep = LoadType.TorqueSweep,
              WindTurbine = LoadType.WindTurbine,
              HydraulicTurbine = LoadType.HydraulicTurbine,
              BikeIncline = LoadType.Bicycle
          };
      }
      #endregion
      #region ControlMode
      /// <summary>
      /// First byte of an 8960 frame: the control mode of a setup frame (ClosedLoop is 2, the
      /// command input, as in the DLL's ControlMode) or a HostCommand under the controller's name.
      /// </summary>
      public enum ControlMode
      {
          /// <summary>
          /// ClosedLoop is the only literal; the others take HostCommand numbers: Command 1,
          /// RegisterFriction 4, CopyDefaultFriction 5, StartPowerSupply 6, ClosePowerSupply 7,
          /// OverwriteFrictionLUT 8, Switch 13. ClosedLoop's 2 is also HostCommand.StartCalib's
          /// number, so the value alone does not tell those two apart.
          /// </summary>
          ClosedLoop = 2,
          Command = HostCommand.LangUnit,
          RegisterFriction = HostCommand.FrictionCalib,
          CopyDefaultFriction = HostCommand.CopyFrictionLUT,
          StartPowerSupply = HostCommand.StartNormal,
          ClosePowerSupply = HostCommand.App8960Closing,
          OverwriteFrictionLUT = HostCommand.OverwriteFrictionLUT,
          Switch = HostCommand.GetSwitchState
      };
      #endregion
      #region PulleyRatioMode
      /// <summary>
      /// PulleyRatio as speed ratios: 24/12 is 2:1, 24/24 is 1:1 and 24/32 is 3:4.
      /// </summary>
      public enum PulleyRatioMode
      {
          /// <summary>
          /// Numbers follow PulleyRatio, so a cast between the two enums keeps the same ratio.
          /// </summary>
          Ratio_2_1 = PulleyRatio._24_12,
          Ratio_1_1 = PulleyRatio._24_24,
          Ratio_3_4 = PulleyRatio._24_32
      };
      #endregion
      #endregion

  }

}
