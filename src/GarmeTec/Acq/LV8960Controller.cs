/*
 * Drives one 8960 module either as a programmable source (DC, AC, battery charge and discharge
 * profiles, solar panel) or as a mechanical load (fixed torque or speed, sweeps, and emulated
 * machine, wind turbine, hydraulic turbine and bike), with loadSwitch choosing the side. Setters
 * clamp or store set-points. Refresh8960 turns them into voltage and current or speed and torque
 * targets through CalculSourceParameter or CalculLoadParameter, then queues a request whose
 * 12-byte body Build8960Cmd encodes. ConvertData decodes the 15-byte measurement frame and keeps
 * the running means that move the charge profiles between steps, while ConvertInstantData supplies
 * speed and generator torque to the emulated loads. For those loads a 50 ms timer derives torque
 * from the last speed and integrates the speed target that Ask8960Speed queues, and every command
 * goes out through data8960Receiver.AddCommand8960.
 */
#region Encoding ISO-8859-1
using System;
using System.Windows.Forms;
using System.Timers;
using RaltaLia.GarmeTec.LVEmsCommon;
using static RaltaLia.GarmeTec.LVEmsCommon.LVEms8960;
using RaltaLia.GarmeTec.MainWindow;
using System.Management;
using System.Diagnostics;
using System.Threading;
using RaltaLia.Settings;
using RaltaLia.Instruments;
#endregion

/******************************************************************************
 * Description:
 * 
 * This class contains all necessary methods to communicate with the 
 * 8960 module.
 ******************************************************************************/
namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Its fields are shared by the caller's thread and the handlers of two System.Timers.Timer
    /// objects, whose Elapsed events are raised on thread-pool threads.
    /// </summary>
    class LV8960Controller : LVEmsInstrumentController
    {
        #region Internal Variables
        /// <summary>
        /// Build8960Cmd writes the numeric value of this enum as byte 2 of the command frame, so
        /// the order of the members is part of what the module receives. SolarPanel is selected for
        /// the solar source, which assigns no voltage or current set-point.
        /// </summary>
        public enum ParameterType
        {
            Voltage,
            Current,
            ACVoltage,
            Torque,
            Speed,
            SolarPanel
        }
        /// <summary>
        /// Steps of the speed sweep in CalculLoadParameter: Init waits for the power state Start,
        /// Process ramps the speed step by step, and Stop requests power off and flags the end of
        /// the sweep.
        /// </summary>
        public enum SpeedSweep
        {
            Init = 0,
            Process,
            Stop,
        };
        /// <summary>
        /// Same three steps for the torque sweep, which ramps torque instead of speed and uses its
        /// own step timing.
        /// </summary>
        public enum TorqueSweep
        {
            Init = 0,
            Process,
            Stop,
        };
        /// <summary>
        /// Optional; while it is null both sweeps run without recording their data points.
        /// </summary>
        IDataTableProxy iDataTableProxy;
        /// <summary>
        /// Holds the command queue for the module; every command built in this class is queued
        /// through its AddCommand8960, and it also receives error and end-of-sweep notices.
        /// </summary>
        LV8960Receiver data8960Receiver;

        // Paramters
        int _8960ControlMode;
        /// <summary>
        /// Integer value of Command8960.SetupSourceCmd used while loadSwitch is false; it is sent
        /// as byte 1 of the command frame.
        /// </summary>
        int _8960PowerSupplyType;
        /// <summary>
        /// Integer value of Command8960.SetupLoadCmd used while loadSwitch is true; it is also sent
        /// as byte 1, in place of the source type.
        /// </summary>
        int _8960LoadType;
        /// <summary>
        /// Gates recording in the speed sweep only; the torque sweep records whenever
        /// iDataTableProxy is set.
        /// </summary>
        YesNo _8960RecordData;
        /// <summary>
        /// Chooses between lutT1 and lutT2 when ConvertData turns the raw thermistor reading into
        /// liveTemperature.
        /// </summary>
        ThermistorType _8960ThermistorType = ThermistorType.T1;
        /// <summary>
        /// One-shot power request: Build8960Cmd sends it as byte 3 and then resets it to NoChange,
        /// so a start or stop appears in one built frame only.
        /// </summary>
        Power _8960Power;
        /// <summary>
        /// Persistent on/off state. Update8960OpStatus copies it back into _8960Power to resend it,
        /// and the sweep starts and the thermistor error checks read it.
        /// </summary>
        Power powerBtnState;

        // Limit Values
        const float VOLTAGE_LIMIT = 150f;
        /// <summary>
        /// Current setters clamp to plus or minus this value. The voltage-controlled source modes
        /// send a literal current of 5, which equals it.
        /// </summary>
        const float CURRENT_LIMIT = 5f;
        /// <summary>
        /// Bounds the AC source offset to the range -1000 to 1000.
        /// </summary>
        const int OFFSET_LIMIT = 1000;
        /// <summary>
        /// Frequency setter range is 10 to 100 inclusive, so 5 becomes 10 and 120 becomes 100.
        /// </summary>
        const int FREQUENCY_LIMIT_MIN = 10;
        const int FREQUENCY_LIMIT_MAX = 100;
        /// <summary>
        /// Bounds the speed setters and sets the span of the speed code in Build8960Cmd, where
        /// -2500 maps to 0 and +2500 to 4096.
        /// </summary>
        const int SPEED_LIMIT = 2500;
        /// <summary>
        /// Bounds the torque setters and sets the span of the torque code in Build8960Cmd, where -3
        /// maps to 0 and +3 to 4096. It is also the full-scale torque that CalculMLTorqueFromSpeed
        /// applies to curve percentages.
        /// </summary>
        const int TORQUE_LIMIT = 3;
        /// <summary>
        /// A temperature at or below this value is treated by the charge profiles as a disconnected
        /// thermistor.
        /// </summary>
        const float TEMP_MIN = 19.13f;

        // Dc Voltage Definitions
        float voltageValue;
        /// <summary>
        /// Range is 0 to VOLTAGE_LIMIT, enforced by Set8960VoltagePlus.
        /// </summary>
        float voltagePlusValue;
        /// <summary>
        /// Range is -VOLTAGE_LIMIT to 0, enforced by Set8960VoltageNeg.
        /// </summary>
        float voltageNegValue;
        // Dc Current Definitions
        float currentValue;
        float currentPlusValue;
        float currentNegValue;
        // AC Source Definitions
        float acSourceVoltageValue;
        int acSourceOffsetValue;
        int acSourceFrequencyValue;
        /// <summary>
        /// Unlike acSourceVoltageValue, the two fixed-frequency AC voltages are stored without
        /// clamping.
        /// </summary>
        float ac50VoltageValue;
        float ac60VoltageValue;
        // Floating Lead Acid Definitions
        float floFloatVoltage = 13.8f;
        // Fast Lead Acid Definitions
        float flaMaxCurrent = 0.92f;
        /// <summary>
        /// Fast lead-acid leaves MaxCurrent once meanVoltage reaches this value, then holds it as a
        /// voltage set-point until meanCurrent falls to flaCCurrent.
        /// </summary>
        float flaGassingVoltage = 14.4f;
        float flaCCurrent = 0.23f;
        float flaFloatVoltage = 13.8f;
        // Voltage With Cutoff Definitions
        float cvCurrent = 0.1f;
        float cvVoltageCutoff = 14.5f;
        /// <summary>
        /// Each profile's Tco limit is compared with meanTemperature, the mean over a window of 180
        /// samples, and not with the live reading.
        /// </summary>
        float cvTco = 50f;
        // Timed Charge Definitions
        float tcCurrent = 0.2f;
        /// <summary>
        /// Hours. TimedCharge compares it as tcTimeLimit * 3600 against elapsed seconds, so the
        /// default 15 allows 54000 s.
        /// </summary>
        float tcTimeLimit = 15f;
        float tcTco = 50f;
        // WithdVdt Definitions
        float dVCurrent = 1f;
        /// <summary>
        /// Allowed drop of meanVoltage below its running maximum. A peak of 14.60 followed by a
        /// mean of 14.53 gives -0.07, which is below -0.065 and triggers cutoff.
        /// </summary>
        float dVdV = 0.065f;
        float dVTco = 50f;
        // WithdTdt Definitions
        float dTCurrent = 1f;
        /// <summary>
        /// Compared with (meanTemperature - lastMeanTemperature) * 60 / meanDelay. A rise of 0.5
        /// over a 60 s window gives 0.5, which does not cut off.
        /// </summary>
        float dTdT = 0.85f;
        float dTTco = 50f;
        // Three-Step Charge Definitions
        float tscTco = 50f;
        float tscCurrent1 = 1f;
        float tscdT1 = 0.85f;
        float tscCurrent2 = 0.2f;
        /// <summary>
        /// Minutes; Current2 moves on when its elapsed time exceeds tscDuration2 * 60, so 1800 s by
        /// default.
        /// </summary>
        float tscDuration2 = 30f;
        float tscCurrent3 = 0.06f;
        // Discharger Definitions
        float disCurrent = 1f;
        /// <summary>
        /// Minutes; the default 60 stops the discharger after 3600 s.
        /// </summary>
        float disDuration = 60f;
        /// <summary>
        /// Compared with liveVoltage, the value from the latest frame, and not with a mean.
        /// </summary>
        float disVoltageCutoff = 9.8f;
        // Torque To Quadrant Definition
        float tqTorque2Quad = 0f;
        // Speed Prime Mover Definitions
        float spPrimeMoverCW = 0f;
        float spPrimeMoverCCW = 0f;
        // Speed Counter-Shunt Definitions
        float spCSPrimeMoverCW = 0f;
        float spCSPrimeMoverCCW = 0f;
        // Speed To Quadrant Definition
        float spSpeed4Quad = 0f;
        // Torque Prime Mover Definitions
        float tqCTPrimeMoverCW = 0f;
        float tqCTPrimeMoverCCW = 0f;
        // Solar Panel Definitions
        // A fraction of 1000 W/m², as Set8960SpeIrradiance stores it.
        float speIrradiance = 1f;
        int speNbrInSeries = 6;
        int speNbrInParallel = 30;
        // Machine load Definition
        float mlInertia = 0.01f;
        /// <summary>
        /// Rows of (speed percent, torque percent) with column 0 ascending. It stays null until
        /// Set8960MlTNCurve, and CalculMLTorqueFromSpeed dereferences it on every machine-load
        /// tick.
        /// </summary>
        float[,] mlTNCurve = null;
        // Speed Sweep Definitions
        float ssStartSpeed = 0f;
        float ssFinishSpeed = 1000f;
        float ssStepNumber = 25f;
        float ssStepTime = 5f;
        /// <summary>
        /// Seconds that the speed sweep holds ssStartSpeed before its first step; it has no setter.
        /// </summary>
        float ssInitTime = 15f;
        // Torque Sweep Definitions
        float tsStartTorque = 0f;
        float tsFinishTorque = 3f;
        float tsStepNumber = 25f;
        float tsStepTime = 5f;
        // Wind Turbine Profile Definition
        const float WT_RAY = 0.6f;
        /// <summary>
        /// Radius used for Typical3; the other wind types use WT_RAY.
        /// </summary>
        const float WT_RAY_PASSIVE = 0.36f;
        /// <summary>
        /// Measured speed is multiplied and measured torque divided by this ratio in ConvertData,
        /// and Build8960Cmd does the reverse, so the targets stay on the load side of the pulley.
        /// Its value is 2, 1 or 0.75.
        /// </summary>
        float pulleyRatio = 1f;
        WindTurbineType wtType;
        /// <summary>
        /// Changed by its setter and, in closed loop, by ConvertInstantData; each change recomputes
        /// sLimit, m and b.
        /// </summary>
        float wtWindSpeed = 12.5f;
        float wtAirDensity = 1.225f;
        float wtInertia = 0.02831f;
        float wtGearRatio = 1f;
        // Hydraulic Turbine Profile Definition
        HydraulicTurbineType htType;
        /// <summary>
        /// Full scale of the closed-loop vane speed input: raw 0 gives -htVaneSpeedMax and raw 4095
        /// gives +htVaneSpeedMax.
        /// </summary>
        float htVaneSpeedMax = 10f;
        /// <summary>
        /// Rate per second at which CalculVanePosition moves instantVanePosition.
        /// </summary>
        float htVaneSpeed = 0f;
        float htInertia = 0.3f;
        // Bike incline Profile Definition
        float biMass = 90f;
        /// <summary>
        /// Divided by 1000 in every formula that uses it, both for road speed and for the emulated
        /// inertia.
        /// </summary>
        float biWheelDiam = 700f;
        float biCoeffRoll = 0.01f;
        float biGearRatio = 18f;
        float biArea = 0.5f;
        float biDrag = 0.88f;
        float biAirDensity = 1.225f;
        float biWindSpeed = 0f;
        /// <summary>
        /// Divided by SP_RP (100) in CalculBiTorqueFromSpeed, so a value of 5 contributes 5 % of
        /// the weight as grade force.
        /// </summary>
        float biRoadGrade = 0f;
        /// <summary>
        /// Turned into torque as power * 60 / (2π|s|), or replaced by a flat 1000 when the speed is
        /// exactly zero.
        /// </summary>
        float biPowerRider = 150f;
        // Real Time Values
        FloatLeadAcidState floatStep;
        /// <summary>
        /// Starts at MaxCurrent, so a fast charge entered without StartInFirmware skips the Init
        /// settling windows.
        /// </summary>
        FastLeadAcidState flaStep = FastLeadAcidState.MaxCurrent;
        TimedCharge timedChargeStep;
        WithdVdt dVdtStep;
        WithdTdt dTdtStep;
        /// <summary>
        /// Starts at Current for the same reason; StartInFirmware sets it back to Init.
        /// </summary>
        WithVoltageCutoff cutOffStep = WithVoltageCutoff.Current;
        ThreeStepCharge threeStepChargeStep;
        /// <summary>
        /// Phase reported through Get8960ChargerStep; the discharger never updates it.
        /// </summary>
        ChargeStep chargeStep;
        DischargeStep dischargeStep;
        SpeedSweep speedSweepStep;
        TorqueSweep torqueSweepStep;

        /// <summary>
        /// Starts at Current, so a frame built before any Calcul call encodes a current-controlled
        /// target.
        /// </summary>
        ParameterType parameterType = ParameterType.Current;
        /// <summary>
        /// ipv and vpv hold the solar curve, 512 points indexed by diode voltage. vpv comes from
        /// CreateSolarPanelVoltage and ipv from CreateSolarPanelCurrent, and SetLookupSolarPanel
        /// encodes both.
        /// </summary>
        float[] ipv = new float[LOOKUP_8960_SIZE];
        float[] vpv = new float[LOOKUP_8960_SIZE];
        /// <summary>
        /// Encoded by SetLookup8960 as each value times 8192.
        /// </summary>
        float[] lookup = new float[LOOKUP_8960_SIZE];
        /// <summary>
        /// Latest decoded measurements. ConvertData refreshes voltage and current only in source
        /// mode, and speed and torque only in load mode.
        /// </summary>
        float liveVoltage;
        float liveCurrent;
        float liveTemperature;
        float liveTorque;
        float liveSpeed;
        /// <summary>
        /// Integrated gate opening, clamped to 0..100 by CalculVanePosition and exposed as
        /// VanePosition.
        /// </summary>
        float instantVanePosition;
        /// <summary>
        /// Torque from the module's instant frame, scaled from raw 0..4095 to -3..3; Ask8960Speed
        /// subtracts it from the emulated torque.
        /// </summary>
        float tGen;
        float instantSpeed;
        float instantTorque;
        /// <summary>
        /// Integrated speed target that Ask8960Speed sends; Set8960OpStatus clears it.
        /// </summary>
        float sum;
        System.Timers.Timer timerFirmwareLoop;
        /// <summary>
        /// True selects load mode and false selects source mode. It changes how frames are built
        /// and decoded, and whether the solar setters resend their tables.
        /// </summary>
        bool loadSwitch = true;
        /// <summary>
        /// Ticks (100 ns) between the last two firmware loop ticks, and 0 on the first tick after
        /// initTime is cleared.
        /// </summary>
        long deltaT;
        float lastTemperature;
        float meanTemperature = 0f;
        float sumTemperature = 0f;
        /// <summary>
        /// Mean of the previous window, kept for the temperature-rate tests of WithdTdt and
        /// ThreeStepCharge.
        /// </summary>
        float lastMeanTemperature = 0f;
        float meanVoltage = 0f;
        float sumVoltage = 0f;
        float meanCurrent = 0f;
        float sumCurrent = 0f;
        /// <summary>
        /// Sample count of the open mean window. ConvertData closes the window once the count
        /// reaches NB_ITERATION_FOR_MEAN.
        /// </summary>
        int iterationForMean = 0;
        long meanInitTime = 0;
        long meanNewTime = 0;
        /// <summary>
        /// Seconds between the last two window closings. The tick difference is integer-divided by
        /// 10000 first, so whole milliseconds are kept.
        /// </summary>
        double meanDelay = 0;
        /// <summary>
        /// While false, every charge step holds its state and no thermistor error is raised.
        /// SetReconnectedState(true) restores it only when the 20 s timer fires.
        /// </summary>
        bool reconnected = true;
        System.Timers.Timer timerDeconnection;
        /// <summary>
        /// Targets written by CalculSourceParameter or CalculLoadParameter and encoded by
        /// Build8960Cmd. A mode that does not assign one keeps its last value, as machine load does
        /// for speed and torque.
        /// </summary>
        float voltage;
        float current;
        float frequency;
        int offset;
        float torque;
        float speed;
        float inertia;
        /// <summary>
        /// Shared tick mark. The charge profiles and sweeps time themselves from it, and
        /// OnFirmwareLoopTick overwrites it on every tick to measure deltaT.
        /// </summary>
        long initTime;
        long newTime;
        float maxVoltage;
        /// <summary>
        /// Mean windows a charge profile still waits in Init. StartInFirmware sets it to 3 and
        /// ConvertData decrements it each time a window closes.
        /// </summary>
        int nbIteration;
        /// <summary>
        /// At one sample per frame, a window spans 180 frames; in the fast lead-acid Init step each
        /// frame counts 5, so a window spans 36 frames.
        /// </summary>
        const int NB_ITERATION_FOR_MEAN = 180;
        /// <summary>
        /// ConvertData decrements it on every frame, so after StartInFirmware sets 3 the discharger
        /// leaves Init after three frames.
        /// </summary>
        int nbIterationForDischarger;
        /// <summary>
        /// Seconds of discharge, reported by Get8960DischargerDuration; set to the full disDuration
        /// * 60 on either cutoff.
        /// </summary>
        double dischargerActivatedDuration;
        /// <summary>
        /// One-based number of the sweep step in progress; each recorded point advances it.
        /// </summary>
        int dataTableStep;
        /// <summary>
        /// Reason for the last cutoff or transition. StartInFirmware does not reset it.
        /// </summary>
        StopParameter stopParameter = StopParameter.TscTco;


        /// <summary>
        /// The three bytes are cached so that the parameterless Set8960LanguageAndUnits can rebuild
        /// its command.
        /// </summary>
        byte language8960;
        byte units8960;
        byte analogOutputN8960;
        #endregion
        #region IEEE solar panel V model
        /// <summary>
        /// Coefficients of the wind torque polynomial in CalculWTTorqueFromSpeed and of its
        /// derivative in CalculWTSlopeFromSpeed; the solar model does not use them.
        /// </summary>
        double A0 = 0.678617252 * Math.Pow(10, -12);
        double A1 = 0.337466353 * Math.Pow(10, -9);
        double A2 = 0.6231902399 * Math.Pow(10, -7);
        double A3 = 0.5094927083 * Math.Pow(10, -5);
        double A4 = 0.1497639313 * Math.Pow(10, -3);
        double A5 = 0.4904742461 * Math.Pow(10, -3);
        double A6 = 0.353303356 * Math.Pow(10, -1);

        /// <summary>
        /// Must not exceed LOOKUP_8960_SIZE, the length of ipv and vpv, which the solar loops index
        /// up to this count.
        /// </summary>
        const int NB_SOLAR_PANEL_POINTS = 512;
        const int LOOKUP_8960_SIZE = 512;
        /// <summary>
        /// Entry count of the friction table, and also the byte length of each half of the solar
        /// lookup command.
        /// </summary>
        const int LOOKUP_FRICTION_8960_SIZE = LOOKUP_8960_SIZE * 2;
        /// <summary>
        /// Upper end of the diode voltage swept by the solar model; point i uses SP_ECC1 * i / 511.
        /// </summary>
        const float SP_ECC1 = 0.539f;
        const float SP_ISC = 0.106f;
        const float SP_VT = 0.0257f;
        const float SP_I0 = 0.00000000008295f;
        /// <summary>
        /// Divides vd in the solar current model. The same value, 100, also serves as a percent
        /// scale and clamp for the vane position, the machine-load curve and the bike grade.
        /// </summary>
        const float SP_RP = 100;
        /// <summary>
        /// Multiplies the point's current to give the drop subtracted from vd in
        /// CreateSolarPanelVoltage.
        /// </summary>
        const float SP_RS = 0.35f;
        #endregion
        #region IEEE WT Cq
        /// <summary>
        /// Rows of (ratio, coefficient) at steps of 0.2 from 0 to 16.2, so a ratio maps to row
        /// ratio * 5; CalculWTTorqueFromSpeed interpolates between that row and the next.
        /// </summary>
        float[,] Cq =
            {
                    {0,0.006f},
                    {0.2f,0.006f},
                    {0.4f,0.006f},
                    {0.6f,0.006f},
                    {0.8f,0.006f},
                    {1,0.006f},
                    {1.2f,0.006f},
                    {1.4f,0.006f},
                    {1.6f,0.006f},
                    {1.8f,0.0062f},
                    {2,0.0064f},
                    {2.2f,0.0068f},
                    {2.4f,0.008f},
                    {2.6f,0.0095f},
                    {2.8f,0.0114f},
                    {3,0.0137f},
                    {3.2f,0.0166f},
                    {3.4f,0.0197f},
                    {3.6f,0.0228f},
                    {3.8f,0.0268f},
                    {4,0.0313f},
                    {4.2f,0.0371f},
                    {4.4f,0.045f},
                    {4.6f,0.0543f},
                    {4.8f,0.0625f},
                    {5,0.0674f},
                    {5.2f,0.0708f},
                    {5.4f,0.0716f},
                    {5.6f,0.0723f},
                    {5.8f,0.0721f},
                    {6,0.0715f},
                    {6.2f,0.071f},
                    {6.4f,0.07f},
                    {6.6f,0.0689f},
                    {6.8f,0.0678f},
                    {7,0.0666f},
                    {7.2f,0.0653f},
                    {7.4f,0.0638f},
                    {7.6f,0.0622f},
                    {7.8f,0.0608f},
                    {8,0.0594f},
                    {8.2f,0.0577f},
                    {8.4f,0.0562f},
                    {8.6f,0.0547f},
                    {8.8f,0.0531f},
                    {9,0.0514f},
                    {9.2f,0.0499f},
                    {9.4f,0.0482f},
                    {9.6f,0.0466f},
                    {9.8f,0.045f},
                    {10,0.0434f},
                    {10.2f,0.0418f},
                    {10.4f,0.0403f},
                    {10.6f,0.0387f},
                    {10.8f,0.0372f},
                    {11,0.0355f},
                    {11.2f,0.0341f},
                    {11.4f,0.0327f},
                    {11.6f,0.0311f},
                    {11.8f,0.0297f},
                    {12,0.0283f},
                    {12.2f,0.0269f},
                    {12.4f,0.0254f},
                    {12.6f,0.024f},
                    {12.8f,0.0224f},
                    {13,0.0214f},
                    {13.2f,0.0198f},
                    {13.4f,0.0184f},
                    {13.6f,0.0172f},
                    {13.8f,0.0158f},
                    {14,0.0143f},
                    {14.2f,0.013f},
                    {14.4f,0.0117f},
                    {14.6f,0.0105f},
                    {14.8f,0.0093f},
                    {15,0.0081f},
                    {15.2f,0.0069f},
                    {15.4f,0.0057f},
                    {15.6f,0.0044f},
                    {15.8f,0.0031f},
                    {16,0.0018f},
                    {16.2f,0f}
                };
        #endregion
        #region Constructor
        /// <summary>
        /// Builds vpv (and a provisional, unscaled ipv) and creates both timers without starting
        /// them. StartInFirmware starts the 50 ms loop and SetReconnectedState starts the 20 s
        /// timer.
        /// </summary>
        public LV8960Controller(LVAcqEmsDaiDataReceiver dr, LV8960Receiver dr2)
            : base()
        {
            instrument = LVEmsGlobal.Instrument._8960Ctrl;
            this.dataReceiver = dr;
            this.data8960Receiver = dr2;
            CreateSolarPanelVoltage();
            timerFirmwareLoop = new System.Timers.Timer();
            timerFirmwareLoop.Interval = 50;
            timerFirmwareLoop.Elapsed += new ElapsedEventHandler(this.OnFirmwareLoopTick);
            timerDeconnection = new System.Timers.Timer();
            timerDeconnection.Interval = 20000;
            timerDeconnection.Elapsed += new ElapsedEventHandler(this.OnDeconnexionTick);
        }
        public void SetIDataTableProxy(RaltaLia.Instruments.IDataTableProxy i)
        {
            iDataTableProxy = i;
        }
        public void Set8960ControlMode(int controlMode)
        {
            _8960ControlMode = controlMode;
        }
        public void Set8960PulleyRatio(int pRatioMode)
        {

            // Any other mode value leaves the previous ratio in place.
            switch (pRatioMode)
            {
                case (int)PulleyRatioMode.Ratio_2_1:
                    pulleyRatio = 2;
                    break;
                case (int)PulleyRatioMode.Ratio_1_1:
                    pulleyRatio = 1;
                    break;
                case (int)PulleyRatioMode.Ratio_3_4:
                    pulleyRatio = 0.75f;
                    break;
            }
        }

        public int PowerSupplyType
        {
            get { return _8960PowerSupplyType; }
            set
            {
                _8960PowerSupplyType = value;
                // Selecting the solar panel queues the current ipv and vpv tables right away,
                // whatever loadSwitch is.
                if (value == (int)Command8960.SetupSourceCmd.SolarPanel)
                {
                    SetLookupSolarPanel();
                }
            }
        }

        public int LoadType
        {
            get { return _8960LoadType; }
            set
            {
                _8960LoadType = value;
                // Clearing initTime makes the next firmware loop tick start with deltaT = 0
                // instead of timing across the change of load.
                initTime = 0;
            }
        }

        public void Set8960RecordData(YesNo recordData)
        {
            _8960RecordData = recordData;
        }

        public ThermistorType ThermistorType
        {
            get { return _8960ThermistorType; }
            set
            {
                _8960ThermistorType = value;
            }
        }
        #region Operation Status functions
        public void Set8960OpStatus(int operationStatus)
        {
            // Any non-zero status counts as start.
            _8960Power = (operationStatus == 0) ? Power.Stop : Power.Start;
            powerBtnState = _8960Power;
            // Both possible results pass this test, so every call clears the integrated speed and
            // the instant readings, and a restarted load begins from rest.
            if (powerBtnState == Power.Stop || powerBtnState == Power.Start)
            {
                sum = 0;
                instantSpeed = 0;
                instantTorque = 0;
                tGen = 0;
            }
        }

        public Power Get8960OpStatus()
        {
            return powerBtnState;
        }

        public void Update8960OpStatus()
        {
            // Re-arms the one-shot power request so that the next built frame repeats the last
            // start or stop.
            _8960Power = powerBtnState;
        }
        #endregion
        #region Source Set Functions

        public void Set8960Voltage(float value)
        {
            // Clamps to plus or minus VOLTAGE_LIMIT: 200 becomes 150 and -200 becomes -150.
            if (value > VOLTAGE_LIMIT)
            {
                voltageValue = VOLTAGE_LIMIT;
            }
            else if (value < -VOLTAGE_LIMIT)
            {
                voltageValue = -VOLTAGE_LIMIT;
            }
            else
            {
                voltageValue = value;
            }
        }

        public void Set8960VoltagePlus(float value)
        {
            // Clamps to 0..150, so a negative request becomes 0.
            if (value > VOLTAGE_LIMIT)
            {
                voltagePlusValue = VOLTAGE_LIMIT;
            }
            else if (value < 0)
            {
                voltagePlusValue = 0;
            }
            else
            {
                voltagePlusValue = value;
            }
        }

        public void Set8960VoltageNeg(float value)
        {
            // Clamps to -150..0, so a positive request becomes 0.
            if (value < -VOLTAGE_LIMIT)
            {
                voltageNegValue = -VOLTAGE_LIMIT;
            }
            else if (value > 0)
            {
                voltageNegValue = 0;
            }
            else
            {
                voltageNegValue = value;
            }
        }

        public void Set8960Current(float value)
        {
            // Clamps to plus or minus CURRENT_LIMIT: 7 becomes 5.
            if (value > CURRENT_LIMIT)
            {
                currentValue = CURRENT_LIMIT;
            }
            else if (value < -CURRENT_LIMIT)
            {
                currentValue = -CURRENT_LIMIT;
            }
            else
            {
                currentValue = value;
            }
        }

        public void Set8960CurrentPlus(float value)
        {
            // Clamps to 0..5.
            if (value > CURRENT_LIMIT)
            {
                currentPlusValue = CURRENT_LIMIT;
            }
            else if (value < 0)
            {
                currentPlusValue = 0;
            }
            else
            {
                currentPlusValue = value;
            }
        }

        public void Set8960CurrentNeg(float value)
        {
            // Clamps to -5..0.
            if (value < -CURRENT_LIMIT)
            {
                currentNegValue = -CURRENT_LIMIT;
            }
            else if (value > 0)
            {
                currentNegValue = 0;
            }
            else
            {
                currentNegValue = value;
            }
        }

        public void Set8960ACSourceVoltage(float value)
        {
            if (value > VOLTAGE_LIMIT)
            {
                acSourceVoltageValue = VOLTAGE_LIMIT;
            }
            else if (value < -VOLTAGE_LIMIT)
            {
                acSourceVoltageValue = -VOLTAGE_LIMIT;
            }
            else
            {
                acSourceVoltageValue = value;
            }
        }

        public void Set8960ACSourceOffset(int value)
        {
            // Clamps to -1000..1000; the value is sent unchanged as bytes 10 and 11 of the frame.
            if (value > OFFSET_LIMIT)
            {
                acSourceOffsetValue = OFFSET_LIMIT;
            }
            else if (value < -OFFSET_LIMIT)
            {
                acSourceOffsetValue = -OFFSET_LIMIT;
            }
            else
            {
                acSourceOffsetValue = value;
            }
        }

        public void Set8960ACSourceFrequency(int value)
        {
            if (value > FREQUENCY_LIMIT_MAX)
            {
                acSourceFrequencyValue = FREQUENCY_LIMIT_MAX;
            }
            else if (value < FREQUENCY_LIMIT_MIN)
            {
                acSourceFrequencyValue = FREQUENCY_LIMIT_MIN;
            }
            else
            {
                acSourceFrequencyValue = value;
            }
        }

        public void Set8960AC50Voltage(float value)
        {
            // Stored without clamping; the fixed-frequency modes send it with frequency 50 or 60.
            ac50VoltageValue = value;
        }

        public void Set8960AC60Voltage(float value)
        {
            ac60VoltageValue = value;
        }
        #endregion
        #region Charge Set Functions

        /// <summary>
        /// The charge profile values are stored unclamped and take effect when the next Refresh8960
        /// runs CalculSourceParameter.
        /// </summary>
        public void Set8960FloFloatVoltage(float value)
        {
            floFloatVoltage = value;
        }

        public void Set8960FlaMaxCurrent(float value)
        {
            flaMaxCurrent = value;
        }

        public void Set8960FlaGassingVoltage(float value)
        {
            flaGassingVoltage = value;
        }

        public void Set8960FlaCCurrent(float value)
        {
            flaCCurrent = value;
        }

        public void Set8960FlaFloatVoltage(float value)
        {
            flaFloatVoltage = value;
        }

        public void Set8960CvCurrent(float value)
        {
            cvCurrent = value;
        }

        public void Set8960CvCutoffVoltage(float value)
        {
            cvVoltageCutoff = value;
        }

        public void Set8960CvTCO(float value)
        {
            cvTco = value;
        }

        public void Set8960TcCurrent(float value)
        {
            tcCurrent = value;
        }

        public void Set8960TcTimeLimit(float value)
        {
            tcTimeLimit = value;
        }

        public void Set8960TcTCO(float value)
        {
            tcTco = value;
        }

        public void Set8960DVCurrent(float value)
        {
            dVCurrent = value;
        }

        public void Set8960DVdV(float value)
        {
            dVdV = value;
        }

        public void Set8960DVTCO(float value)
        {
            dVTco = value;
        }

        public void Set8960DTCurrent(float value)
        {
            dTCurrent = value;
        }

        public void Set8960DTdT(float value)
        {
            dTdT = value;
        }

        public void Set8960DTTCO(float value)
        {
            dTTco = value;
        }

        public void Set8960TscTCO(float value)
        {
            tscTco = value;
        }

        public void Set8960TscCurrent1(float value)
        {
            tscCurrent1 = value;
        }

        public void Set8960TscdT1(float value)
        {
            tscdT1 = value;
        }

        public void Set8960TscCurrent2(float value)
        {
            tscCurrent2 = value;
        }

        public void Set8960TscDuration2(float value)
        {
            tscDuration2 = value;
        }

        public void Set8960TscCurrent3(float value)
        {
            tscCurrent3 = value;
        }

        public void Set8960DisCurrent(float value)
        {
            disCurrent = value;
        }

        public void Set8960DisDuration(float value)
        {
            disDuration = value;
        }

        public void Set8960DisCutoffVoltage(float value)
        {
            disVoltageCutoff = value;
        }
        #endregion
        #region Load Set Functions

        public void Set8960TqTorque2Quad(float value)
        {
            // Clamps to 0..TORQUE_LIMIT, so negative torque becomes 0.
            if (value < 0)
            {
                tqTorque2Quad = 0;
            }
            else if (value > TORQUE_LIMIT)
            {
                tqTorque2Quad = TORQUE_LIMIT;
            }
            else
            {
                tqTorque2Quad = value;
            }
        }

        public void Set8960SpPrimeMoverCW(float value)
        {
            // Clockwise speed is kept in 0..2500.
            if (value < 0)
            {
                spPrimeMoverCW = 0;
            }
            else if (value > SPEED_LIMIT)
            {
                spPrimeMoverCW = SPEED_LIMIT;
            }
            else
            {
                spPrimeMoverCW = value;
            }
        }

        public void Set8960SpPrimeMoverCCW(float value)
        {
            // Counter-clockwise speed is kept non-positive: +100 becomes 0 and -3000 becomes
            // -2500.
            if (value > 0)
            {
                spPrimeMoverCCW = 0;
            }
            else if (value < -SPEED_LIMIT)
            {
                spPrimeMoverCCW = -SPEED_LIMIT;
            }
            else
            {
                spPrimeMoverCCW = value;
            }
        }

        public void Set8960SpCSPrimeMoverCW(float value)
        {
            if (value < 0)
            {
                spCSPrimeMoverCW = 0;
            }
            else if (value > SPEED_LIMIT)
            {
                spCSPrimeMoverCW = SPEED_LIMIT;
            }
            else
            {
                spCSPrimeMoverCW = value;
            }
        }

        public void Set8960SpCSPrimeMoverCCW(float value)
        {
            if (value > 0)
            {
                spCSPrimeMoverCCW = 0;
            }
            else if (value < -SPEED_LIMIT)
            {
                spCSPrimeMoverCCW = -SPEED_LIMIT;
            }
            else
            {
                spCSPrimeMoverCCW = value;
            }
        }

        public void Set8960SpSpeed4Quad(float value)
        {
            // Both directions are allowed here, within plus or minus 2500.
            if (value > SPEED_LIMIT)
            {
                spSpeed4Quad = SPEED_LIMIT;
            }
            else if (value < -SPEED_LIMIT)
            {
                spSpeed4Quad = -SPEED_LIMIT;
            }
            else
            {
                spSpeed4Quad = value;
            }
        }

        public void Set8960TqCTPrimeMoverCW(float value)
        {
            if (value < 0)
            {
                tqCTPrimeMoverCW = 0;
            }
            else if (value > TORQUE_LIMIT)
            {
                tqCTPrimeMoverCW = TORQUE_LIMIT;
            }
            else
            {
                tqCTPrimeMoverCW = value;
            }
        }

        public void Set8960TqCTPrimeMoverCCW(float value)
        {
            // Counter-clockwise torque is kept in -3..0.
            if (value > 0)
            {
                tqCTPrimeMoverCCW = 0;
            }
            else if (value < -TORQUE_LIMIT)
            {
                tqCTPrimeMoverCCW = -TORQUE_LIMIT;
            }
            else
            {
                tqCTPrimeMoverCCW = value;
            }
        }

        public void Set8960MlInertia(float value)
        {
            // Copied into inertia only when CalculLoadParameter runs with the MachineLoad type.
            mlInertia = value;
        }

        public void Set8960MlTNCurve(float[,] value)
        {
            // The array is stored by reference, so later edits to it by the caller change the
            // emulated curve.
            mlTNCurve = value;
        }

        public void Set8960SsStartSpeed(float value)
        {
            // The sweep values are read on every Process step, so a change in mid-sweep alters the
            // remaining steps.
            ssStartSpeed = value;
        }

        public void Set8960SsFinishSpeed(float value)
        {
            ssFinishSpeed = value;
        }

        public void Set8960SsStepNumber(float value)
        {
            ssStepNumber = value;
        }

        public void Set8960SsStepTime(float value)
        {
            ssStepTime = value;
        }

        public void Set8960TsStartTorque(float value)
        {
            tsStartTorque = value;
        }

        public void Set8960TsFinishTorque(float value)
        {
            tsFinishTorque = value;
        }

        public void Set8960TsStepNumber(float value)
        {
            tsStepNumber = value;
        }

        public void Set8960TsStepTime(float value)
        {
            tsStepTime = value;
        }
        public void Set8960WtType(WindTurbineType value)
        {
            wtType = value;
            // The type, wind speed and air density setters each recompute sLimit, m and b; inertia
            // and gear ratio do not enter them.
            CalculWindturbineParameter();
        }

        public void Set8960WtWindSpeed(float value)
        {
            wtWindSpeed = value;
            CalculWindturbineParameter();
        }

        public void Set8960WtAirDensity(float value)
        {
            wtAirDensity = value;
            CalculWindturbineParameter();
        }

        public void Set8960WtInertia(float value)
        {
            wtInertia = value;
        }

        public void Set8960WtGearRatio(float value)
        {
            wtGearRatio = value;
        }
        #endregion
        #region Solar Panel Set Functions

        public void Set8960SpeNbrInSeries(int value)
        {
            // Series count scales voltage, so vpv is rebuilt. ipv is rebuilt after it because
            // CreateSolarPanelVoltage overwrites ipv with unscaled values.
            speNbrInSeries = value;
            CreateSolarPanelVoltage();
            CreateSolarPanelCurrent();
            // The tables are sent to the module only in source mode.
            if (!loadSwitch)
            {
                SetLookupSolarPanel();
            }
        }

        public void Set8960SpeNbrInParallel(int value)
        {
            speNbrInParallel = value;
            CreateSolarPanelCurrent();
            if (!loadSwitch)
            {
                SetLookupSolarPanel();
            }
        }

        public void Set8960SpeIrradiance(int value)
        {
            // Stored as a fraction of 1000, so 800 becomes 0.8 and both scales and shifts the
            // current curve.
            speIrradiance = value / 1000f;
            CreateSolarPanelCurrent();
            if (!loadSwitch)
            {
                SetLookupSolarPanel();
            }
        }
        #endregion
        #region Hydralic turbine
        public void Set8960HtType(HydraulicTurbineType value)
        {
            htType = value;
        }

        public void Set8960HtVaneSpeedMax(float value)
        {
            htVaneSpeedMax = value;
        }

        public void Set8960HtVaneSpeed(float value)
        {
            htVaneSpeed = value;
        }

        public void Set8960HtInertia(float value)
        {
            htInertia = value;
        }
        #endregion
        #region Bike incline
        public void Set8960BiMass(float value)
        {
            biMass = value;
        }

        public void Set8960BiWheelDiam(float value)
        {
            biWheelDiam = value;
        }

        public void Set8960BiCoeffRoll(float value)
        {
            biCoeffRoll = value;
        }

        public void Set8960BiGearRatio(float value)
        {
            biGearRatio = value;
        }

        public void Set8960BiArea(float value)
        {
            biArea = value;
        }

        public void Set8960BiDrag(float value)
        {
            biDrag = value;
        }

        public void Set8960BiAirDensity(float value)
        {
            biAirDensity = value;
        }

        public void Set8960BiWindSpeed(float value)
        {
            biWindSpeed = value;
        }

        public void Set8960BiRoadGrade(float value)
        {
            biRoadGrade = value;
        }

        public void Set8960BiPowerRider(float value)
        {
            biPowerRider = value;
        }
        #endregion
        #region Common
        public void Set8960LanguageAndUnits(byte language, byte units, byte analogOutputN)
        {
            this.language8960 = language;
            this.units8960 = units;
            this.analogOutputN8960 = analogOutputN;
            // Queues the language command right after caching the bytes.
            Set8960LanguageAndUnits();
        }

        public void Get8960LangAndUnits(ref byte language, ref byte units, ref byte nScale)
        {
            // Filled by the receiver, not by this controller's cached values.
            data8960Receiver.Get8960LangAndUnits(ref language, ref units, ref nScale);
        }
        public void ResetValues()
        {
            // Only the dV/dt profile is sent back to Init here; the other profiles keep their
            // steps.
            dVdtStep = WithdVdt.Init;
            // Resends the solar tables when the source is a solar panel.
            if (!loadSwitch && _8960PowerSupplyType == (int)Command8960.SetupSourceCmd.SolarPanel)
            {
                SetLookupSolarPanel();
            }
        }
        public void StartInFirmware(Power started)
        {
            _8960Power = started;
            // In source mode the selected charge profile restarts at Init with three mean windows
            // to wait; the discharger uses its own frame counter instead.
            if (!loadSwitch)
            {
                switch (_8960PowerSupplyType)
                {
                    // The solar source has no steps and needs no reset.
                    case (int)Command8960.SetupSourceCmd.SolarPanel:
                        break;
                    case (int)Command8960.SetupSourceCmd.FloatingLeadAcid:
                        nbIteration = 3;
                        floatStep = FloatLeadAcidState.Init;
                        break;
                    case (int)Command8960.SetupSourceCmd.FastLeadAcid:
                        nbIteration = 3;
                        flaStep = FastLeadAcidState.Init;
                        break;
                    case (int)Command8960.SetupSourceCmd.VoltageWithCutoff:
                        nbIteration = 3;
                        cutOffStep = WithVoltageCutoff.Init;
                        break;
                    case (int)Command8960.SetupSourceCmd.TimedCharge:
                        nbIteration = 3;
                        timedChargeStep = TimedCharge.Init;
                        break;
                    case (int)Command8960.SetupSourceCmd.WithdVdt:
                        nbIteration = 3;
                        dVdtStep = WithdVdt.Init;
                        break;
                    case (int)Command8960.SetupSourceCmd.WithdTdt:
                        nbIteration = 3;
                        dTdtStep = WithdTdt.Init;
                        break;
                    case (int)Command8960.SetupSourceCmd.ThreeStepCharge:
                        nbIteration = 3;
                        threeStepChargeStep = ThreeStepCharge.Init;
                        break;
                    case (int)Command8960.SetupSourceCmd.Discharger:
                        nbIterationForDischarger = 3;
                        dischargeStep = DischargeStep.Init;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // In load mode, the emulated loads start or stop the 50 ms loop and the sweeps
                // restart at Init; any other load type stops the loop.
                switch (_8960LoadType)
                {
                    case (int)Command8960.SetupLoadCmd.MachineLoad:
                        if (started == Power.Start)
                        {
                            timerFirmwareLoop.Interval = 50;
                            timerFirmwareLoop.Start();
                        }
                        else
                        {
                            timerFirmwareLoop.Stop();
                        }
                        break;
                    case (int)Command8960.SetupLoadCmd.SpeedSweep:
                        speedSweepStep = SpeedSweep.Init;
                        break;
                    case (int)Command8960.SetupLoadCmd.TorqueSweep:
                        torqueSweepStep = TorqueSweep.Init;
                        break;
                    case (int)Command8960.SetupLoadCmd.WindTurbine:
                        if (started == Power.Start)
                        {
                            timerFirmwareLoop.Interval = 50;
                            timerFirmwareLoop.Start();
                        }
                        else
                        {
                            timerFirmwareLoop.Stop();
                        }
                        break;
                    case (int)Command8960.SetupLoadCmd.HydraulicTurbine:
                        if (started == Power.Start)
                        {
                            timerFirmwareLoop.Interval = 50;
                            timerFirmwareLoop.Start();
                        }
                        else
                        {
                            timerFirmwareLoop.Stop();
                        }
                        break;
                    case (int)Command8960.SetupLoadCmd.BikeIncline:
                        if (started == Power.Start)
                        {
                            timerFirmwareLoop.Interval = 50;
                            timerFirmwareLoop.Start();
                        }
                        else
                        {
                            timerFirmwareLoop.Stop();
                        }
                        break;
                    default:
                        timerFirmwareLoop.Stop();
                        break;
                }
            }
            // Computes the targets and queues a data request, which also carries the power request
            // stored above.
            Refresh8960();
        }

        public void Refresh8960()
        {
            // The controller is registered with the receiver again before each exchange.
            data8960Receiver.Set8960Controller(this);
            if (!loadSwitch)
            {
                // Each refresh advances the active profile by at most one transition before the
                // frame is built.
                CalculSourceParameter();
                Ask8960data();
            }
            else
            {
                CalculLoadParameter();
                Ask8960data();
            }
        }

        public void Init8960()
        {
            // The init frame encodes whatever targets the fields already hold and consumes any
            // pending power request.
            data8960Receiver.Set8960Controller(this);
            SetInit8960();
        }

        public void Poll8960()
        {
            data8960Receiver.Set8960Controller(this);
            // Queues the switch query, whose reply length is 15 bytes.
            Ask8960Switch();
        }

        public void SetLoadSwitch(bool value)
        {
            loadSwitch = value;
        }
        public unsafe void ConvertData(byte[] data, float[] realData)
        {
            int tmpVal;
            // realData layout: [0] byte 0, [1] speed or voltage, [2] torque or current, [3] raw
            // thermistor word, [4] byte 11, [5] word from bytes 12 and 13, and [6] 1 when byte 14
            // is non-zero.
            realData[0] = data[0];
            if (loadSwitch)
            {
                // Signed 16-bit speed, high byte first: bytes 0x01 0xF4 give 500, and with pulley
                // ratio 2 that is 1000. Bytes 0xFF 0x38 give -200.
                realData[1] = (short)(data[3] * 256 + data[4]) * pulleyRatio;

                // Four bytes, most significant first, whose bit pattern is reinterpreted as a
                // 32-bit float through the pointer cast.
                tmpVal = data[5] * 65536 * 256 + data[6] * 65536 + data[7] * 256 + data[8];
                realData[2] = *(float*)&tmpVal;
                realData[2] /= pulleyRatio;
            }
            else
            {
                tmpVal = data[1] * 65536 * 256 + data[2] * 65536 + data[3] * 256 + data[4];
                realData[1] = *(float*)&tmpVal;

                tmpVal = data[5] * 65536 * 256 + data[6] * 65536 + data[7] * 256 + data[8];
                realData[2] = *(float*)&tmpVal;
            }

            realData[3] = data[9] * 256 + data[10];
            realData[4] = data[11];
            realData[5] = data[12] * 256 + data[13];
            realData[6] = data[14] == 0 ? 0 : 1;

            lastTemperature = liveTemperature;

            if (loadSwitch)
            {
                liveSpeed = realData[1];
                liveTorque = realData[2];
            }
            else
            {
                liveVoltage = realData[1];
                liveCurrent = realData[2];
            }


            // A 16-bit word divided by 16 can reach 4095, so the table index is capped at 255; a
            // raw value of 2000 gives index 125.
            tmpVal = (int)realData[3] / 16;
            //Index cannot be more than 255, function can return 256 or more
            if (tmpVal > 255)
            {
                tmpVal = 255;
            }
            if (_8960ThermistorType == ThermistorType.T1)
            {
                liveTemperature = RaltaLia.GarmeTec.LVEmsCommon.LVEms8960.lutT1[tmpVal] / 16;
            }
            else
            {
                liveTemperature = RaltaLia.GarmeTec.LVEmsCommon.LVEms8960.lutT2[tmpVal] / 16;
            }

            // The frame that closes a window only computes the means; its own sample is not added
            // to the next window.
            if (iterationForMean >= NB_ITERATION_FOR_MEAN)
            {
                lastMeanTemperature = meanTemperature;
                meanVoltage = sumVoltage / iterationForMean;
                meanCurrent = sumCurrent / iterationForMean;
                meanTemperature = sumTemperature / iterationForMean;
                iterationForMean = 0;
                sumVoltage = 0;
                sumCurrent = 0;
                sumTemperature = 0;
                // Each closed window brings the Init steps one step nearer to leaving.
                nbIteration--;
                meanInitTime = meanNewTime;
                meanNewTime = DateTime.Now.Ticks;
                // The closing times are kept in ticks and converted here to seconds for the dT/dt
                // tests.
                meanDelay = (meanNewTime - meanInitTime) / 10000;
                meanDelay /= 1000;
            }
            else if ((!loadSwitch) && (_8960PowerSupplyType == (int)Command8960.SetupSourceCmd.FastLeadAcid) && flaStep == FastLeadAcidState.Init)
            {
                // During the fast-charge Init step each sample counts five times, so the window
                // closes after 36 frames; the means are unchanged by the weighting.
                sumVoltage += (liveVoltage * 5);
                sumCurrent += (liveCurrent * 5);
                sumTemperature += (liveTemperature * 5);
                iterationForMean += 5;
            }
            else
            {
                sumVoltage += liveVoltage;
                sumCurrent += liveCurrent;
                sumTemperature += liveTemperature;
                iterationForMean++;
            }
            // Decremented on every frame whatever the mode.
            nbIterationForDischarger--;
        }

        public void ConvertInstantData(byte[] data)
        {
            if (loadSwitch)
            {
                // Decoded only in load mode; in source mode the frame is ignored.
                instantSpeed = (short)(data[0] * 256 + data[1]) * pulleyRatio;
                // Raw 0 gives -3, raw 4095 gives +3, and raw 2048 gives about 0.0007.
                tGen = (short)(data[2] * 256 + data[3]) / 4095f * 6 + -3;
                if (_8960ControlMode == (int)ControlMode.ClosedLoop)
                {
                    switch (_8960LoadType)
                    {
                        case (int)Command8960.SetupLoadCmd.WindTurbine:
                            // Closed loop takes the wind speed from the input: raw 2047 gives 12
                            // and raw 1024 about 6.0, and the slope and limit are recomputed right
                            // away.
                            wtWindSpeed = (short)(data[4] * 256 + data[5]) / 2047f * 12 + 0;
                            CalculWindturbineParameter();
                            break;
                        case (int)Command8960.SetupLoadCmd.HydraulicTurbine:
                            // With htVaneSpeedMax 10, raw 0 gives -10 and raw 4095 gives +10.
                            htVaneSpeed = (short)(data[4] * 256 + data[5]) / 4095f * (2f * htVaneSpeedMax) - htVaneSpeedMax;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public DischargeStep Get8960DischargerStep()
        {
            return dischargeStep;
        }

        public ChargeStep Get8960ChargerStep()
        {
            return chargeStep;
        }

        public double Get8960DischargerDuration()
        {
            return dischargerActivatedDuration;
        }

        public StopParameter Get8960StopParameter()
        {
            return stopParameter;
        }

        public void SetReconnectedState(bool stateReconnected)
        {
            // A reconnect only starts the 20 s timer, and reconnected becomes true when it fires.
            // A disconnect takes effect at once.
            if (stateReconnected)
            {
                timerDeconnection.Start();
            }
            else
            {
                reconnected = false;
            }
        }

        public bool SetInit8960()
        {
            LVEmsCommand lvc = Get8960CmdInit();
            // IfNotAdded is the pool mode used for the init frame and the periodic requests; the
            // one-off commands use Always.
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.IfNotAdded);
        }

        public bool Set8960LanguageAndUnits()
        {
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.Set8960LanguageAndUnits;
            // Four bytes: the Command marker, then language, units and analog output scale.
            lvc.command = new byte[4];
            lvc.command[0] = (byte)LVEms8960.ControlMode.Command;
            lvc.command[1] = language8960;
            lvc.command[2] = units8960;
            lvc.command[3] = analogOutputN8960;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.Always);
        }

        public bool Set8960FrictionLookup(int[] table)
        {
            byte[] b = new byte[LOOKUP_FRICTION_8960_SIZE * 2];
            int i, tmp;
            // Any length other than 1024 entries throws before anything is queued.
            if (table.Length != LOOKUP_FRICTION_8960_SIZE)
            {
                throw new Exception("Friction table sizes differ!");
            }
            for (i = 0; i < LOOKUP_FRICTION_8960_SIZE; i++)
            {
                tmp = table[i];
                // Only the low 16 bits of each entry are sent, high byte first: 300 becomes 0x01
                // 0x2C.
                b[i * 2] = (byte)(tmp >> 8);
                b[i * 2 + 1] = (byte)(tmp & 0xff);
            }
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.SetFrictionLookup8960;
            lvc.command = b;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.Always);
        }

        public bool Set8960FrictionCalibrationMode()
        {
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.SetFrictionCompensationMode;
            lvc.command = new byte[1];
            lvc.command[0] = (byte)LVEms8960.ControlMode.RegisterFriction;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.Always);
        }

        public bool Set8960CopyDefaultFriction()
        {
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.SetCopyDefaultFriction;
            lvc.command = new byte[1];
            lvc.command[0] = (byte)LVEms8960.ControlMode.CopyDefaultFriction;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.Always);
        }

        public bool Start8960()
        {
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.Start8960;
            lvc.command = new byte[1];
            // A one-byte command; length 0 is used for the commands here that expect no data
            // reply.
            lvc.command[0] = (byte)LVEms8960.ControlMode.StartPowerSupply;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.Always);
        }

        public bool Close8960()
        {
            LVEmsCommand lvc = Get8960CmdClose();
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.Always);
        }

        public void Reset8960DeconnectionTimer()
        {
            data8960Receiver.Reset8960DeconnectionTimer();
        }

        public bool Set8960OverwriteFrictionLUT()
        {
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.OverwriteFrictionLUT;
            lvc.command = new byte[1];
            lvc.command[0] = (byte)LVEms8960.ControlMode.OverwriteFrictionLUT;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.Always);
        }

        public float VanePosition
        {
            get
            {
                return instantVanePosition;
            }
        }
        #endregion
        #endregion
        #region SDN internal Functions
        #region Public Functions
        public LVEmsCommand Get8960CmdInit()
        {
            // Built from the current fields; like every call to Build8960Cmd, it consumes the
            // pending power request.
            byte[] Buffer = Build8960Cmd();
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.SetInit8960;
            lvc.command = Buffer;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return lvc;
        }

        public LVEmsCommand Get8960CmdSwitch()
        {
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.Ask8960Switch;
            lvc.command = new byte[1];
            lvc.command[0] = (byte)LVEms8960.ControlMode.Switch;
            // The reply length 15 matches the bytes 0 to 14 that ConvertData reads.
            lvc.length = 15;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return lvc;
        }

        public LVEmsCommand Get8960CmdClose()
        {
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.Close8960;
            lvc.command = new byte[1];
            lvc.command[0] = (byte)LVEms8960.ControlMode.ClosePowerSupply;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return lvc;
        }

        public LVEmsCommand Get8960CmdAskData()
        {
            byte[] Buffer = Build8960Cmd();
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.Ask8960Data;
            lvc.command = Buffer;
            lvc.length = 15;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return lvc;
        }



        /// <summary>
        /// Sets parameterType, voltage, current, frequency and offset for the source type and
        /// advances that profile's state machine by one step. A profile whose Init test passes
        /// moves on at this call and works in its new step from the next call.
        /// </summary>
        public void CalculSourceParameter()
        {
            switch (_8960PowerSupplyType)
            {
                case (int)Command8960.SetupSourceCmd.DCSupply:
                    parameterType = ParameterType.Voltage;
                    voltage = voltageValue;
                    // Voltage-controlled modes pair the target voltage with a current of 5.
                    current = 5;
                    frequency = 0;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.DCSupplyPlus:
                    parameterType = ParameterType.Voltage;
                    voltage = voltagePlusValue;
                    current = 5;
                    frequency = 0;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.DCSupplyNeg:
                    parameterType = ParameterType.Voltage;
                    voltage = voltageNegValue;
                    current = 5;
                    frequency = 0;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.DCSupply20kW:
                    // Current-controlled modes pair the target current with the full
                    // VOLTAGE_LIMIT.
                    parameterType = ParameterType.Current;
                    voltage = VOLTAGE_LIMIT;
                    current = currentValue;
                    frequency = 0;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.DCSupply20kWPlus:
                    parameterType = ParameterType.Current;
                    voltage = VOLTAGE_LIMIT;
                    current = currentPlusValue;
                    frequency = 0;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.DCSupply20kWNeg:
                    parameterType = ParameterType.Current;
                    voltage = VOLTAGE_LIMIT;
                    current = currentNegValue;
                    frequency = 0;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.ACSource:
                    parameterType = ParameterType.ACVoltage;
                    voltage = acSourceVoltageValue;
                    current = 5;
                    frequency = acSourceFrequencyValue;
                    offset = acSourceOffsetValue;
                    break;
                case (int)Command8960.SetupSourceCmd.AC50Hz:
                    parameterType = ParameterType.ACVoltage;
                    voltage = ac50VoltageValue;
                    current = 5;
                    frequency = 50;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.AC60Hz:
                    parameterType = ParameterType.ACVoltage;
                    voltage = ac60VoltageValue;
                    current = 5;
                    frequency = 60;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.FloatingLeadAcid:
                    switch (floatStep)
                    {
                        case FloatLeadAcidState.Init:
                            parameterType = ParameterType.Voltage;
                            chargeStep = ChargeStep.Init;
                            voltage = floFloatVoltage;
                            current = 5;
                            // Leaves Init once three mean windows have closed, which gives the
                            // means time to fill before any threshold is judged.
                            if (nbIteration <= 0)
                            {
                                floatStep = FloatLeadAcidState.FloatVoltage;
                            }
                            break;
                        case FloatLeadAcidState.FloatVoltage:
                            parameterType = ParameterType.Voltage;
                            chargeStep = ChargeStep.FloatVoltage;
                            voltage = floFloatVoltage;
                            current = 5;
                            break;
                    }
                    frequency = 0;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.FastLeadAcid:
                    switch (flaStep)
                    {
                        case FastLeadAcidState.Init:
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Init;
                            current = flaMaxCurrent;
                            voltage = VOLTAGE_LIMIT;
                            if (nbIteration <= 0)
                            {
                                flaStep = FastLeadAcidState.MaxCurrent;
                            }
                            break;
                        case FastLeadAcidState.MaxCurrent:
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.MaxCurrent;
                            current = flaMaxCurrent;
                            voltage = VOLTAGE_LIMIT;
                            // Judged on meanVoltage, so a single high frame does not end the
                            // constant-current phase.
                            if (meanVoltage >= flaGassingVoltage && reconnected)
                            {
                                flaStep = FastLeadAcidState.GassingVoltage;
                            }
                            break;
                        case FastLeadAcidState.GassingVoltage:
                            parameterType = ParameterType.Voltage;
                            chargeStep = ChargeStep.GassingVoltage;
                            voltage = flaGassingVoltage;
                            current = 5;
                            if (meanCurrent <= flaCCurrent && reconnected)
                            {
                                stopParameter = StopParameter.FlaCCurrent;
                                flaStep = FastLeadAcidState.FloatVoltage;
                            }
                            break;
                        case FastLeadAcidState.FloatVoltage:
                            parameterType = ParameterType.Voltage;
                            chargeStep = ChargeStep.FloatVoltage;
                            voltage = flaFloatVoltage;
                            current = 5;
                            break;
                    }
                    frequency = 0;
                    offset = 0;
                    break;
                case (int)Command8960.SetupSourceCmd.VoltageWithCutoff:
                    switch (cutOffStep)
                    {
                        case WithVoltageCutoff.Init:
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Init;
                            current = cvCurrent;
                            voltage = VOLTAGE_LIMIT;
                            if (nbIteration <= 0)
                            {
                                cutOffStep = WithVoltageCutoff.Current;
                            }
                            break;
                        case WithVoltageCutoff.Current:
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Current;
                            current = cvCurrent;
                            voltage = VOLTAGE_LIMIT;
                            //if battery temperature is greater than the Cutoff Temperature -> stop charging
                            if (meanTemperature > cvTco && reconnected)
                            {
                                stopParameter = StopParameter.CvTco;
                                cutOffStep = WithVoltageCutoff.Cutoff;
                            }
                            //if the battery charge voltage is greater than the Cutoff Voltage -> stop charging
                            else if (meanVoltage > cvVoltageCutoff && reconnected)
                            {
                                stopParameter = StopParameter.CvVoltageCutoff;
                                cutOffStep = WithVoltageCutoff.Cutoff;
                            }
                            break;
                        case WithVoltageCutoff.Cutoff:
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Cutoff;
                            current = 0;
                            voltage = VOLTAGE_LIMIT;
                            break;
                        default:
                            break;
                    }
                    frequency = 0;
                    offset = 0;
                    // Reported on every refresh while the live temperature is at or below TEMP_MIN
                    // and power is on, in every step of the profile.
                    if (liveTemperature <= TEMP_MIN && reconnected && powerBtnState == Power.Start)
                    {
                        data8960Receiver.SetErrorType8960(LVEmsGlobal.ErrorType.THERMISTOR_NOT_CONNECTED);
                    }
                    break;
                case (int)Command8960.SetupSourceCmd.TimedCharge:
                    switch (timedChargeStep)
                    {
                        case TimedCharge.Init:
                            // initTime is restamped on every Init refresh, so the charge time
                            // counts from the refresh that leaves Init.
                            initTime = DateTime.Now.Ticks;
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Init;
                            current = tcCurrent;
                            voltage = VOLTAGE_LIMIT;
                            if (nbIteration <= 0)
                            {
                                timedChargeStep = TimedCharge.Current;
                            }
                            break;
                        case TimedCharge.Current:
                            newTime = DateTime.Now.Ticks;
                            double timeClock = (newTime - initTime);
                            // Ticks are 100 ns, so dividing by 10^7 gives seconds.
                            timeClock /= 10000000;
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Current;
                            current = tcCurrent;
                            voltage = VOLTAGE_LIMIT;
                            //if battery temperature is greater than the Cutoff Temperature -> stop charging
                            if (meanTemperature > tcTco && reconnected)
                            {
                                stopParameter = StopParameter.TcTco;
                                timedChargeStep = TimedCharge.Cutoff;
                            }
                            //if time is out -> stop charging
                            else if (timeClock > tcTimeLimit * 3600 && reconnected)
                            {
                                stopParameter = StopParameter.TcTimeLimit;
                                timedChargeStep = TimedCharge.Cutoff;
                            }
                            //if the thermistor is disconnected and we wait more than 2 minutes -> stop charging
                            else if (liveTemperature <= TEMP_MIN && timeClock > 120 && reconnected)
                            {
                                stopParameter = StopParameter.ThermistorDisconnected;
                                timedChargeStep = TimedCharge.Cutoff;
                            }
                            break;
                        case TimedCharge.Cutoff:
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Cutoff;
                            current = 0;
                            voltage = VOLTAGE_LIMIT;
                            break;
                        default:
                            break;
                    }
                    frequency = 0;
                    offset = 0;
                    if (liveTemperature <= TEMP_MIN && reconnected && powerBtnState == Power.Start)
                    {
                        data8960Receiver.SetErrorType8960(LVEmsGlobal.ErrorType.THERMISTOR_NOT_CONNECTED);
                    }
                    break;
                case (int)Command8960.SetupSourceCmd.WithdVdt:
                    switch (dVdtStep)
                    {
                        case WithdVdt.Init:
                            initTime = DateTime.Now.Ticks;
                            // The peak restarts from 0 at each Init, so the first mean after Init
                            // becomes the first maximum.
                            maxVoltage = 0;
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Init;
                            current = dVCurrent;
                            voltage = VOLTAGE_LIMIT;
                            if (nbIteration <= 0)
                            {
                                dVdtStep = WithdVdt.Current;
                            }
                            break;
                        case WithdVdt.Current:
                            newTime = DateTime.Now.Ticks;
                            double timeClock = (newTime - initTime);
                            timeClock /= 10000000;
                            // The peak only rises, and the cutoff test below compares the newest
                            // mean against it.
                            if (meanVoltage > maxVoltage)
                            {
                                maxVoltage = meanVoltage;
                            }
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Current;
                            current = dVCurrent;
                            voltage = VOLTAGE_LIMIT;
                            //if battery temperature is greater than the Delta Temperature Cutoff Temperature (50C default) -> stop charging
                            if (meanTemperature > dVTco && reconnected)
                            {
                                stopParameter = StopParameter.DVTco;
                                dVdtStep = WithdVdt.Cutoff;
                            }
                            //if battery voltage has decreased from a previous maximum voltage by the Delta V/Cell Value (default = 6.5 mV/cell) -> stop charging
                            else if (meanVoltage - maxVoltage < -dVdV && reconnected)
                            {
                                stopParameter = StopParameter.DVdV;
                                dVdtStep = WithdVdt.Cutoff;
                            }
                            //if the thermistor is disconnected and we wait more than 2 minutes -> stop charging
                            else if (liveTemperature <= TEMP_MIN && timeClock > 120 && reconnected)
                            {
                                stopParameter = StopParameter.ThermistorDisconnected;
                                dVdtStep = WithdVdt.Cutoff;
                            }
                            break;
                        case WithdVdt.Cutoff:
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Cutoff;
                            current = 0;
                            voltage = VOLTAGE_LIMIT;
                            break;
                    }
                    frequency = 0;
                    offset = 0;
                    if (liveTemperature <= TEMP_MIN && reconnected && powerBtnState == Power.Start)
                    {
                        data8960Receiver.SetErrorType8960(LVEmsGlobal.ErrorType.THERMISTOR_NOT_CONNECTED);
                    }
                    break;
                case (int)Command8960.SetupSourceCmd.WithdTdt:
                    switch (dTdtStep)
                    {
                        case WithdTdt.Init:
                            initTime = DateTime.Now.Ticks;
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Init;
                            current = dTCurrent;
                            voltage = VOLTAGE_LIMIT;
                            if (nbIteration <= 0)
                            {
                                dTdtStep = WithdTdt.Current;
                            }
                            break;
                        case WithdTdt.Current:
                            newTime = DateTime.Now.Ticks;
                            double timeClock = (newTime - initTime);
                            timeClock /= 10000000;
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Current;
                            current = dTCurrent;
                            voltage = VOLTAGE_LIMIT;
                            //if battery temperature is greater than the Delta Temperature Cutoff Temperature (50C default) -> stop charging
                            if (meanTemperature > dTTco && reconnected)
                            {
                                stopParameter = StopParameter.DTTco;
                                dTdtStep = WithdTdt.Cutoff;
                            }
                            //if battery temp increases from the previous cycle by the allowed Delta T/5 min value (default = 0.85C) -> stop charging
                            else if ((meanTemperature - lastMeanTemperature) * 60 / meanDelay > dTdT && reconnected)
                            {
                                stopParameter = StopParameter.DTdT;
                                dTdtStep = WithdTdt.Cutoff;
                            }
                            //if the thermistor is disconnected and we wait more than 2 minutes -> stop charging
                            else if (liveTemperature <= TEMP_MIN && timeClock > 120 && reconnected)
                            {
                                stopParameter = StopParameter.ThermistorDisconnected;
                                dTdtStep = WithdTdt.Cutoff;
                            }
                            break;
                        case WithdTdt.Cutoff:
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Cutoff;
                            current = 0;
                            voltage = VOLTAGE_LIMIT;
                            break;
                    }
                    frequency = 0;
                    offset = 0;
                    if (liveTemperature <= TEMP_MIN && reconnected && powerBtnState == Power.Start)
                    {
                        data8960Receiver.SetErrorType8960(LVEmsGlobal.ErrorType.THERMISTOR_NOT_CONNECTED);
                    }
                    break;
                case (int)Command8960.SetupSourceCmd.ThreeStepCharge:
                    switch (threeStepChargeStep)
                    {
                        case ThreeStepCharge.Init:
                            initTime = DateTime.Now.Ticks;
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Init;
                            current = tscCurrent1;
                            voltage = VOLTAGE_LIMIT;
                            if (nbIteration <= 0)
                            {
                                threeStepChargeStep = ThreeStepCharge.Current1;
                            }
                            break;
                        case ThreeStepCharge.Current1:
                            newTime = DateTime.Now.Ticks;
                            double timeClock = (newTime - initTime);
                            timeClock /= 10000000;
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Current1;
                            current = tscCurrent1;
                            voltage = VOLTAGE_LIMIT;
                            //if battery temperature is greater than the Cutoff Temperature (50C default) -> stop charging
                            if (meanTemperature > tscTco && reconnected)
                            {
                                stopParameter = StopParameter.TscTco;
                                threeStepChargeStep = ThreeStepCharge.Cutoff;
                            }
                            //if the thermistor is disconnected and we wait more than 2 minutes -> stop charging
                            else if (liveTemperature <= TEMP_MIN && timeClock > 120 && reconnected)
                            {
                                stopParameter = StopParameter.ThermistorDisconnected;
                                threeStepChargeStep = ThreeStepCharge.Cutoff;
                            }
                            //if battery temperature increases from the previous meanTemperature by the Delta T/5 min value (default = 0.85C) -> go to next step
                            else if ((meanTemperature - lastMeanTemperature) * 60 / meanDelay > tscdT1 && reconnected)
                            {
                                // Current2 restarts the clock, and Current3 keeps counting from
                                // that restart because it does not restamp it.
                                initTime = DateTime.Now.Ticks;
                                threeStepChargeStep = ThreeStepCharge.Current2;
                            }
                            break;
                        case ThreeStepCharge.Current2:
                            newTime = DateTime.Now.Ticks;
                            timeClock = (newTime - initTime);
                            timeClock /= 10000000;
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Current2;
                            current = tscCurrent2;
                            voltage = VOLTAGE_LIMIT;
                            //if battery temperature is greater than the Cutoff Temperature (50C default) -> stop charging
                            if (meanTemperature > tscTco && reconnected)
                            {
                                stopParameter = StopParameter.TscTco;
                                threeStepChargeStep = ThreeStepCharge.Cutoff;
                            }
                            //if the thermistor is disconnected and we wait more than 2 minutes -> stop charging
                            else if (liveTemperature <= TEMP_MIN && timeClock > 120 && reconnected)
                            {
                                stopParameter = StopParameter.ThermistorDisconnected;
                                threeStepChargeStep = ThreeStepCharge.Cutoff;
                            }
                            //if time is out -> go to next step
                            else if (timeClock > tscDuration2 * 60 && reconnected)
                            {
                                threeStepChargeStep = ThreeStepCharge.Current3;
                            }
                            break;
                        case ThreeStepCharge.Current3:
                            newTime = DateTime.Now.Ticks;
                            timeClock = (newTime - initTime);
                            timeClock /= 10000000;
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Current3;
                            current = tscCurrent3;
                            voltage = VOLTAGE_LIMIT;
                            //if battery temperature is greater than the Cutoff Temperature (50C default) -> stop charging
                            if (meanTemperature > tscTco && reconnected)
                            {
                                stopParameter = StopParameter.TscTco;
                                threeStepChargeStep = ThreeStepCharge.Cutoff;
                            }
                            //if the thermistor is disconnected and we wait more than 2 minutes -> stop charging
                            else if (liveTemperature <= TEMP_MIN && timeClock > 120 && reconnected)
                            {
                                stopParameter = StopParameter.ThermistorDisconnected;
                                threeStepChargeStep = ThreeStepCharge.Cutoff;
                            }
                            break;
                        case ThreeStepCharge.Cutoff:
                            parameterType = ParameterType.Current;
                            chargeStep = ChargeStep.Cutoff;
                            current = 0;
                            voltage = VOLTAGE_LIMIT;
                            break;
                    }
                    frequency = 0;
                    offset = 0;
                    if (liveTemperature <= TEMP_MIN && reconnected && powerBtnState == Power.Start)
                    {
                        data8960Receiver.SetErrorType8960(LVEmsGlobal.ErrorType.THERMISTOR_NOT_CONNECTED);
                    }
                    break;
                case (int)Command8960.SetupSourceCmd.Discharger:
                    switch (dischargeStep)
                    {
                        case DischargeStep.Init:
                            initTime = DateTime.Now.Ticks;
                            dischargerActivatedDuration = 0;
                            parameterType = ParameterType.Current;
                            // Discharge is driven as a negative current of disCurrent.
                            current = -disCurrent;
                            voltage = VOLTAGE_LIMIT;
                            // Leaves Init after three frames, counted by nbIterationForDischarger
                            // and not by mean windows.
                            if (nbIterationForDischarger <= 0)
                            {
                                dischargeStep = DischargeStep.Current;
                            }
                            break;
                        case DischargeStep.Current:
                            newTime = DateTime.Now.Ticks;
                            double timeClock = (newTime - initTime);
                            timeClock /= 10000000;
                            dischargerActivatedDuration = timeClock;
                            parameterType = ParameterType.Current;
                            current = -disCurrent;
                            voltage = VOLTAGE_LIMIT;
                            //if battery voltage is less than the Cutoff Voltage (9.8 V default) -> stop the discharger
                            if (liveVoltage < disVoltageCutoff && reconnected)
                            {
                                stopParameter = StopParameter.DisVoltageCutoff;
                                dischargeStep = DischargeStep.Cutoff;
                                dischargerActivatedDuration = disDuration * 60;
                            }
                            //if the discharge time exceeds the Discharge Time limit of 60 minutes (default) -> stop the discharger
                            else if (timeClock > disDuration * 60 && reconnected)
                            {
                                stopParameter = StopParameter.DisDuration;
                                dischargeStep = DischargeStep.Cutoff;
                                dischargerActivatedDuration = disDuration * 60;
                            }
                            break;
                        case DischargeStep.Cutoff:
                            parameterType = ParameterType.Current;
                            current = 0;
                            voltage = VOLTAGE_LIMIT;
                            break;
                    }
                    frequency = 0;
                    offset = 0;
                    break;
                // Only the type changes here; the solar curve itself goes out through
                // SetLookupSolarPanel.
                case (int)Command8960.SetupSourceCmd.SolarPanel:
                    parameterType = ParameterType.SolarPanel;
                    break;
            }
        }

        /// <summary>
        /// Sets parameterType and the speed, torque or inertia target for the load type, and runs
        /// one step of the sweep state machines. The emulated loads set only the inertia; their
        /// speed target goes out separately through Ask8960Speed.
        /// </summary>
        public void CalculLoadParameter()
        {
            switch (_8960LoadType)
            {
                case (int)Command8960.SetupLoadCmd.Torque2Quad:
                    parameterType = ParameterType.Torque;
                    torque = tqTorque2Quad;
                    speed = 0;
                    break;
                case (int)Command8960.SetupLoadCmd.PrimeMoverCW:
                    parameterType = ParameterType.Speed;
                    speed = spPrimeMoverCW;
                    torque = 0;
                    break;
                case (int)Command8960.SetupLoadCmd.PrimeMoverCCW:
                    parameterType = ParameterType.Speed;
                    speed = spPrimeMoverCCW;
                    torque = 0;
                    break;
                case (int)Command8960.SetupLoadCmd.CSPrimeMoverCW:
                    parameterType = ParameterType.Speed;
                    speed = spCSPrimeMoverCW;
                    torque = 0;
                    break;
                case (int)Command8960.SetupLoadCmd.CSPrimeMoverCCW:
                    parameterType = ParameterType.Speed;
                    speed = spCSPrimeMoverCCW;
                    torque = 0;
                    break;
                case (int)Command8960.SetupLoadCmd.Speed4Quad:
                    parameterType = ParameterType.Speed;
                    speed = spSpeed4Quad;
                    torque = 0;
                    break;
                case (int)Command8960.SetupLoadCmd.CTPrimeMoverCW:
                    parameterType = ParameterType.Torque;
                    torque = tqCTPrimeMoverCW;
                    speed = 0;
                    break;
                case (int)Command8960.SetupLoadCmd.CTPrimeMoverCCW:
                    parameterType = ParameterType.Torque;
                    torque = tqCTPrimeMoverCCW;
                    speed = 0;
                    break;
                case (int)Command8960.SetupLoadCmd.MachineLoad:
                    // Machine, wind, hydraulic and bike loads set only the inertia that
                    // Build8960Cmd sends and Ask8960Speed divides by.
                    inertia = mlInertia;
                    break;
                case (int)Command8960.SetupLoadCmd.SpeedSweep:
                    switch (speedSweepStep)
                    {
                        case SpeedSweep.Init:
                            initTime = DateTime.Now.Ticks;
                            dataTableStep = 1;
                            parameterType = ParameterType.Speed;
                            speed = ssStartSpeed;
                            torque = 0;
                            // The sweep stays in Init, with its clock restamped, until the power
                            // state is Start.
                            if (powerBtnState == Power.Start)
                            {
                                speedSweepStep = SpeedSweep.Process;
                            }
                            data8960Receiver.SetEndSweep(false);
                            break;
                        case SpeedSweep.Process:
                            newTime = DateTime.Now.Ticks;
                            double timeClock = (newTime - initTime);
                            timeClock /= 10000000;
                            parameterType = ParameterType.Speed;
                            // Step n targets start + (n - 1) * span / ssStepNumber. With the
                            // defaults, step 2 targets 40 and the clamp keeps a later step from
                            // passing 1000.
                            speed = ((dataTableStep - 1) * (ssFinishSpeed - ssStartSpeed) / ssStepNumber) + ssStartSpeed;
                            if (ssFinishSpeed > ssStartSpeed)
                            {
                                if (speed > ssFinishSpeed)
                                {
                                    speed = ssFinishSpeed;
                                }
                            }
                            else
                            {
                                if (speed < ssFinishSpeed)
                                {
                                    speed = ssFinishSpeed;
                                }
                            }
                            torque = 0;
                            // A point is recorded at the end of each step: after 15 s for step 1,
                            // then every 5 s.
                            if (timeClock > ssInitTime + ssStepTime * (dataTableStep - 1))
                            {
                                if (iDataTableProxy != null && _8960RecordData == YesNo.Yes)
                                {
                                    iDataTableProxy.RecordData();
                                }
                                dataTableStep++;
                            }
                            // With the defaults the sweep ends at 15 + 5 * 25 = 140 s.
                            if (timeClock >= ssInitTime + ssStepTime * ssStepNumber)
                            {
                                speedSweepStep = SpeedSweep.Stop;
                            }
                            break;
                        case SpeedSweep.Stop:
                            newTime = DateTime.Now.Ticks;
                            timeClock = (newTime - initTime);
                            timeClock /= 10000000;
                            // Queues the stop in the next frame and raises the end-of-sweep flag
                            // on every refresh until StartInFirmware resets the step.
                            this._8960Power = Power.Stop;
                            data8960Receiver.SetEndSweep(true);
                            break;
                    }
                    break;
                case (int)Command8960.SetupLoadCmd.TorqueSweep:
                    switch (torqueSweepStep)
                    {
                        case TorqueSweep.Init:
                            initTime = DateTime.Now.Ticks;
                            dataTableStep = 1;
                            parameterType = ParameterType.Torque;
                            torque = tsStartTorque;
                            speed = 0;
                            if (powerBtnState == Power.Start)
                            {
                                torqueSweepStep = TorqueSweep.Process;
                            }
                            data8960Receiver.SetEndSweep(false);
                            break;
                        case TorqueSweep.Process:
                            newTime = DateTime.Now.Ticks;
                            double timeClock = (newTime - initTime);
                            timeClock /= 10000000;
                            parameterType = ParameterType.Torque;
                            // The torque step follows the clock directly. At 12 s with the
                            // defaults, floor(12 / 5) = 2 gives 2 * 3 / 25 = 0.24.
                            torque = (int)(timeClock / tsStepTime) * (tsFinishTorque - tsStartTorque) / tsStepNumber + tsStartTorque;
                            if (tsFinishTorque > tsStartTorque)
                            {
                                if (torque > tsFinishTorque)
                                {
                                    torque = tsFinishTorque;
                                }
                            }
                            else
                            {
                                if (torque < tsFinishTorque)
                                {
                                    torque = tsFinishTorque;
                                }
                            }
                            speed = 0;
                            // Records at 5, 10, 15 s and so on with the defaults, with no settling
                            // delay before the first step.
                            if (timeClock > tsStepTime * dataTableStep)
                            {
                                if (iDataTableProxy != null)
                                {
                                    iDataTableProxy.RecordData();
                                }
                                dataTableStep++;
                            }
                            // With the defaults the sweep ends at 5 * 26 = 130 s.
                            if (timeClock >= tsStepTime * (tsStepNumber + 1))
                            {
                                torqueSweepStep = TorqueSweep.Stop;
                            }
                            break;
                        case TorqueSweep.Stop:
                            this._8960Power = Power.Stop;
                            data8960Receiver.SetEndSweep(true);
                            break;
                    }
                    break;
                case (int)Command8960.SetupLoadCmd.WindTurbine:
                    inertia = wtInertia;
                    break;
                case (int)Command8960.SetupLoadCmd.HydraulicTurbine:
                    inertia = htInertia;
                    break;
                case (int)Command8960.SetupLoadCmd.BikeIncline:
                    // Inertia rises with the square of the wheel diameter over the gear ratio: 90
                    // * 700 * 700 / 1000 / 18 / 18 is about 136.1.
                    inertia = biMass * biWheelDiam * biWheelDiam / 1000 / biGearRatio / biGearRatio;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Runs every 50 ms on a timer thread, and only in load mode. It measures the time since
        /// the previous tick, derives torque from the last reported speed, and queues the next
        /// integrated speed target.
        /// </summary>
        private void OnFirmwareLoopTick(System.Object sender, EventArgs e)
        {
            if (loadSwitch)
            {
                DateTime dateTime;
                // initTime is 0 after a load type change, so the first tick measures nothing and
                // adds no speed.
                if (initTime == 0)
                {
                    dateTime = DateTime.Now;
                    newTime = dateTime.Ticks;
                    deltaT = 0;
                    initTime = newTime;
                }
                else
                {
                    dateTime = DateTime.Now;
                    newTime = dateTime.Ticks;
                    deltaT = (newTime - initTime);
                    initTime = newTime;
                }

                CalculTorqueFromSpeed();
                Ask8960Speed();
            }
        }

        private void OnDeconnexionTick(System.Object sender, EventArgs e)
        {
            // Single shot: the timer stops itself before restoring reconnected.
            timerDeconnection.Stop();
            reconnected = true;
        }

        /// <summary>
        /// Picks the torque model for the emulated load from instantSpeed. The result is scaled by
        /// pulleyRatio at the end and read by Ask8960Speed.
        /// </summary>
        void CalculTorqueFromSpeed()
        {
            switch (_8960LoadType)
            {
                case (int)Command8960.SetupLoadCmd.MachineLoad:
                    instantTorque = CalculMLTorqueFromSpeed(instantSpeed);
                    break;
                case (int)Command8960.SetupLoadCmd.WindTurbine:
                    // A copy: instantSpeed itself stays the shaft speed of the last reply.
                    float rotorSpeed = instantSpeed;
                    switch (wtType)
                    {
                        // For the geared types, the speed is divided down to the rotor side before
                        // the curve is evaluated, and the torque is divided again afterwards.
                        case WindTurbineType.Typical3:
                            rotorSpeed /= wtGearRatio;
                            break;
                        case WindTurbineType.Typical2:
                            rotorSpeed /= wtGearRatio;
                            break;
                        case WindTurbineType.Typical:
                            break;
                    }
                    // The turbine curve is evaluated for the speed after the gear reduction chosen
                    // above.
                    instantTorque = CalculWTTorqueFromSpeed(rotorSpeed);
                    switch (wtType)
                    {
                        case WindTurbineType.Typical:
                            break;
                        case WindTurbineType.Typical3:
                            instantTorque /= wtGearRatio;
                            break;
                        case WindTurbineType.Typical2:
                            instantTorque /= wtGearRatio;
                            break;
                    }
                    break;
                case (int)Command8960.SetupLoadCmd.HydraulicTurbine:
                    // The vane position moves first, so the torque uses the opening reached during
                    // this tick.
                    CalculVanePosition();
                    instantTorque = CalculHTTorqueFromSpeed(instantSpeed);
                    break;
                case (int)Command8960.SetupLoadCmd.BikeIncline:
                    instantTorque = CalculBiTorqueFromSpeed(instantSpeed);
                    break;
            }
            instantTorque *= pulleyRatio;
        }

        /// <summary>
        /// sLimit, m and b are shared with CalculWTTorqueFromSpeed and updated only by
        /// CalculWindturbineParameter.
        /// </summary>
        float m;
        float b;
        float sLimit;
        const float WT_PI = 3.141592653589793f;
        /// <summary>
        /// Above sLimit the wind torque is the line m * (s - sLimit), with slope equal to the
        /// polynomial's slope at sLimit, crossing zero at sLimit. Wind 12.5 gives sLimit =
        /// 118.85491 * 12.5 / 0.6, about 2476.1.
        /// </summary>
        void CalculWindturbineParameter()
        {
            sLimit = 118.85491f * wtWindSpeed / WT_RAY;
            m = CalculWTSlopeFromSpeed(sLimit);
            // Choosing b this way makes the line pass through zero torque exactly at sLimit.
            b = -(m * sLimit);
        }

        void CalculVanePosition()
        {
            // deltaT in ticks becomes seconds: at rate 10 and 50 ms per tick the opening grows by
            // 0.5, so it goes from closed to 100 in 10 s.
            instantVanePosition += ((float)deltaT) / 10000000 * htVaneSpeed;
            if (instantVanePosition < 0)
            {
                instantVanePosition = 0;
            }
            if (instantVanePosition > SP_RP)
            {
                instantVanePosition = SP_RP;
            }
        }
        double turbineP;
        /// <summary>
        /// Power comes from a gate factor times a cubic in speed, minus a linear loss term, and is
        /// divided by angular speed to give torque. At vane 100, x = 25 = r, so the gate factor is
        /// 1. At ω = 0 with the 60 Hz set, P = 3.6 * 0.4465, about 1.61, and torque = 1.61 * 60 /
        /// (2π * 20), about 0.77.
        /// </summary>
        float CalculHTTorqueFromSpeed(float s)
        {
            double a = 0.0001728;
            double b = 0.01993;
            double c = 1.007198499707E-08;
            double d = 6.523102120667E-06;
            double e = 0.07579355308799999;
            double f = 0.4465280090267;
            // Scales the 0..100 opening to the 0..25 range of the gate polynomial.
            double x = instantVanePosition * 25d / 100d;
            double vc2 = x * x;
            double r = 25d;
            double vca2 = r * r;
            double n = 360;
            double ω = s;
            double ω2 = ω * ω;
            double ω3 = ω * ω * ω;
            // The 60 Hz cases repeat the initial values, so any other network setting also uses
            // them.
            switch (data8960Receiver.ACNetwork)
            {
                case LVEmsGlobal.ACNetwork.Net120_60:
                case LVEmsGlobal.ACNetwork.Net220_60:
                    a = 0.0001728;
                    b = 0.01993;
                    c = 1.007198499707E-08;
                    d = 6.523102120667E-06;
                    e = 0.07579355308799999;
                    f = 0.4465280090267;
                    break;
                case LVEmsGlobal.ACNetwork.Net220_50:
                case LVEmsGlobal.ACNetwork.Net240_50:
                    a = 0.0001728;
                    b = 0.01993;
                    c = 1.7822E-08;
                    d = 1.06427E-05;
                    e = 0.089898989;
                    f = 0.935841238;
                    break;
            }
            turbineP = ((-a * vc2 + b * x) / (-a * vca2 + b * r) * n / 100d * (-c * ω3 + d * ω2 + e * ω + f) + -(Math.PI * 2) * 0.3f * ω / 60d);
            float r2;
            // Below 20 the divisor is held at 20, so zero speed gives a finite torque.
            if (s < 20)
            {
                r2 = (float)(turbineP * 60 / (Math.PI * 2 * 20));
            }
            else
            {
                r2 = (float)(turbineP * 60 / (Math.PI * 2 * s));
            }
            return r2;
        }

        /// <summary>
        /// Returns the turbine torque for a rotor speed: a polynomial in |s| and wind speed up to
        /// sLimit and the linear tail above it for Typical and Typical2, or the Cq table for
        /// Typical3.
        /// </summary>
        float CalculWTTorqueFromSpeed(float s)
        {
            float ω = (float)Math.Abs(s);
            float t = 0;
            float r = WT_RAY;
            switch (wtType)
            {
                case WindTurbineType.Typical:
                case WindTurbineType.Typical2:
                    r = WT_RAY;
                    // The limit test uses the signed speed while the polynomial uses |s|, so every
                    // negative speed takes the polynomial branch.
                    if (s < sLimit)
                    {
                        // With no wind the polynomial would divide by zero, so torque is 0.
                        if (wtWindSpeed == 0)
                        {
                            t = 0;
                        }
                        else
                        {
                            t = (float)(wtAirDensity * (A0 * Math.Pow(r, 9) * Math.Pow(ω, 6) / Math.Pow(wtWindSpeed, 4) - A1 * Math.Pow(r, 8) * Math.Pow(ω, 5) / Math.Pow(wtWindSpeed, 3) + A2 * Math.Pow(r, 7) * Math.Pow(ω, 4) / Math.Pow(wtWindSpeed, 2) - A3 * Math.Pow(r, 6) * Math.Pow(ω, 3) / wtWindSpeed + A4 * Math.Pow(r, 5) * Math.Pow(ω, 2) + A5 * Math.Pow(r, 4) * ω * wtWindSpeed + A6 * Math.Pow(r, 3) * Math.Pow(wtWindSpeed, 2)));
                        }
                    }
                    else
                    {
                        t = m * s + b;
                    }
                    break;
                case WindTurbineType.Typical3:
                    r = WT_RAY_PASSIVE;
                    // This computes the tip-speed ratio from the rotor speed, which the caller has
                    // already divided by wtGearRatio. If wtWindSpeed is zero, the result is infinite
                    // or NaN and is not guarded.
                    float tempS = WT_PI * 2 * r * ω / (60 * wtWindSpeed);
                    float cq;
                    if (tempS < 0)
                    {
                        cq = 0.006f;
                    }
                    else if (tempS > 16.2)
                    {
                        cq = 0;
                    }
                    else
                    {
                        // Linear interpolation between rows: a ratio of 5.1 gives row 25 (0.0674)
                        // and row 26 (0.0708) at fraction 0.5, which is 0.0691.
                        cq = (Cq[(int)((tempS) * 5) + 1, 1] - Cq[(int)((tempS) * 5), 1]) * ((tempS) * 5 - (int)((tempS) * 5)) + Cq[(int)((tempS) * 5), 1];
                    }
                    // Torque is cq times ½ρAV² times r, with A = πr². With cq 0.0691, ρ 1.225, V
                    // 12.5 and r 0.36 this is about 0.969.
                    t = cq * wtAirDensity * (float)Math.Pow(wtWindSpeed, 2) * r * WT_PI * r * r / 2;
                    break;
            }
            return t;
        }

        /// <summary>
        /// Derivative with respect to speed of the same polynomial, without its constant A6 term.
        /// The local m shadows the field, and the caller stores the result.
        /// </summary>
        float CalculWTSlopeFromSpeed(float s)
        {
            float r = WT_RAY;
            float m;
            if (wtWindSpeed == 0)
            {
                m = 0;
            }
            else
            {
                m = (float)(wtAirDensity * (A0 * Math.Pow(r, 9) * 6 * Math.Pow(s, 5) / Math.Pow(wtWindSpeed, 4) - A1 * Math.Pow(r, 8) * 5 * Math.Pow(s, 4) / Math.Pow(wtWindSpeed, 3) + A2 * Math.Pow(r, 7) * 4 * Math.Pow(s, 3) / Math.Pow(wtWindSpeed, 2) - A3 * Math.Pow(r, 6) * 3 * Math.Pow(s, 2) / wtWindSpeed + A4 * Math.Pow(r, 5) * 2 * s + A5 * Math.Pow(r, 4) * wtWindSpeed));
            }
            return m;
        }

        /// <summary>
        /// Sums rolling, drag and grade forces and turns them into shaft torque through the wheel
        /// radius and gearing, then adds the rider's torque. At 1000 with the defaults, v is about
        /// 4.07, the forces are -8.83 and -4.47, and with the rider's 1.43 the total is about 1.17.
        /// </summary>
        float CalculBiTorqueFromSpeed(float s)
        {
            const float PI2 = 6.2831855f;
            const float MASS = 9.81f;
            float v = PI2 * s * biWheelDiam / 1000 / 60 / biGearRatio;
            float t1;
            // Rolling resistance and drag change sign with the direction of travel so that they
            // always oppose it; at v = 0 the positive branch is used.
            if (v > 0)
            {
                t1 = -biCoeffRoll * biMass * MASS;
            }
            else
            {
                t1 = biCoeffRoll * biMass * MASS;
            }
            float t2;
            if (v > 0)
            {
                t2 = -biDrag * biAirDensity * biArea * (v + biWindSpeed) * (v + biWindSpeed) / 2;
            }
            else
            {
                t2 = biDrag * biAirDensity * biArea * (v + biWindSpeed) * (v + biWindSpeed) / 2;
            }
            // The grade force uses the same weight (mass times 9.81) as rolling resistance, and
            // the grade is a percentage.
            float t3 = -biMass * MASS * biRoadGrade / SP_RP;
            float t = (t1 + t2 + t3) * biWheelDiam / 1000 / (2 * biGearRatio);
            float t4;
            if (s == 0)
            {
                t4 = 1000;
            }
            else
            {
                t4 = biPowerRider * 60 / (PI2 * Math.Abs(s));
            }
            t = t + t4;
            return t;
        }

        /// <summary>
        /// Maps speed to a percentage of 3000 / pulleyRatio and interpolates the curve between the
        /// first point above it and the one before, then scales the torque percentage to
        /// TORQUE_LIMIT. With points (50, 40) and (100, 100), 1800 is 60 % and gives 52 %, that is
        /// 1.56.
        /// </summary>
        float CalculMLTorqueFromSpeed(float s)
        {
            float t = mlTNCurve[0, 0];
            // Column 0 must ascend, since the first point above the speed ends the search.
            for (int x = 1; x < mlTNCurve.GetLength(0); x++)
            {
                if (s / 3000f / pulleyRatio * SP_RP < mlTNCurve[x, 0])
                {
                    t = ((s / 3000f / pulleyRatio) * SP_RP - mlTNCurve[x, 0]) * (mlTNCurve[x, 1] - mlTNCurve[x - 1, 1]) / (mlTNCurve[x, 0] - mlTNCurve[x - 1, 0]) + mlTNCurve[x, 1];
                    break;
                }
            }
            t = t / SP_RP * 3 / pulleyRatio;
            return t;
        }

        /// <summary>
        /// Sweeps 512 diode voltages from 0 to SP_ECC1 and derives each point's current and the
        /// panel voltage, scaled by speNbrInSeries * 18 (integer 360 / 20). At i = 0, ipv is 0.106
        /// and vpv is -4.0, clamped to 0; at i = 511, vpv is about 58.4.
        /// </summary>
        void CreateSolarPanelVoltage()
        {

            for (int i = 0; i < NB_SOLAR_PANEL_POINTS; i++)
            {
                float vd = SP_ECC1 * i / (NB_SOLAR_PANEL_POINTS - 1f);
                ipv[i] = SP_ISC - SP_I0 * ((float)Math.Exp(vd / SP_VT) - 1) - vd / SP_RP;
                vpv[i] = (vd - SP_RS * ipv[i]) * speNbrInSeries * (360 / 20);
                if (vpv[i] < 0)
                {
                    vpv[i] = 0;
                }
            }
        }

        /// <summary>
        /// Recomputes the current for the same diode voltages with irradiance applied, both as a
        /// shift in the exponent and as a factor, and scales it by speNbrInParallel. At i = 0 with
        /// irradiance 1 this gives 0.106 * 30 = 3.18; with 0.5 it gives 1.59.
        /// </summary>
        void CreateSolarPanelCurrent()
        {
            float I = speIrradiance;

            // Zero irradiance is raised to 0.001, which keeps a tiny current and a finite shift.
            if (I == 0)
            {
                I = 0.001f;
            }
            for (int i = 0; i < NB_SOLAR_PANEL_POINTS; i++)
            {
                float vd = SP_ECC1 * i / (NB_SOLAR_PANEL_POINTS - 1f);
                float x = (vd + 0.02f * (1 - I)) / SP_VT;
                x = (float)Math.Exp(x) - 1;
                ipv[i] = SP_ISC - SP_I0 * x - vd / SP_RP;
                ipv[i] = ipv[i] * speNbrInParallel * I;
                // Beyond the open-circuit point the current would go negative, so it is held at 0.
                if (ipv[i] < 0)
                {
                    ipv[i] = 0;
                }
            }
        }

        /// <summary>
        /// Encodes the 12-byte frame: mode, type, parameterType and power request, then two-byte
        /// big-endian codes for speed and torque or voltage and current, then inverse inertia or
        /// frequency, and the offset in source mode. Bytes 10 and 11 stay 0 in load mode.
        /// </summary>
        byte[] Build8960Cmd()
        {
            byte[] astVal = new byte[12];
            int temporaire;

            astVal[0] = (byte)_8960ControlMode;
            if (loadSwitch)
            {
                astVal[1] = (byte)_8960LoadType;
            }
            else
            {
                astVal[1] = (byte)_8960PowerSupplyType;
            }
            astVal[2] = (byte)parameterType;
            astVal[3] = (byte)_8960Power;
            // Clearing the request here is what makes start and stop one-shot.
            _8960Power = Power.NoChange;
            if (loadSwitch)
            {
                // The load-side speed is divided by the pulley ratio and mapped from -2500..2500
                // to 0..4096: 0 gives 2048 and 1000 gives 2867.
                temporaire = (int)((speed / pulleyRatio - -SPEED_LIMIT) * 4096 / (SPEED_LIMIT * 2));
                astVal[4] = (byte)(temporaire >> 8);
                astVal[5] = (byte)(temporaire);
                // Torque is mapped from -3..3 to 0..4096, so 1.5 gives 3072.
                temporaire = (int)((torque * pulleyRatio - -TORQUE_LIMIT) * 4096 / (TORQUE_LIMIT * 2));
                astVal[6] = (byte)(temporaire >> 8);
                astVal[7] = (byte)(temporaire);
                // Inertia is sent as its rounded reciprocal: 0.01 gives 100 and 0.02831 gives 35.
                // Anything below 0.0001 is sent as 10000.
                if (inertia < 0.0001)
                {
                    temporaire = 10000;
                }
                else
                {
                    temporaire = (int)(1 / inertia + 0.5);
                }
                astVal[8] = (byte)(temporaire >> 8);
                astVal[9] = (byte)(temporaire);
            }
            else
            {
                float floatBuff;
                if (parameterType == ParameterType.ACVoltage)
                {
                    // AC amplitude is centred on 2048 with 2596 counts per 140, so 70 gives 3346;
                    // this value is truncated, not rounded.
                    floatBuff = voltage / 140 * 2596 + 2048;
                    temporaire = (int)floatBuff;
                }
                else
                {
                    floatBuff = voltage;
                    // DC voltage is offset and scaled to a 12-bit code and rounded: 13.8 gives
                    // 2231, sent as 0x08 0xB7.
                    floatBuff = (floatBuff - -154.70592f) * 4096 / 309.3363f;
                    if (floatBuff >= 0)
                    {
                        floatBuff += 0.5f;
                    }
                    else
                    {
                        floatBuff -= 0.5f;
                    }
                    temporaire = (int)floatBuff;
                }
                astVal[4] = (byte)(temporaire >> 8);
                astVal[5] = (byte)(temporaire);
                // Current uses the same rounding: 0.92 gives 2268 and 5 gives 3239.
                floatBuff = (current - -8.6021f) * 4096 / 17.2f;
                if (floatBuff >= 0)
                {
                    floatBuff += 0.5f;
                }
                else
                {
                    floatBuff -= 0.5f;
                }
                temporaire = (int)floatBuff;
                astVal[6] = (byte)(temporaire >> 8);
                astVal[7] = (byte)(temporaire);
                temporaire = (int)(frequency + 0.5);
                astVal[8] = (byte)(temporaire >> 8);
                astVal[9] = (byte)(temporaire);
                temporaire = offset;
                astVal[10] = (byte)(temporaire >> 8);
                astVal[11] = (byte)(temporaire);
            }
            return astVal;
        }

        /// <summary>
        /// Encodes vpv into the first 1024 bytes and ipv into the next 1024, each as a 12-bit code
        /// minus 2048, so 0 V and 0 A both give 0 and 3.18 gives 757. It is queued with
        /// PoolAdding.Replace.
        /// </summary>
        bool SetLookupSolarPanel()
        {
            byte[] b = new byte[LOOKUP_FRICTION_8960_SIZE * 2];
            int i, tmp;
            for (i = 0; i < LOOKUP_8960_SIZE; i++)
            {
                tmp = (int)(((vpv[i] - -154.70592f) / 309.3363f) * 4095 + 0.5) - 2048;
                b[i * 2] = (byte)(tmp >> 8);
                b[i * 2 + 1] = (byte)(tmp & 0xff);
            }
            for (i = 0; i < LOOKUP_8960_SIZE; i++)
            {
                tmp = (int)(((ipv[i] - -8.6021f) / 17.2f) * 4095 + 0.5) - 2048;
                b[LOOKUP_FRICTION_8960_SIZE + i * 2] = (byte)(tmp >> 8);
                b[LOOKUP_FRICTION_8960_SIZE + i * 2 + 1] = (byte)(tmp & 0xff);
            }
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.SetLookup8960;
            lvc.command = b;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.Replace);
        }

        bool SetLookup8960()
        {
            byte[] b = new byte[LOOKUP_FRICTION_8960_SIZE];
            int i, tmp;
            for (i = 0; i < LOOKUP_8960_SIZE; i++)
            {
                // Each value is scaled by 8192 and sent high byte first: 0.5 gives 4096, that is
                // 0x10 0x00.
                tmp = (int)(lookup[i] * 8192);
                b[i * 2] = (byte)(tmp >> 8);
                b[i * 2 + 1] = (byte)(tmp & 0xff);
            }
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.SetLookup8960;
            lvc.command = b;
            lvc.length = 0;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.Always);
        }

        bool Ask8960data()
        {
            // IfNotAdded applies to the data request, built fresh from the current targets.
            LVEmsCommand lvc = Get8960CmdAskData();
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.IfNotAdded);
        }

        bool Ask8960Switch()
        {
            LVEmsCommand lvc = Get8960CmdSwitch();
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.IfNotAdded);
        }

        /// <summary>
        /// Integrates the emulated speed. The torque surplus over tGen, divided by inertia and
        /// multiplied by deltaT in seconds, gives a change that is converted with 60 / 2π and added
        /// to sum, which is clamped per load type and sent rounded as two bytes.
        /// </summary>
        bool Ask8960Speed()
        {
            byte[] b = new byte[2];
            // With torque 1, tGen 0.5, inertia 0.01 and a 50 ms tick, the step is 50 * 0.05 = 2.5
            // per second, which converts to about 23.9.
            float theoSpeed = (float)((instantTorque - tGen) / inertia * deltaT / 10000000 * 60 / 2 / Math.PI);
            switch (_8960LoadType)
            {
                case (int)Command8960.SetupLoadCmd.MachineLoad:
                    sum += theoSpeed;
                    // Machine load may run in both directions within -3000..3000.
                    if (sum > 3000)
                    {
                        sum = 3000;
                    }
                    else if (sum < -3000)
                    {
                        sum = -3000;
                    }
                    break;
                case (int)Command8960.SetupLoadCmd.WindTurbine:
                case (int)Command8960.SetupLoadCmd.HydraulicTurbine:
                    sum += theoSpeed;
                    // Turbines only turn forward, so sum is kept in 0..3000.
                    if (sum > 3000)
                    {
                        sum = 3000;
                    }
                    else if (sum < 0)
                    {
                        sum = 0;
                    }
                    break;
                case (int)Command8960.SetupLoadCmd.BikeIncline:
                    // The bike caps each step's increase at 500 before integrating.
                    if (theoSpeed > 500)
                    {
                        theoSpeed = 500;
                    }
                    sum += theoSpeed;
                    if (sum > 3000)
                    {
                        sum = 3000;
                    }
                    else if (sum < 0)
                    {
                        sum = 0;
                    }
                    break;
            }
            // Rounded and sent as the low 16 bits, high byte first: 1000.4 gives 0x03 0xE8.
            int temporaire = (int)(sum + 0.5);
            b[0] = (byte)(temporaire >> 8);
            b[1] = (byte)(temporaire);
            LVEmsCommand lvc = new LVEmsCommand();
            lvc.name = LVEmsGlobal.Commands.Ask8960Speed;
            lvc.command = b;
            lvc.length = 2;
            lvc.module = LVEmsGlobal.Module.Module8960;
            return data8960Receiver.AddCommand8960(lvc, LVEmsGlobal.PoolAdding.IfNotAdded);
        }
        #endregion
    }
}
