#region Using directives

using System;
using System.Collections;
using RaltaLia.Settings;
using RaltaLia.GarmeTec.LVEmsCommon;

#endregion

namespace RaltaLia.GarmeTec.Acq
{
	/// <summary>
	/// This class provides a communication layer that forwards the EMS DAI 
	/// commands to the controllers of the individual modules and functions.
	/// </summary>
	partial class LVEmsDaiController : MarshalByRefObject, LVEmsCommon.IEmsDaiController, RaltaLia.Acq.IController, RaltaLia.Acq.IBufferController
	{
		#region LVEmsDacController specific methods
		#region LV8960EMS methods
        /// <summary>
        /// Set pulley ratio flagg:
        /// - 0:5
        /// - 1:1
        /// - 2:5:8
        /// </summary>
        /// <param name="pRatioMode">flag</param>
        public void Set8960PulleyRatio(int pRatioMode)
        {
            // The flag is forwarded unchecked. Only the three values listed above are documented.
            _8960Controller.Set8960PulleyRatio(pRatioMode);
        }
        /// <summary>
        /// This method is used to set the type of power supply used in the 
        /// 8960 module
        /// The myPowerSupplyType parameter can have the following values:
        /// -3  --  DC Motor Controller 
        /// -2  --  AC Power Source
        /// -1  --  Charging Battery
        /// 0   --  Battery Simulator 24 V
        /// 1   --  Wind Turbine            
        /// 2   --  Hydraulic Turbine
        /// 3   --  PV Array                
        /// 4   --  User-Defined 1
        /// 5   --  User-Defined 2
        /// For instance, the value -1 will set the power supply type to Charging Battery
        /// The value 0 will set the power supply type to Battery Simulator 24 V
        /// </summary>
        /// <param name="powerSupplyType">New type of power suppply to be used</param>
        public void Set8960PowerSupplyType(int powerSupplyType)
        {
            // Stored on the controller as given. This layer does not check that the value is
            // within the documented range of -3 to 5.
            _8960Controller.PowerSupplyType = powerSupplyType;
        }

        /// <summary>
        /// This method is used to set the type of load used in the 
        /// 8960 module
        /// The loadType parameter can have the following values:
        /// -4	--	Electric Loading System
        /// -3  --  DC Motor Controller 
        /// -2  --  AC Power Source
        /// -1  --  Charging Battery
        /// 0   --  Battery Simulator 24 V
        /// 1   --  Wind Turbine            
        /// 2   --  Hydraulic Turbine
        /// 3   --  PV Array                
        /// 4   --  User-Defined 1
        /// 5   --  User-Defined 2
        /// For instance, the value -1 will set the power supply type to Charging Battery
        /// The value 0 will set the power supply type to Battery Simulator 24 V
        /// </summary>
        /// <param name="loadType">New type of load to be used</param>
        public void Set8960LoadType(int loadType)
        {
            // The load type documents one more value than the power supply type: -4, Electric
            // Loading System. No range check is made at this layer.
            _8960Controller.LoadType = loadType;
        }
        /// <summary> 
        /// Enables the 8960 recording
        /// </summary>
        /// <param name="recordData">flag</param>
        public void Set8960RecordData(YesNo recordData)
        {
            _8960Controller.Set8960RecordData(recordData);
        }		
		/// <summary>
		/// Sets the thermistor type that is connected to the 8960
        /// AMBIENT = 0
        /// HEATSINK = 1
		/// </summary>
		/// <param name="thermistorType">Type of thermistor connected to the 8960 module</param>
        public void SetThermistorType(LVEms8960.ThermistorType thermistorType)
        {
            // The enum value is forwarded as is. The documented values are AMBIENT = 0 and
            // HEATSINK = 1.
            _8960Controller.ThermistorType = thermistorType;          
        }
		/// <summary>
		/// Set 8960 operating status (start/stop).
		/// </summary>
		/// <param name="operationStatus">status (0=OFF 1=ON 2=EMESTOP 5=ONLYFPGA)</param>
        public void Set8960OpStatus(int operationStatus)
        {
            // The status goes to the controller first. The 8960 receiver's disconnection count is
            // reset afterwards.
            _8960Controller.Set8960OpStatus(operationStatus);
            // This runs on every status change, including OFF and emergency stop. The count
            // therefore only covers the time since the most recent status set through this method.
            data8960Receiver.Reset8960NbDeconnection();
        }
		/// <summary>
		/// Read 8960 operation status.
		/// </summary>
		/// <returns>status</returns>
        public LVEms8960.Power Get8960OpStatus()
        {
            return _8960Controller.Get8960OpStatus();
        }
        /// <summary>
        /// Set 8960 output voltage in "Power Supply" (battery simulator) mode.
        /// </summary>
        /// <param name="value">voltage</param>
        public void Set8960Voltage(float value)
        {
            _8960Controller.Set8960Voltage(value);
        }
        /// <summary>
        /// Set 8960 positive voltage in "DC MTR" mode.
        /// </summary>
        /// <param name="value">positive voltage</param>
        public void Set8960VoltagePlus(float value)
        {
            _8960Controller.Set8960VoltagePlus(value);
        }
        /// <summary>
        /// Set 8960 negative voltage in "DC MTR" mode.
        /// </summary>
        /// <param name="value">negative voltage</param>
        public void Set8960VoltageNeg(float value)
        {
            _8960Controller.Set8960VoltageNeg(value);
        }
        /// <summary>
        /// Set 8960 output current in "Power Supply", "DC MTR" mode.
        /// </summary>
        /// <param name="value">current</param>
        public void Set8960Current(float value)
        {
            _8960Controller.Set8960Current(value);
        }
        /// <summary>
        /// Set 8960 positive current in "DC MTR" mode.
        /// </summary>
        /// <param name="value">positive current</param>
        public void Set8960CurrentPlus(float value)
        {
            _8960Controller.Set8960CurrentPlus(value);
        }
        /// <summary>
        /// Set 8960 negative current in "DC MTR" mode.
        /// </summary>
        /// <param name="value">negative current</param>
        public void Set8960CurrentNeg(float value)
        {
            _8960Controller.Set8960CurrentNeg(value);
        }
        /// <summary>
        /// Set 8960 AC Source Voltage value.
        /// </summary>
        /// <param name="value">Voltage</param>
        public void Set8960ACSourceVoltage(float value)
        {
            _8960Controller.Set8960ACSourceVoltage(value);
        }
        /// <summary>
        /// Set 8960 AC Source Offset value.
        /// </summary>
        /// <param name="value">Offset</param>
        public void Set8960ACSourceOffset(int value)
        {
            _8960Controller.Set8960ACSourceOffset(value);
        }
        /// <summary>
        /// Set 8960 AC Source Frequency value.
        /// </summary>
        /// <param name="value">Frequency</param>
        public void Set8960ACSourceFrequency(int value)
        {
            _8960Controller.Set8960ACSourceFrequency(value);
        }
        /// <summary>
        /// Set 8960 output voltage in "AC-50Hz Power" mode.
        /// </summary>
        /// <param name="value">voltage</param>
        public void Set8960AC50Voltage(float value)
        {
            _8960Controller.Set8960AC50Voltage(value);
        }
        /// <summary>
        /// Set 8960 output voltage in "AC-60Hz Power" mode.
        /// </summary>
        /// <param name="value">voltage</param>
        public void Set8960AC60Voltage(float value)
        {
            _8960Controller.Set8960AC60Voltage(value);
        }
        /// <summary>
        /// Set 8960 "Float voltage" for FLA/VRLA De Battery.
        /// </summary>
        /// <param name="value">FLoat voltage</param>
        public void Set8960FloFloatVoltage(float value)
        {
            _8960Controller.Set8960FloFloatVoltage(value);
        }
        /// <summary>
        /// Set 8960 "Max current" for FLA/VRLA De Battery.
        /// </summary>
        /// <param name="value">Max current</param>
        public void Set8960FlaMaxCurrent(float value)
        {
            _8960Controller.Set8960FlaMaxCurrent(value);
        }
        /// <summary>
        /// Set 8960 "Gassing voltage" for FLA/VRLA De Battery.
        /// </summary>
        /// <param name="value">Gassing voltage</param>
        public void Set8960FlaGassingVoltage(float value)
        {
            _8960Controller.Set8960FlaGassingVoltage(value);
        }
        /// <summary>
        /// Set 8960 "CC (constant current)" for FLA/VRLA De Battery.
        /// </summary>
        /// <param name="value">CC (constant current)</param>
        public void Set8960FlaCCurrent(float value)
        {
            _8960Controller.Set8960FlaCCurrent(value);
        }
        /// <summary>
        /// Set 8960 "Float voltage" for FLA/VRLA De Battery.
        /// </summary>
        /// <param name="value">Float voltage</param>
        public void Set8960FlaFloatVoltage(float value)
        {
            _8960Controller.Set8960FlaFloatVoltage(value);
        }
        /// <summary>
        /// Set 8960 "CV Current" for Charging Battery.
        /// </summary>
        /// <param name="value">CV Current</param>
        public void Set8960CvCurrent(float value)
        {
            _8960Controller.Set8960CvCurrent(value);
        }
        /// <summary>
        /// Set 8960 "Cut-off Voltage" for Charging Battery.
        /// </summary>
        /// <param name="value">Cut-off Voltage</param>
        public void Set8960CvCutoffVoltage(float value)
        {
            _8960Controller.Set8960CvCutoffVoltage(value);
        }
        /// <summary>
        /// Set 8960 "TCO" for Charging Battery.
        /// </summary>
        /// <param name="value">TCO</param>
        public void Set8960CvTCO(float value)
        {
            _8960Controller.Set8960CvTCO(value);
        }
        /// <summary>
        /// Set 8960 "Current" for Charging Battery.
        /// </summary>
        /// <param name="value">Current</param>
        public void Set8960TcCurrent(float value)
        {
            _8960Controller.Set8960TcCurrent(value);
        }
        /// <summary>
        /// Set 8960 "Time limit" for Charging Battery.
        /// </summary>
        /// <param name="value">Time limit</param>
        public void Set8960TcTimeLimit(float value)
        {
            _8960Controller.Set8960TcTimeLimit(value);
        }
        /// <summary>
        /// Set 8960 "TCO" for Charging Battery.
        /// </summary>
        /// <param name="value">TCO</param>
        public void Set8960TcTCO(float value)
        {
            _8960Controller.Set8960TcTCO(value);
        }
        /// <summary>
        /// Set 8960 "Current" for Charging Battery.
        /// </summary>
        /// <param name="value">Current</param>
        public void Set8960DVCurrent(float value)
        {
            _8960Controller.Set8960DVCurrent(value);
        }
        /// <summary>
        /// Set 8960 "dV" for Charging Battery.
        /// </summary>
        /// <param name="value">dV</param>
        public void Set8960DVdV(float value)
        {
            _8960Controller.Set8960DVdV(value);
        }
        /// <summary>
        /// Set 8960 "TCO" for Charging Battery.
        /// </summary>
        /// <param name="value">TCO</param>
        public void Set8960DVTCO(float value)
        {
            _8960Controller.Set8960DVTCO(value);
        }
        /// <summary>
        /// Set 8960 "Current" for Charging Battery.
        /// </summary>
        /// <param name="value">Current</param>
        public void Set8960DTCurrent(float value)
        {
            _8960Controller.Set8960DTCurrent(value);
        }
        /// <summary>
        /// Set 8960 "dT" for Charging Battery.
        /// </summary>
        /// <param name="value">dT</param>
        public void Set8960DTdT(float value)
        {
            _8960Controller.Set8960DTdT(value);
        }
        /// <summary>
        /// Set 8960 "TCO" for Charging Battery.
        /// </summary>
        /// <param name="value">TCO</param>
        public void Set8960DTTCO(float value)
        {
            _8960Controller.Set8960DTTCO(value);
        }
        /// <summary>
        /// Set 8960 "TCO" for Charging Battery.
        /// </summary>
        /// <param name="value">TCO</param>
        public void Set8960TscTCO(float value)
        {
            _8960Controller.Set8960TscTCO(value);
        }

         /// <summary>
       /// Set 8960 "Current #1" for Battery Simulator Module.
       /// </summary>
       /// <param name="value">Current #1</param>
        public void Set8960TscCurrent1(float value)
        {
            _8960Controller.Set8960TscCurrent1(value);
        }
        /// <summary>
        /// Set 8960 "-dT/dt #1" for Charging Battery.
        /// </summary>
        /// <param name="value">-dT/dt #1</param>
        public void Set8960TscdT1(float value)
        {
            _8960Controller.Set8960TscdT1(value);
        }

        /// <summary>
        /// Set 8960 "Current #2" for Battery Simulator Module.
        /// </summary>
        /// <param name="value">Current #2</param>
        public void Set8960TscCurrent2(float value)
        {
            _8960Controller.Set8960TscCurrent2(value);
        }

        /// <summary>
        /// Set 8960 "Duration #2" for Charging Battery.
        /// </summary>
        /// <param name="value">Duration #2</param>
        public void Set8960TscDuration2(float value)
        {
            _8960Controller.Set8960TscDuration2(value);
        }

        
        /// <summary>
        /// Set 8960 "Current #3" for Battery Simulator Module.
        /// </summary>
        /// <param name="value">Current #3</param>
        public void Set8960TscCurrent3(float value)
        {
            _8960Controller.Set8960TscCurrent3(value);
        }

        /// <summary>
        /// Set 8960 "Current" for Charging Battery.
        /// </summary>
        /// <param name="value">Current</param>
        public void Set8960DisCurrent(float value)
        {
            _8960Controller.Set8960DisCurrent(value);
        }

        /// <summary>
        /// Set 8960 "Duration" for Charging Battery.
        /// </summary>
        /// <param name="value">Duration</param>
        public void Set8960DisDuration(float value)
        {
            _8960Controller.Set8960DisDuration(value);
        }

        
        /// <summary>
        /// Set 8960 "Cut-off Voltage" for Charging Battery.
        /// </summary>
        /// <param name="value">Cut-off Voltage</param>
        public void Set8960DisCutoffVoltage(float value)
        {
            _8960Controller.Set8960DisCutoffVoltage(value);
        }


        /// <summary>
        /// Set 8960 "Torque Step" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Torque Step</param>
        public void Set8960TqTorque2Quad(float value)
        {
            _8960Controller.Set8960TqTorque2Quad(value);
        }

        /// <summary>
        /// Set 8960 "Initial Speed in the CW Direction" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Initial Speed in the CW Direction</param>
        public void Set8960SpPrimeMoverCW(float value)
        {
            _8960Controller.Set8960SpPrimeMoverCW(value);  
        }

        /// <summary>
        /// Set 8960 "Initial Speed in the CCW Direction" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Initial Speed in the CCW Direction</param>
        public void Set8960SpPrimeMoverCCW(float value)
        {
            _8960Controller.Set8960SpPrimeMoverCCW(value);  
        }

        /// <summary>
        /// Set 8960 "Initial Speed in the CW Direction" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Initial Speed in the CW Direction</param>
        public void Set8960SpCSPrimeMoverCW(float value)
        {
            _8960Controller.Set8960SpCSPrimeMoverCW(value);  
        }

        /// <summary>
        /// Set 8960 "Initial Speed in the CCW Direction" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Initial Speed in the CCW Direction</param>
        public void Set8960SpCSPrimeMoverCCW(float value)
        {
            _8960Controller.Set8960SpCSPrimeMoverCCW(value);  
        }

        /// <summary>
        /// Set 8960 "Speed Step" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Speed Step</param>
        public void Set8960SpSpeed4Quad(float value)
        {
            _8960Controller.Set8960SpSpeed4Quad(value);  
        }

        /// <summary>
        /// Set 8960 "CW Torque" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">CW Torque</param>
        public void Set8960TqCTPrimeMoverCW(float value)
        {
            _8960Controller.Set8960TqCTPrimeMoverCW(value);
        }

        /// <summary>
        /// Set 8960 "CCW Torque" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">CCW Torque</param>
        public void Set8960TqCTPrimeMoverCCW(float value)
        {
            _8960Controller.Set8960TqCTPrimeMoverCCW(value);
        }

        /// <summary>
        /// Set 8960 "Inertia" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Inertia</param>
        public void Set8960MlInertia(float value)
        {
            _8960Controller.Set8960MlInertia(value);
        }
        /// <summary>
        /// Set 8960 "TN Curve" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">TN Curve</param>
        public void Set8960MlTNCurve(float[,] value)
        {
            // Two-dimensional torque-speed table. Its shape and size are not checked here; they
            // are left to the 8960 controller.
            _8960Controller.Set8960MlTNCurve(value);
        }
        /// <summary>
        /// Set 8960 "Start Speed" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Start Speed</param>
        public void Set8960SsStartSpeed(float value)
        {
            _8960Controller.Set8960SsStartSpeed(value);
        }
        /// <summary>
        /// Set 8960 "Finish Speed" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Finish Speed</param>
        public void Set8960SsFinishSpeed(float value)
        {
            _8960Controller.Set8960SsFinishSpeed(value);
        }
        /// <summary>
        /// Set 8960 "Step Number" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Step Number</param>
        public void Set8960SsStepNumber(float value)
        {
            _8960Controller.Set8960SsStepNumber(value);
        }
        /// <summary>
        /// Set 8960 "Step Time" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Step Time</param>
        public void Set8960SsStepTime(float value)
        {
            _8960Controller.Set8960SsStepTime(value);
        }
        /// <summary>
        /// Set 8960 "Start Torque" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Start Torque</param>
        public void Set8960TsStartTorque(float value)
        {
            _8960Controller.Set8960TsStartTorque(value);
        }
        /// <summary>
        /// Set 8960 "Finish Torque" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Finish Torque</param>
        public void Set8960TsFinishTorque(float value)
        {
            _8960Controller.Set8960TsFinishTorque(value);
        }
        /// <summary>
        /// Set 8960 "Step Number" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Step Number</param>
        public void Set8960TsStepNumber(float value)
        {
            _8960Controller.Set8960TsStepNumber(value);
        }
        /// <summary>
        /// Set 8960 "Step Time" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Step Time</param>
        public void Set8960TsStepTime(float value)
        {
            _8960Controller.Set8960TsStepTime(value);
        }
        /// <summary>
        /// Set 8960 "Wind Turbine Type" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Wind Turbine Type</param>
        public void Set8960WtType(LVEms8960.WindTurbineType value)
        {
            _8960Controller.Set8960WtType(value);
        }
        /// <summary>
        /// Set 8960 "Wind Speed" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Wind Speed</param>
        public void Set8960WtWindSpeed(float value)
        {
            _8960Controller.Set8960WtWindSpeed(value);
        }
        /// <summary>
        /// Set 8960 "Air Density" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Air Density</param>
        public void Set8960WtAirDensity(float value)
        {
            _8960Controller.Set8960WtAirDensity(value);
        }

        /// <summary>
        /// Set 8960 "Inertia" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Inertia</param>
        public void Set8960WtInertia(float value)
        {
            _8960Controller.Set8960WtInertia(value);
        }

        /// <summary>
        /// Set 8960 "Gear Ratio" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Gear Ratio</param>

        public void Set8960WtGearRatio(float value)
        {
            _8960Controller.Set8960WtGearRatio(value);
        }

        /// <summary>
        /// Set 8960 "Number in Series" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Number in Series</param>        
        public void Set8960SpeNbrInSeries(int value)
        {
            _8960Controller.Set8960SpeNbrInSeries(value);
        }

        /// <summary>
        /// Set 8960 "Number in Parallel" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Number in Parallel</param>    
        public void Set8960SpeNbrInParallel(int value)
        {
            _8960Controller.Set8960SpeNbrInParallel(value);
        }

        /// <summary>
        /// Set 8960 "Irradiance" for Prime Mover Simulator Module.
        /// </summary>
        /// <param name="value">Irradiance</param>    
        public void Set8960SpeIrradiance(int value)
        {
            _8960Controller.Set8960SpeIrradiance(value);
        }

        /// <summary>
        /// Allows to start the 8960 module in controlled mode (mode 0)
        /// </summary>
        /// <param name="started">Power state to set</param>
        public void StartInFirmware(LVEms8960.Power started)
        {
            // Passes a Power state. The mode is not chosen by the caller.
            _8960Controller.StartInFirmware(started);
        }
        /// <summary>
        /// Allows to refresh the data in the 8960 module
        /// </summary>
        public void Refresh8960()
        {
            _8960Controller.Refresh8960();
        }
        /// <summary>
        /// Allows to initialize the 8960 data in the firmware
        /// </summary>
        public void Init8960()
        {
            _8960Controller.Init8960();
        }
        /// <summary>
        /// Called by the Acq polling task, allowing to poll the module data when polling state is set
        /// </summary>
        public void Poll8960()
        {
            // Forwards one poll request per call. The polling state itself is held by the 8960
            // controller.
            _8960Controller.Poll8960();
        }

        #region 8960 Common Section
        
        #region 8960 DAI

        /// <summary>
        /// 8960 Load Switch
        /// if "ON", the Event contacts are closed
        /// if "OFF", otherwise
        /// </summary>
        /// <param name="value">Load Switch</param>
        public void Set8960LoadSwitch(bool value)
        {
            // The controller method is named SetLoadSwitch. The bool goes straight through: true
            // closes the event contacts, false opens them.
            _8960Controller.SetLoadSwitch(value);
        }

        #endregion
        
        #region Friction
        ///<summary>
        /// Set 8960 friction lookup
        /// </summary>
        /// <param name="table">Friction LUT table</param>
        public void Set8960FrictionLookup(int[] table)
        {
            // The table length is not checked here. The array is handed to the 8960 controller as
            // received.
            _8960Controller.Set8960FrictionLookup(table);
        }

        /// <summary>
        /// Bare command with no data. The friction table itself is supplied through
        /// Set8960FrictionLookup.
        /// </summary>
        public void Set8960FrictionCalibrationMode()
        {
            _8960Controller.Set8960FrictionCalibrationMode();
        }

        /// <summary>
        /// Bare command with no data. It is forwarded unchanged to the 8960 controller.
        /// </summary>
        public void Set8960CopyDefaultFriction()
        {
            _8960Controller.Set8960CopyDefaultFriction();
        }

        /// <summary>
        /// Bare command with no data. It is forwarded unchanged to the 8960 controller.
        /// </summary>
        public void Set8960OverwriteFrictionLUT()
        {
            _8960Controller.Set8960OverwriteFrictionLUT();
        }
        #endregion
        #endregion
        #region 8960 Combined Section
        #region Hydraulic Turbine
        /// <summary>
        /// Set 8960 "Hydraulic Turbine Type" for Hydraulic Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Hydraulic Turbine Type</param>
        public void Set8960HtType(LVEms8960.HydraulicTurbineType value)
        {
            _8960Controller.Set8960HtType(value);
        }
        /// <summary>
        /// Set 8960 "Vane Speed (max.)" for Hydraulic Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Vane Speed (max.)</param>
        public void Set8960HtVaneSpeedMax(float value)
        {
            _8960Controller.Set8960HtVaneSpeedMax(value);
        }
        /// <summary>
        /// Set 8960 "Vane Speed" for Hydraulic Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Vane Speed</param>
        public void Set8960HtVaneSpeed(float value)
        {
            _8960Controller.Set8960HtVaneSpeed(value);
        }
        /// <summary>
        /// Set 8960 "Inertia" for Hydraulic Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Inertia</param>
        public void Set8960HtInertia(float value)
        {
            _8960Controller.Set8960HtInertia(value);
        }
        #endregion
        #region Bicycle
        /// <summary>
        /// Set BGA "Mass" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Mass</param>
        public void Set8960BiMass(float value)
        {
            _8960Controller.Set8960BiMass(value);
        }
        /// <summary>
        /// Set BGA "Wheel Diameter" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Wheel Diameter</param>
        public void Set8960BiWheelDiam(float value)
        {
            _8960Controller.Set8960BiWheelDiam(value);
        }
        /// <summary>
        /// Set BGA "Coefficient of Rolling Resistance" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Coefficient of Rolling Resistance</param>
        public void Set8960BiCoeffRoll(float value)
        {
            _8960Controller.Set8960BiCoeffRoll(value);
        }
        /// <summary>
        /// Set BGA "Gear Ratio" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Gear Ratio</param>
        public void Set8960BiGearRatio(float value)
        {
            _8960Controller.Set8960BiGearRatio(value);
        }
        /// <summary>
        /// Set BGA "Surface Area" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Surface Area</param>
        public void Set8960BiArea(float value)
        {
            _8960Controller.Set8960BiArea(value);
        }
        /// <summary>
        /// Set BGA "Air Drag Coefficient" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Air Drag Coefficient</param>
        public void Set8960BiDrag(float value)
        {
            _8960Controller.Set8960BiDrag(value);
        }
        /// <summary>
        /// Set BGA "Air Density" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Air Density</param>
        public void Set8960BiAirDensity(float value)
        {
            _8960Controller.Set8960BiAirDensity(value);
        }
        /// <summary>
        /// Set BGA "Wind Speed(m/s)" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Wind Speed(m/s)</param>
        public void Set8960BiWindSpeed(float value)
        {
            _8960Controller.Set8960BiWindSpeed(value);
        }
        /// <summary>
        /// Set BGA "Road Grade" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Road Grade</param>
        public void Set8960BiRoadGrade(float value)
        {
            _8960Controller.Set8960BiRoadGrade(value);
        }
        /// <summary>
        /// Set BGA "Power" for Bicycle/Wind Turbine Simulator Module.
        /// </summary>
        /// <param name="value">Power</param>
        public void Set8960BiPowerRider(float value)
        {
            _8960Controller.Set8960BiPowerRider(value);
        }
        #endregion
        #endregion
        #region 8960 general setup and settings

        /// <summary>
        /// Get 8960 Vane Position
        /// </summary>
        public float Get8960VanePosition()
        {
            // A plain read of the 8960 controller's VanePosition property.
            return _8960Controller.VanePosition;
        }
        /// <summary>
        /// Sets the 8960 configuration parameters, Language, units and Analog output.
        /// </summary>
        /// <param name="language">8960 Language</param>
        /// <param name="units">8960 Units</param>
        /// <param name="analogOutputN">8960 Analog output No.</param>
        public void Set8960LanguageAndUnits(byte language, byte units, byte analogOutputN)
        {
            // All three settings are sent in one call. Each is a byte, so values are limited to
            // 0–255 by the signature.
            _8960Controller.Set8960LanguageAndUnits(language, units, analogOutputN);
        }

        /// <summary>
        /// Gets the 8960 configuration parameters, Language, units and Analog output.
        /// </summary>
        /// <param name="language">8960 Language</param>
        /// <param name="units">8960 Units</param>
        /// <param name="nScale">8960 Analog output No.</param>
        public void Get8960LangAndUnits(ref byte language, ref byte units, ref byte nScale)
        {
            // The three values are passed by ref. Over .NET Remoting the values written by the
            // controller are marshaled back to the caller, so whatever the caller passes in may be
            // overwritten. nScale corresponds to the analogOutputN argument of
            // Set8960LanguageAndUnits.
            _8960Controller.Get8960LangAndUnits(ref language, ref units, ref nScale);
        }
        #endregion
         #endregion
        #region LV8540EMS methods

        /// <summary>
        /// Set 8540 control mode (NONEDC/DCMTRCTRL/ENGINECTRL).
        /// </summary>
        /// <param name="value">function</param>
        public void Set8540Function(LVEms8540.Function value)
        {
            _8540Controller.Set8540Function(value);
        }
        /// <summary>
        /// Set 8540 on/off.	
        /// </summary>
        /// <param name="value">Off/On/EmergencyStop</param>
        public void Set8540StartStop(LVEms8540.Power value)
        {
            // Emergency stop is one of the Power values and is forwarded like Off and On.
            _8540Controller.Set8540StartStop(value);
        }
        /// <summary>
        /// Set 8540 speed
        /// </summary>
        /// <param name="value">speed</param>
        public void Set8540Speed(float value)
        {
            _8540Controller.Set8540Speed(value);
        }
        /// <summary>
        /// Set 8540 torque.
        /// </summary>
        /// <param name="value">torque</param>
        public void Set8540Torque(float value)
        {
            _8540Controller.Set8540Torque(value);
        }
        /// <summary>
        /// Refresh the 8540 outputs command in the firmware
        /// This method is used to set the output of the 8540 module in 
        /// the firmware
        /// </summary>
        public void Refresh8540()
        {
            _8540Controller.Refresh8540();
        }
        #endregion
		#endregion

		#region LVEmsWorkstation specific methods
        #region Metering and Harmonic methods

        /// <summary>
        /// Starts metering acquisition after checking the metering inputs of each powered module
        /// and the sample buffer size. Modules are checked in a fixed order: chopper, PMSM,
        /// thyristor, PWM rectifier, synchroscope, home energy, STATCOM, SVC, generator, DFIG. The first
        /// error is returned at once. In that case the later modules and the buffer size are not
        /// checked and nothing is started. With validation false the module checks are skipped, but
        /// the buffer rule still applies. NO_ERROR is returned only when acquisition was started.
        /// </summary>
        public LVEmsGlobal.ErrorType SetStartMeteringAcq(bool validation)
        {
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;

            // Chopper
            if (chopperController.GetChopperPower())
            {
                // A module's metering inputs are checked only when the module is powered and the
                // caller asked for validation. The inputs of an unpowered module are never checked
                // here.
                if (validation == true)
                {
                    error = ValidateMeteringInputForChopper();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }
            if (pmsmController.GetPmsmPower())
            {
                if (validation == true)
                {
                    error = ValidateMeteringInputForPmsm();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }
            if (thyristorController.GetThyristorPower())
            {
                if (validation == true)
                {
                    error = ValidateMeteringInputForThyristor();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }
            if (pwmRectifierController.GetPwmRectifierPower())
            {
                if (validation == true)
                {
                    error = ValidateMeteringInputForPwmRectifier();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }
            if (synchroscopeController.GetSynchroscopePower())
            {
                if (validation == true)
                {
                    error = ValidateMeteringInputForSynchroscope();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }

            // Home Energy
            if (homeEnergyController.GetHomeEnergyPower())
            {
                if (validation == true)
                {
                    error = ValidateMeteringInputForHomeEnergy();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }
            if (statComController.GetStatComPower())
            {
                if (validation == true)
                {
                    error = ValidateMeteringInputForStatCom();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }
            if (svcController.GetSvcPower())
            {
                if (validation == true)
                {
                    error = ValidateMeteringInputForSvc();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }
            // The generator is gated by whether its control is opened, not by a power getter like
            // the other modules.
            if (generatorController.GeneratorCtrlOpened)
            {
                if (validation == true)
                {
                    error = ValidateMeteringInputForGenerator();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }
            if (dfigController.GetDfigPower())
            {
                if (validation == true)
                {
                    error = ValidateMeteringInputForDfig();
                    if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    {
                        return error;
                    }
                }
            }

            // Check number of sample per cycle
            int nbSamplePerInput = meteringController.GetNbSamplePerInput();
            int totSample = nbSamplePerInput * meteringController.NbInput;
            // Buffer-size rule. It runs whether or not validation was asked for. The total is the
            // per-input sample count times the number of inputs, and it must not exceed 16384. If
            // the total would still fit when doubled, each input must have at least 2048 samples.
            // Examples: 17 inputs of 1024 give 17408, which is too many. 8 inputs of 1024 give
            // 8192, and doubled that is exactly 16384, so 1024 per input is too few. 9 inputs of
            // 1024 give 9216, and doubled that is 18432, so it is accepted. 4 inputs of 2048 give
            // 8192 and are accepted, because 2048 is not below 2048.
            if (totSample > 16384)
            {
                // Returned without starting acquisition. At 1024 samples per input this allows at
                // most 16 inputs. At 2048 per input it allows at most 8.
                error = LVEmsGlobal.ErrorType.METERING_TOO_MANY_INPUTS;
            }
            else
            {
                // Equality counts as fitting, so a total of exactly 8192 is treated as "doubled
                // still fits". A per-input count under 2048 is therefore accepted only when the
                // total is above 8192. For example, 2 inputs of 1024 (total 2048) are refused.
                if (((totSample * 2) <= 16384) && (nbSamplePerInput < 2048))
                {
                    // Both parts must hold for this error. A small total alone is accepted as long
                    // as each input has 2048 samples or more.
                    error = LVEmsGlobal.ErrorType.METERING_NOT_ENOUGH_SAMPLE;
                }
            }
                
            // Every module failure has already returned, so a non-NO_ERROR value here can only
            // come from the buffer rule.
            if (error == LVEmsGlobal.ErrorType.NO_ERROR)
            {
                // Always passes true, so this method only ever starts metering. Its bool argument
                // selects validation, not start or stop.
                meteringController.SetStartMeteringAcq(true);
            }
            return error;
        }
        /// <summary>
        /// inputs is an untyped ArrayList, and its contents are not checked at this layer. The
        /// input count used by the buffer rule in SetStartMeteringAcq is read from the metering
        /// controller.
        /// </summary>
        public void SetMeteringInputs(int meter, ArrayList inputs)
        {
            meteringController.SetMeteringInputs(meter,inputs);
        }
        /// <summary>
        /// Goes to dataReceiver, not to the metering controller. Min and max are forwarded without
        /// checking their order.
        /// </summary>
        public void SetAIInputRange(int index, float min, float max)
        {
            dataReceiver.SetAIInputRange(index, min, max);
        }
        public void SetNbSamplePerInput(int nb)
        {
           // No range check here. An unsuitable count is only rejected later, by the buffer rule
           // when metering is started.
           meteringController.NbSamplePerInput = nb;
        }
        public int GetNbSamplePerInput()
        {
            // This is the same getter SetStartMeteringAcq uses for the buffer rule.
            return meteringController.GetNbSamplePerInput();
        }
        public void SetSampleFrequency(float freq)
        {
            // Stored as given. The sample frequency plays no part in the buffer rule.
            meteringController.SampleFreq = freq;
        }
        public float GetSampleFrequency()
        {
            return meteringController.SampleFreq;
        }
        public void SetNbCycles(int cycles)
        {
             // The number of cycles plays no part in the buffer rule at start.
             meteringController.SetNbCycles(cycles);
        }

        public float GetFundamentalFreq()
        {
            return harmonicController.GetFundamentalFreq();
        }

        public void SetHarmonicInput(int input)
        {
            // A single input index, forwarded unchecked.
            harmonicController.SetHarmonicInput(input);
        }

        public void SetFundamentalFreq(float freq)
        {
            harmonicController.SetFundamentalFreq(freq);
        }

        /// <summary>
        /// Starts or stops harmonic acquisition. Unlike metering, the inputs of every powered
        /// module are always validated, with no flag to skip it, and no sample buffer check is
        /// made. The module order and first-error return are the same as in SetStartMeteringAcq.
        /// Validation runs for both true and false, so a stop request is also refused and not
        /// forwarded while a powered module's harmonic inputs fail.
        /// </summary>
        public LVEmsGlobal.ErrorType SetStartHarmonicAcq(bool value)
        {
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;

            // Chopper
            if (chopperController.GetChopperPower())
            {
                // No validation flag gates this. The check runs for every powered module.
                error = ValidateHarmonicInputForChopper();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }
            if (pmsmController.GetPmsmPower())
            {
                error = ValidateHarmonicInputForPmsm();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }
            if (thyristorController.GetThyristorPower())
            {
                error = ValidateHarmonicInputForThyristor();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }
            if (pwmRectifierController.GetPwmRectifierPower())
            {
                error = ValidateHarmonicInputForPwmRectifier();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }

            if (synchroscopeController.GetSynchroscopePower())
            {
                error = ValidateHarmonicInputForSynchroscope();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }

            // Home Energy
            if (homeEnergyController.GetHomeEnergyPower())
            {
                error = ValidateHarmonicInputForHomeEnergy();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }

            if (statComController.GetStatComPower())
            {
                error = ValidateHarmonicInputForStatCom();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }

            if (svcController.GetSvcPower())
            {
                error = ValidateHarmonicInputForSvc();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }

            // As in metering, the generator is gated by GeneratorCtrlOpened rather than a power
            // getter.
            if (generatorController.GeneratorCtrlOpened)
            {
                error = ValidateHarmonicInputForGenerator();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }
            if (dfigController.GetDfigPower())
            {
                error = ValidateHarmonicInputForDfig();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                {
                    return error;
                }
            }
            
            // value is passed through unchanged, so this line both starts and stops. It is reached
            // only after every powered module passed.
            harmonicController.SetStartHarmonicAcq(value);

            return error;
        }

        public void SetFundamentalFreqType(int type)
        {
            // The frequency type is a plain int, forwarded unchecked.
            harmonicController.SetFundamentalFreqType(type);
        }
        #endregion
        #region Series compensation methods
        /// <summary>
        /// Set start/stop
        /// </summary>
        /// <param name="value">start/stop</param>
        public LVEmsGlobal.ErrorType SetStartSCAcq(bool value)
        {
            // Applies the same buffer rule, with the same 16384 and 2048 limits, as
            // SetStartMeteringAcq. Here the counts come from the series compensation controller's
            // own per-input count and input count. Keep the two copies of the rule in step when
            // changing either. No module input validation is done in this method.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            int nbSamplePerInput = seriesCompensationController.NbSamplePerInput;
            int totSample = nbSamplePerInput * seriesCompensationController.NbInput;
            // Example: 4 inputs of 4096 give 16384, which is accepted because it is not above the
            // limit and doubled it no longer fits. 5 inputs of 4096 give 20480 and return
            // METERING_TOO_MANY_INPUTS.
            if (totSample > 16384)
            {
                error = LVEmsGlobal.ErrorType.METERING_TOO_MANY_INPUTS;
            }
            else
            {
                if (((totSample * 2) <= 16384) && (nbSamplePerInput < 2048))
                {
                    error = LVEmsGlobal.ErrorType.METERING_NOT_ENOUGH_SAMPLE;
                }
            }

            // The rule is applied whatever value is. A stop request (false) is therefore not
            // forwarded while the sample settings break the rule.
            if (error == LVEmsGlobal.ErrorType.NO_ERROR)
            {
                seriesCompensationController.SetStartSCAcq(value);
            }
            return error;
        }

        /// <summary>
        /// Set metering inputs of the series compensation
        /// </summary>
        /// <param name="meter">meter</param>
        /// <param name="inputs">inputs</param>
        public void SetSCInputs(int meter, ArrayList inputs)
        {
            seriesCompensationController.SetSCInputs(meter, inputs);
        }
        /// <summary>
        /// Set number of sample per cycle of the series compensation
        /// </summary>
        /// <param name="nb">number of sample per cycle</param>
        public void SetSCNbSamplePerInput(int nb)
        {
            // No range check here. An unsuitable count is only rejected later, by the buffer rule
            // in SetStartSCAcq.
            seriesCompensationController.NbSamplePerInput = nb;
        }
        /// <summary>
        /// Get number of sample per cycle of the series compensation
        /// </summary>
        public int GetSCNbSamplePerInput()
        {
            // This is the same property SetStartSCAcq reads for the buffer rule.
            return seriesCompensationController.NbSamplePerInput;
        }
        /// <summary>
        /// Set frequency of the series compensation
        /// </summary>
        /// <param name="freq">freq</param>
        public void SetSCSampleFrequency(float freq)
        {
            // Stored as given. The sample frequency plays no part in the series compensation
            // buffer rule.
            seriesCompensationController.SampleFreq = freq;
        }
        /// <summary>
        /// Get frequency of the series compensation
        /// </summary>
        public float GetSCSampleFrequency()
        {
            return seriesCompensationController.SampleFreq;
        }
        /// <summary>
        /// Set number of cycles of the series compensation
        /// </summary>
        /// <param name="cycles">number of cycles</param>
        public void SetSCNbCycles(int cycles)
        {
            // Series compensation sets the cycle count through a property, while metering uses
            // SetNbCycles. Neither value plays a part in the buffer rule.
            seriesCompensationController.NbCycles = cycles;
        }
        #endregion
        #region STATCOM methods
        /// <summary>
        /// Set StatCom type
        /// This method is used to set StatCom type
        /// </summary>
        /// <param name="statComType">StatCom type</param>
        public void SetStatComType(LVEmsStatCom.FunctionType statComType)
        {
            statComController.SetStatComType(statComType);
        }
        /// <summary>
        /// Set Statcom power
        /// This method is used to set Statcom power 
        /// </summary>
        /// <param name="power">Specify the power state</param>
        public void SetStatComPower(bool power)
        {
            // The power flag set here is what SetStartMeteringAcq and SetStartHarmonicAcq test
            // before validating STATCOM inputs.
            statComController.SetStatComPower(power);
        }

        /// <summary>
        /// Set Statcom control mode
        /// This method is used to set Statcom control mode
        /// </summary>
        /// <param name="ctrlMode">Specify the control mode</param>
        public void SetStatComControlMode(LVEmsStatCom.CtrlMode ctrlMode)
        {
            statComController.SetStatComControlMode(ctrlMode);
        }

        /// <summary>
        /// Set Statcom DC reference command.
        /// </summary>
        /// <param name="vdcRefCommand">Specify the dc reference command</param>
        public void SetStatComVdcRefCommand(float vdcRefCommand)
        {
            statComController.SetStatComVdcRefCommand(vdcRefCommand);
        }

        /// <summary>
        /// Set Statcom AC  reference command.
        /// </summary>
        /// <param name="vacRefCommand">Specify the ac reference command</param>
        public void SetStatComVacRefCommand(float vacRefCommand)
        {
            statComController.SetStatComVacRefCommand(vacRefCommand);
        }

        /// <summary>
        /// Set Statcom Phase adjuster.
        /// </summary>
        /// <param name="phaseAjuster">Specify the phase adjuster</param>
        public void SetStatComPhaseAjuster(int phaseAjuster)
        {
            // The phase adjuster is an int, forwarded unchanged.
            statComController.SetStatComPhaseAjuster(phaseAjuster);
        }

        /// <summary>
        /// Set Statcom Active Current Kp.
        /// </summary>
        /// <param name="activeCurrentKp">Specify the active current Kp</param>
        public void SetStatComActiveCurrentKp(float activeCurrentKp)
        {
            statComController.SetStatComActiveCurrentKp(activeCurrentKp);
        }

        /// <summary>
        /// Set Statcom Active Current Ki.
        /// </summary>
        /// <param name="activeCurrentKi">Specify the active current Ki</param>
        public void SetStatComActiveCurrentKi(float activeCurrentKi)
        {
            statComController.SetStatComActiveCurrentKi(activeCurrentKi);
        }

        /// <summary>
        /// Set Statcom Reactive Current Kp.
        /// </summary>
        /// <param name="reactiveCurrentKp">Specify the reactive current Kp</param>
        public void SetStatComReactiveCurrentKp(float reactiveCurrentKp)
        {
            statComController.SetStatComReactiveCurrentKp(reactiveCurrentKp);
        }

        /// <summary>
        /// Set Statcom Reactive Current Ki.
        /// </summary>
        /// <param name="reactiveCurrentKi">Specify the reactive current Ki</param>
        public void SetStatComReactiveCurrentKi(float reactiveCurrentKi)
        {
            statComController.SetStatComReactiveCurrentKi(reactiveCurrentKi);
        }

        /// <summary>
        /// Set StatCom DC BusVoltage Kp
        /// </summary>
        /// <param name="value">Specify the dc bus voltage kp to apply to the StatCom</param>
        public void SetStatComDCBusVoltageKp(float value)
        {
            statComController.SetStatComDCBusVoltageKp(value);
        }
        
        /// <summary>
        /// Set StatCom DC BusVoltage Ki
        /// </summary>
        /// <param name="value">Specify the dc bus voltage ki to apply to the StatCom</param>
        public void SetStatComDCBusVoltageKi(float value)
        {
            statComController.SetStatComDCBusVoltageKi(value);
        }
        
        /// <summary>
        /// Set StatCom AC BusVoltage Kp
        /// </summary>
        /// <param name="value">Specify the ac bus voltage kp to apply to the StatCom</param>
        public void SetStatComACBusVoltageKp(float value)
        {
            statComController.SetStatComACBusVoltageKp(value);
        }
        /// <summary>
        /// Set StatCom AC BusVoltage Ki
        /// </summary>
        /// <param name="value">Specify the ac bus voltage ki to apply to the StatCom</param>
        public void SetStatComACBusVoltageKi(float value)
        {
            statComController.SetStatComACBusVoltageKi(value);
        }

        /// <summary>
        /// Refresh the StatCom data in the firmware
        /// </summary>
        public void RefreshStatCom()
        {
            statComController.RefreshStatCom();
        }
        #endregion
        #region PMSM methods

        /// <summary>
        /// Set PMSM type
        /// This method is used to set PMSM type
        /// </summary>
        /// <param name="pmsmType">PMSM type</param>
        public void SetPmsmType(LVEmsPmsm.FunctionType pmsmType)
        {
            pmsmController.SetPmsmType(pmsmType);
        }

        /// <summary>
        /// Set PMSM switching frequency
        /// This method is used to set PMSM switching frequency
        /// </summary>
        /// <param name="frequency">Switching frequency</param>
        public void SetPmsmSwitchingFrequency(float frequency)
        {
            pmsmController.SetPmsmSwitchingFrequency(frequency);
        }


        /// <summary>
        /// Set PMSM duty cycle
        /// This method is used to set PMSM duty cycle
        /// </summary>
        /// <param name="dutyCycle">Duty cycle</param>
        public void SetPmsmDutyCycle(float dutyCycle)
        {
            pmsmController.SetPmsmDutyCycle(dutyCycle);
        }

        /// <summary>
        /// Set PMSM frequency
        /// This method is used to set PMSM frequency
        /// </summary>
        /// <param name="frequency">frequency</param>
        public void SetPmsmFrequency(float frequency)
        {
            pmsmController.SetPmsmFrequency(frequency);
        }

        /// <summary>
        /// Set PMSM Knee Voltage  
        /// This method is used to set PMSM Knee Voltage
        /// </summary>
        /// <param name="voltage">DC Knee Voltage</param>
        public void SetPmsmKneeVoltage(float voltage)
        {
            pmsmController.SetPmsmKneeVoltage(voltage);
        }

        /// <summary>
        /// Set PMSM Knee Frequency  
        /// This method is used to set PMSM Knee Frequency
        /// </summary>
        /// <param name="frequency">Knee Frequency</param>
        public void SetPmsmKneeFrequency(float frequency)
        {
            pmsmController.SetPmsmKneeFrequency(frequency);
        }

        /// <summary>
        /// Set PMSM Boost Voltage  
        /// This method is used to set PMSM Boost Voltage
        /// </summary>
        /// <param name="voltage">DC Boost Voltage</param>
        public void SetPmsmBoostVoltage(float voltage)
        {
            pmsmController.SetPmsmBoostVoltage(voltage);
        }

        /// <summary>
        /// Set Pmsm modulation type
        /// This method is used to set pmsm modulation type
        /// </summary>
        /// <param name="modulationType">Pmsm modulation type</param>
        public void SetPmsmModulationType(LVEmsPmsm.ModulationTypeEnum modulationType)
        {
            pmsmController.SetPmsmModulationType(modulationType);
        }

        /// <summary>
        /// Set Pmsm output channel 1
        /// This method is used to set the output channel1
        /// </summary>
        /// <param name="ch1P">Output 1P state</param>
        public void SetPmsmOutput1P(LVEmsPmsm.QState ch1P)
        {
            pmsmController.SetPmsmOutput1P(ch1P);
        }

        /// <summary>
        /// Set Pmsm output channel 1
        /// This method is used to set the output channel1
        /// </summary>
        /// <param name="ch1N">Output 1N state</param>
        public void SetPmsmOutput1N(LVEmsPmsm.QState ch1N)
        {
            pmsmController.SetPmsmOutput1N(ch1N);
        }

        /// <summary>
        /// Set Pmsm output channel 2
        /// This method is used to set the output channel2
        /// </summary>
        /// <param name="ch2P">Output 2P state</param>
        public void SetPmsmOutput2P(LVEmsPmsm.QState ch2P)
        {
            pmsmController.SetPmsmOutput2P(ch2P);
        }

        /// <summary>
        /// Set Pmsm output channel 2
        /// This method is used to set the output channel2
        /// </summary>
        /// <param name="ch2N">Output 2N state</param>
        public void SetPmsmOutput2N(LVEmsPmsm.QState ch2N)
        {
            pmsmController.SetPmsmOutput2N(ch2N);
        }

        /// <summary>
        /// Set Pmsm output channel 3
        /// This method is used to set the output channel3
        /// </summary>
        /// <param name="ch3P">Output 3P state</param>
        public void SetPmsmOutput3P(LVEmsPmsm.QState ch3P)
        {
            pmsmController.SetPmsmOutput3P(ch3P);
        }

        /// <summary>
        /// Set Pmsm output channel 3
        /// This method is used to set the output channel3
        /// </summary>
        /// <param name="ch3N">Output 3N state</param>
        public void SetPmsmOutput3N(LVEmsPmsm.QState ch3N)
        { 
            pmsmController.SetPmsmOutput3N(ch3N);
        }

        /// <summary>
        /// Set Pmsm power
        /// This method is used to set Pmsm power 
        /// </summary>
        /// <param name="power">Specify the power state</param>
        public void SetPmsmPower(bool power)
        {
            // The power flag set here is what SetStartMeteringAcq and SetStartHarmonicAcq test
            // before validating PMSM inputs.
            pmsmController.SetPmsmPower(power);
        }

        /// <summary>
        /// Set Pmsm Acceleration Ramp
        /// This method is used to set Pmsm Acceleration Ramp in the firmware 
        /// </summary>
        /// <param name="ramp">Pmsm Acceleration Ramp (%/s)</param>
        public void SetPmsmAccelerationRamp(float ramp)
        {
            pmsmController.SetPmsmAccelerationRamp(ramp);
        }

        /// <summary>
        /// Set Pmsm Deceleration Ramp
        /// This method is used to set Pmsm Deceleration Ramp in the firmware 
        /// </summary>
        /// <param name="ramp">Pmsm Deceleration Ramp (%/s)</param>
        public void SetPmsmDecelerationRamp(float ramp)
        {
            pmsmController.SetPmsmDecelerationRamp(ramp);
        }

        /// <summary>
        /// Set Pmsm control mode
        /// This method is used to set Pmsm control mode in the firmware 
        /// </summary>
        /// <param name="value">Pmsm control mode</param>
        public void SetPmsmControlMode(LVEmsPmsm.ControlModeEnum value)
        {
            pmsmController.SetPmsmControlMode(value);
        }

        /// <summary>
        /// Set Pmsm phase sequence
        /// This method is used to set Pmsm phase sequence in the firmware 
        /// </summary>
        /// <param name="value">Pmsm phase sequence</param>
        public void SetPmsmPhaseSequence(LVEmsPmsm.PhaseSequenceEnum value)
        {
            pmsmController.SetPmsmPhaseSequence( value);
        }

        /// <summary>
        /// Set Pmsm MPPT type
        /// This method is used to set Pmsm MPPT type in the firmware 
        /// </summary>
        /// <param name="value">Mppt type</param>
        public void SetPmsmMPPTracker(LVEmsPmsm.MPPTrackerEnum value)
        {
            pmsmController.SetPmsmMPPTracker( value);
        }

        /// <summary>
        /// Set Pmsm command input
        /// This method is used to set Pmsm command input in the firmware 
        /// </summary>
        /// <param name="value">Command input type</param>
        public void SetPmsmCommandInput(LVEmsPmsm.CommandInputEnum value)
        {
            pmsmController.SetPmsmCommandInput(value);
        }

        /// <summary>
        /// Set Pmsm speed command
        /// This method is used to set Pmsm speed command in the firmware 
        /// </summary>
        /// <param name="value">Speed command</param>
        public void SetPmsmSpeedCommand(int value)
        {
            // The speed command is an int here, while the generator speed command is a float.
            pmsmController.SetPmsmSpeedCommand(value);
        }

        /// <summary>
        /// Set Pmsm speed Kp
        /// This method is used to set Pmsm speed Kp in the firmware 
        /// </summary>
        /// <param name="value">Speed Kp (A/rad.s)</param>
        public void SetPmsmSpeedKp(float value)
        {
            pmsmController.SetPmsmSpeedKp(value);
        }

        /// <summary>
        /// Set Pmsm speed Ki
        /// This method is used to set Pmsm speed Ki in the firmware 
        /// </summary>
        /// <param name="value">Speed Ki (A/rad)</param>
        public void SetPmsmSpeedKi(float value)
        {
            pmsmController.SetPmsmSpeedKi(value);
        }

        /// <summary>
        /// Set Pmsm Iq value
        /// This method is used to set Pmsm Iq value in the firmware
        /// </summary>
        /// <param name="value">Iq value</param>
        public void SetPmsmIq(float value)
        {
            pmsmController.SetPmsmIq(value);
        }

        /// <summary>
        /// Set Pmsm Id value
        /// This method is used to set Pmsm Id value in the firmware 
        /// </summary>
        /// <param name="value">Id value</param>
        public void SetPmsmId(float value)
        {
            pmsmController.SetPmsmId(value);
        }

        /// <summary>
        /// Set Pmsm flux Kp
        /// This method is used to set Pmsm flux Kp in the firmware 
        /// </summary>
        /// <param name="value">Flux Kp (A/Wb)</param>
        public void SetPmsmFluxKp(float value)
        {
            pmsmController.SetPmsmFluxKp(value);
        }

        /// <summary>
        /// Set Pmsm Flux Ki
        /// This method is used to set Pmsm Flux Ki in the firmware 
        /// </summary>
        /// <param name="value">PMSM Ki(A/Wb)</param>
        public void SetPmsmFluxKi(float value)
        {
            pmsmController.SetPmsmFluxKi(value);
        }

        /// <summary>
        /// Set Pmsm torque Kp
        /// This method is used to set Pmsm torque Kp in the firmware 
        /// </summary>
        /// <param name="value">Torque Kp (A/N.m)</param>
        public void SetPmsmTorqueKp(float value)
        {
            pmsmController.SetPmsmTorqueKp(value);
        }

        /// <summary>
        /// Set Pmsm torque Ki
        /// This method is used to set Pmsm torque Ki in the firmware
        /// </summary>
        /// <param name="value">Torque Ki</param>
        public void SetPmsmTorqueKi(float value)
        {
            pmsmController.SetPmsmTorqueKi(value);
        }

        /// <summary>
        /// Refresh Pmsm data in the firmware
        /// This method is used to update all Pmsm data to firmware
        /// </summary>
        public void RefreshPmsm()
        {
            pmsmController.RefreshPmsm();
        }
        #endregion
        #region Generator control methods

        /// <summary>
        /// Set Generator control type
        /// This method is used to set Generator control type
        /// </summary>
        /// <param name="generatorCtrlType">Generator control type</param>
        public void SetGeneratorCtrlType(LVEmsGeneratorCtrl.FunctionType generatorCtrlType)
        {
            generatorController.SetGeneratorCtrlType(generatorCtrlType);
        }

        /// <summary>
        /// Set Generator control power
        /// This method is used to set Generator control power 
        /// </summary>
        /// <param name="power">Specify the power state</param>
        public void SetGeneratorCtrlPower(bool power)
        {
            // The metering and harmonic start methods gate generator validation on
            // GeneratorCtrlOpened, not directly on this power flag.
            generatorController.SetGeneratorCtrlPower(power);
        }

        /// <summary>
        /// Set Generator control nominal voltage
        /// This method is used to set Generator control nominal voltage in the firmware 
        /// </summary>
        /// <param name="nominalVoltage">Nominal Voltage</param>
        public void SetGeneratorCtrlNominalVoltage(float nominalVoltage)
        {
            generatorController.SetGeneratorCtrlNominalVoltage(nominalVoltage);
        }

        /// <summary>
        /// Set Generator control live bus voltage threshold
        /// This method is used to set Generator control live bus voltage threshold in the firmware 
        /// </summary>
        /// <param name="liveBusVoltageThreshold">Live bus voltage threshold</param>
        public void SetGeneratorCtrlLiveBusVoltageThreshold(float liveBusVoltageThreshold)
        {
            generatorController.SetGeneratorCtrlLiveBusVoltageThreshold(liveBusVoltageThreshold);
        }

        /// <summary>
        /// Set Generator control voltage difference
        /// This method is used to set Generator control voltage difference in the firmware 
        /// </summary>
        /// <param name="voltageDifference">Voltage difference</param>
        public void SetGeneratorCtrlVoltageDifference(float voltageDifference)
        {
            generatorController.SetGeneratorCtrlVoltageDifference(voltageDifference);
        }

        /// <summary>
        /// Set Generator control frequency difference
        /// This method is used to set Generator control frequency difference in the firmware 
        /// </summary>
        /// <param name="frequencyDifference">Frequency difference</param>
        public void SetGeneratorCtrlFrequencyDifference(float frequencyDifference)
        {
            generatorController.SetGeneratorCtrlFrequencyDifference(frequencyDifference);
        }

        /// <summary>
        /// Set Generator control phase difference
        /// This method is used to set Generator control phase difference in the firmware 
        /// </summary>
        /// <param name="phaseDifference">Phase difference</param>
        public void SetGeneratorCtrlPhaseDifference(float phaseDifference)
        {
            generatorController.SetGeneratorCtrlPhaseDifference(phaseDifference);
        }

        /// <summary>
        /// Set Generator control CB operate time
        /// This method is used to set Generator control CB operate time in the firmware 
        /// </summary>
        /// <param name="cbOperateTime">CB operate time</param>
        public void SetGeneratorCtrlCBOperateTime(float cbOperateTime)
        {
            generatorController.SetGeneratorCtrlCBOperateTime(cbOperateTime);
        }

        /// <summary>
        /// Set Generator control relay output
        /// This method is used to set Generator control relay output in the firmware 
        /// </summary>
        /// <param name="relayOutput">Relay output</param>
        public void SetGeneratorCtrlRelayOutput(LVEmsGeneratorCtrl.RelayOutputEnum relayOutput)
        {
            generatorController.SetGeneratorCtrlRelayOutput(relayOutput);
        }

        /// <summary>
        /// Set Generator control dead bus voltage threshold
        /// This method is used to set Generator control dead bus voltage threshold in the firmware 
        /// </summary>
        /// <param name="deadBusVoltageThreshold">Dead bus voltage threshold</param>
        public void SetGeneratorCtrlDeadBusVoltageThreshold(float deadBusVoltageThreshold)
        {
            generatorController.SetGeneratorCtrlDeadBusVoltageThreshold(deadBusVoltageThreshold);
        }

        /// <summary>
        /// Set Generator control dead time
        /// This method is used to set Generator control dead time in the firmware 
        /// </summary>
        /// <param name="deadTime">Dead time</param>
        public void SetGeneratorCtrlDeadTime(float deadTime)
        {
            generatorController.SetGeneratorCtrlDeadTime(deadTime);
        }

        /// <summary>
        /// Set Generator control generator voltage command
        /// This method is used to set Generator control generator voltage command in the firmware 
        /// </summary>
        /// <param name="generatorVoltageCommand">Generator voltage command</param>
        public void SetGeneratorCtrlGeneratorVoltageCommand(float generatorVoltageCommand)
        {
            generatorController.SetGeneratorCtrlGeneratorVoltageCommand(generatorVoltageCommand);
        }

        /// <summary>
        /// Set Generator control voltage droop
        /// This method is used to set Generator control voltage droop in the firmware 
        /// </summary>
        /// <param name="voltageDroop">Voltage droop</param>
        public void SetGeneratorCtrlVoltageDroop(float voltageDroop)
        {
            generatorController.SetGeneratorCtrlVoltageDroop(voltageDroop);
        }

        /// <summary>
        /// Set Generator control control mode
        /// This method is used to set Generator control control mode in the firmware 
        /// </summary>
        /// <param name="controlMode">Control mode</param>
        public void SetGeneratorCtrlControlMode(LVEmsGeneratorCtrl.ControlModeEnum controlMode)
        {
            generatorController.SetGeneratorCtrlControlMode(controlMode);
        }

        /// <summary>
        /// Set Generator control firing angle
        /// This method is used to set Generator control firing angle in the firmware 
        /// </summary>
        /// <param name="firingAngle">Firing angle</param>
        public void SetGeneratorCtrlFiringAngle(float firingAngle)
        {
            generatorController.SetGeneratorCtrlFiringAngle(firingAngle);
        }

        /// <summary>
        /// Set Generator control min firing angle limit
        /// This method is used to set Generator control min firing angle limit in the firmware 
        /// </summary>
        /// <param name="minFiringAngleLimit">Min firing angle limit</param>
        public void SetGeneratorCtrlMinFiringAngleLimit(float minFiringAngleLimit)
        {
            generatorController.SetGeneratorCtrlMinFiringAngleLimit(minFiringAngleLimit);
        }
        
        /// <summary>
        /// Set Generator control max firing angle limit
        /// This method is used to set Generator control max firing angle limit in the firmware 
        /// </summary>
        /// <param name="maxFiringAngleLimit">Max firing angle limit</param>
        public void SetGeneratorCtrlMaxFiringAngleLimit(float maxFiringAngleLimit)
        {
            generatorController.SetGeneratorCtrlMaxFiringAngleLimit(maxFiringAngleLimit);
        }

        /// <summary>
        /// Set Generator control voltage Kp
        /// This method is used to set Generator control voltage Kp in the firmware 
        /// </summary>
        /// <param name="voltageKp">Voltage Kp</param>
        public void SetGeneratorCtrlVoltageKp(float voltageKp)
        {
            generatorController.SetGeneratorCtrlVoltageKp(voltageKp);
        }

        /// <summary>
        /// Set Generator control voltage Ki
        /// This method is used to set Generator control voltage Ki in the firmware 
        /// </summary>
        /// <param name="voltageKi">Voltage Ki</param>
        public void SetGeneratorCtrlVoltageKi(float voltageKi)
        {
            generatorController.SetGeneratorCtrlVoltageKi(voltageKi);
        }

        /// <summary>
        /// Set Generator control speed command
        /// This method is used to set Generator control speed command in the firmware 
        /// </summary>
        /// <param name="speedCommand">Speed command</param>
        public void SetGeneratorCtrlSpeedCommand(float speedCommand)
        {
            generatorController.SetGeneratorCtrlSpeedCommand(speedCommand);
        }

        /// <summary>
        /// Set Generator control speed droop
        /// This method is used to set Generator control speed droop in the firmware 
        /// </summary>
        /// <param name="speedDroop">Speed droop</param>
        public void SetGeneratorCtrlSpeedDroop(float speedDroop)
        {
            generatorController.SetGeneratorCtrlSpeedDroop(speedDroop);
        }

        /// <summary>
        /// Set Generator control acceleration
        /// This method is used to set Generator control acceleration in the firmware
        /// </summary>
        /// <param name="acceleration">Acceleration</param>
        public void SetGeneratorCtrlAcceleration(float acceleration)
        {
            generatorController.SetGeneratorCtrlAcceleration(acceleration);
        }
        
        /// <summary>
        /// Set Generator control Kp
        /// This method is used to set Generator control Kp in the firmware 
        /// </summary>
        /// <param name="kp">Kp</param>
        public void SetGeneratorCtrlKp(float kp)
        {
            generatorController.SetGeneratorCtrlKp(kp);
        }

        /// <summary>
        /// Set Generator control Kd
        /// This method is used to set Generator control Kd in the firmware 
        /// </summary>
        /// <param name="kd">Kd</param>
        public void SetGeneratorCtrlKd(float kd)
        {
            generatorController.SetGeneratorCtrlKd(kd);
        }

        /// <summary>
        /// Refresh Generator control data in the firmware
        /// This method is used to update all Generator control data to firmware
        /// </summary>
        public void RefreshGeneratorCtrl(LVEmsGlobal.PoolAdding poolAdding)
        {
            // poolAdding is passed through unchanged.
            generatorController.RefreshGeneratorCtrl(poolAdding);
        }
        #endregion

        #region Synchroscope methods

        /// <summary>
        /// Set Synchroscope type
        /// </summary>
        /// <param name="synchroscopeType">Synchroscope type</param>
        public void SetSynchroscopeType(LVEmsSynchroscope.FunctionType synchroscopeType)
        {
            synchroscopeController.SetSynchroscopeType(synchroscopeType);
        }

        /// <summary>
        /// Set synchroscope power
        /// This method is used to set synchroscope power
        /// </summary>
        /// <param name="power">Specify the power state</param>
        public LVEmsGlobal.ErrorType SetSynchroscopePower(bool power)
        {
            // Switching on is refused with the first conflict of E3 or E4 with the metering,
            // scope, phasor and harmonic inputs, the checks the acquisition starts make. The
            // phasor's reference counts only while the phasor has inputs to measure.
            LVEmsGlobal.ErrorType error = LVEmsGlobal.ErrorType.NO_ERROR;
            if (power)
            {
                error = ValidateMeteringInputForSynchroscope();
                if (error == LVEmsGlobal.ErrorType.NO_ERROR)
                    error = ValidateScopeInputForSynchroscope();
                if (error == LVEmsGlobal.ErrorType.NO_ERROR && phasorController.NbInput != 0)
                    error = ValidatePhasorInputForSynchroscope();
                if (error == LVEmsGlobal.ErrorType.NO_ERROR)
                    error = ValidateHarmonicInputForSynchroscope();
                if (error != LVEmsGlobal.ErrorType.NO_ERROR)
                    return error;
            }

            // The power flag set here is what the metering and harmonic start methods test before
            // validating synchroscope inputs.
            synchroscopeController.SetSynchroscopePower(power);

            return error;
        }

        /// <summary>
        /// Refresh synchroscope data in the firmware
        /// This method is used to update all synchroscope data to firmware
        /// </summary>
        public void RefreshSynchroscope()
        {
            synchroscopeController.RefreshSynchroscope();
        }

        #endregion

        #region DFIG methods

        /// <summary>
        /// Set Dfig type
        /// This method is used to set Dfig type
        /// </summary>
        /// <param name="dfigType">Dfig type</param>
        public void SetDfigType(LVEmsDfig.FunctionType dfigType)
        {
            dfigController.SetDfigType(dfigType);
        }

        /// <summary>
        /// Set Dfig output 1P
        /// This method is used to set the output Pin 1P
        /// </summary>
        /// <param name="ch1P">Specifies the output 1P</param>
        public void SetDfigOutput1P(LVEmsDfig.QState ch1P)
        {
            dfigController.SetDfigOutput1P(ch1P);
        }

        #endregion

        #endregion
    }	
}
