/*
 * Exposes a device API in which every call returns an ErrorCode, zero meaning success.
 * LV8960Controller holds the settings and builds the command packets; GarmeTecPtsAcq, created by
 * InitDevice and disposed by CloseDevice, carries the writes and reads, so transfers outside that
 * span return Communication. Measurements follow one path: send the AskData packet, wait 10 ms,
 * read 15 bytes, and let the controller convert them into seven floats indexed by AcqData. Calls
 * that depend on the mode first read the device's operating-mode switch in a separate round trip.
 */
using System;
using System.Threading;
using System.Collections.Generic;

using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.GarmeTec.Common;
using RaltaLia.GarmeTec.Com;
using RaltaLia.GarmeTec.Acq;

namespace LV8960DLL
{
	public class LV8960EntryPoint
	{
		#region Enum

		/// <summary>
		/// Member order gives the index into the seven floats ConvertData fills; ReadData accepts
		/// only 0 to 6.
		/// </summary>
		private enum AcqData { OperatingMode, VoltageSpeed, CurrentTorque, Temperature, StartStop, Faults, Saturation };

		/// <summary>
		/// Zero is success and every failure is negative.
		/// </summary>
		public enum ErrorCode { None = 0, Communication = -1, OperatingMode = -2, OutOfBounds = -3, DeviceID = -4, UnavailablePackage = -5 };

		/// <summary>
		/// These values are compared with the first byte GetOperatingMode reads from the device
		/// switch.
		/// </summary>
		public enum OperatingMode { Dynamometer = 0, PowerSupply = 1 };

		/// <summary>
		/// Stored as integers in the controller's PowerSupplyType, which the power-supply setters
		/// test.
		/// </summary>
		public enum PowerSupplyFunction { Voltage = 0, Current = 3, ACPowerSource = 6 };

		/// <summary>
		/// Stored as integers in the controller's LoadType, which SetSpeed, SetTorque and
		/// SetPulleyRatio test.
		/// </summary>
		public enum DynamometerFunction { TwoQuad_CTBrake = 0, CW_PrimeMoverBrake = 1, CCW_PrimeMoverBrake = 2, CW_CSPrimeMoverBrake = 3, CCW_CSPrimeMoverBrake = 4, Pos_CTPrimeMoverBrake = 5, Neg_CTPrimeMoverBrake = 6, FourQuad_CSPrimeMoverBrake = 7 }

		public enum ControlMode { Host = 0, Manual = 1, CommandInput = 2 }

		public enum Thermistor { T1 = 1, T2 = 2 }

		public enum PulleyRatio { _24_12 = 0, _24_24 = 1, _24_32 = 2 }

		#endregion

		#region Data

		private LV8960Controller controller;
		private GarmeTecPtsAcq wrapper;
		/// <summary>
		/// Replaced by InitDevice with the package set for the chosen module and set to null by
		/// CloseDevice.
		/// </summary>
		Module8960Packages packages = new Module8960Packages(0);

		#endregion

		#region Public method

		public LV8960EntryPoint()
		{
			// Only the controller exists after construction; no transfer can succeed until
			// InitDevice creates the wrapper.
			this.controller = new LV8960Controller(null, null);
		}

		public ErrorCode InitDevice(int moduleIndex)
		{
			List<LVEmsFunctionality> moduleFunctionalities = ModuleFunctionality.GetModuleFunctionality(LVEmsGlobal.Module.Module8960);

			// The index is bounded by the number of functionalities reported for this module type,
			// e.g. with 2 entries only 0 and 1 pass.
			if (moduleIndex < 0 || moduleIndex >= moduleFunctionalities.Count)
			{
				return ErrorCode.OutOfBounds;
			}

			this.packages = Module8960Packages.GetPackages(moduleFunctionalities)[moduleIndex];

			// A package set with its SDK flag off is refused before any device is opened.
			if (this.packages.SDKActive == false)
			{
				return ErrorCode.UnavailablePackage;
			}

			this.wrapper = new GarmeTecPtsAcq(LVEmsGlobal.Module.Module8960, moduleIndex);

			if (this.wrapper.ValidateDeviceId() == false)
			{
				return ErrorCode.DeviceID;
			}

			// Host control mode is set on the controller before the init packet is requested from
			// it.
			this.controller.Set8960ControlMode((int)ControlMode.Host);
			LVEmsCommand packet = this.controller.Get8960CmdInit();
			ErrorCode ret = WriteAcq(packet);
			if (ret != ErrorCode.None)
			{
				return ret;
			}

			return ErrorCode.None;
		}

		public ErrorCode CloseDevice()
		{
			// With no open wrapper there is nothing to close, and this is reported as
			// Communication.
			if(this.wrapper != null)
			{
				// Returns control to manual, resets the supply and load settings, and sends them
				// in an init packet before the close packet, pausing 200 ms after each write; a
				// failed write returns at once and leaves the wrapper open.
				this.controller.Set8960ControlMode((int)ControlMode.Manual);
				this.controller.PowerSupplyType = 1;
				this.controller.LoadType = (int)DynamometerFunction.TwoQuad_CTBrake;
				LVEmsCommand packet = this.controller.Get8960CmdInit();
				ErrorCode ret = WriteAcq(packet);
				if(ret != ErrorCode.None)
				{
					return ret;
				}
				Thread.Sleep(200);

				packet = this.controller.Get8960CmdClose();
				ret = WriteAcq(packet);
				if(ret != ErrorCode.None)
				{
					return ret;
				}	
				Thread.Sleep(200);	

				// After this, every transfer returns Communication until InitDevice runs again.
				this.wrapper.Dispose();
				this.wrapper = null;
				this.packages = null;

				return ErrorCode.None;
			}
			return ErrorCode.Communication;
		}

		public ErrorCode GetFirmwareVersion(ref int version)
		{
			if(this.wrapper != null)
			{
				// Reads the version straight from the wrapper, without the AskData round trip.
				version = (int)this.wrapper.GetFirmwareVersion();
				return ErrorCode.None;
			}
			return ErrorCode.Communication;
		}

		public ErrorCode GetOperatingMode(ref int modeSwitch)
		{
			// The reply fills 15 bytes, but only the first byte, the switch position, is used.
			byte[] buffer = new byte[15];
			LVEmsCommand packet = this.controller.Get8960CmdSwitch();
			ErrorCode ret = WriteAcq(packet);
			if(ret != ErrorCode.None)
			{
				return ret;
			}
			
			// Waits 10 ms between the request and the read, as ReadData does.
			Thread.Sleep(10);

			ret = ReadAcq(buffer.Length, buffer, 129);
			if(ret != ErrorCode.None)
			{
				return ret;
			}

			modeSwitch = (int)buffer[0];

			
			// Keeps the controller's load switch in step with the device: true when the switch
			// reads 0 (Dynamometer).
			this.controller.SetLoadSwitch(modeSwitch == 0 ? true : false);
			
			return ErrorCode.None;
		}

		public ErrorCode GetStartStop(ref int value)
		{
			float val = -1;
			// If ReadData fails, nothing is copied out; otherwise the float is truncated to an
			// int.
			ErrorCode ret = ReadData(AcqData.StartStop, ref val);
			if(ret != ErrorCode.None)
			{
				return ret;
			}

			value = (int)val;
			return ErrorCode.None;
		}

		public ErrorCode GetAllData(ref float[] value)
		{
			int modeSwitch = -1;
			float[] outData = new float[7];

			// A null or wrongly sized array is replaced, so callers get four values: voltage or
			// speed, current or torque, power, temperature.
			if (value == null || value.Length != 4)
			{
				value = new float[4];
			}

			// Costs two device round trips: one for the mode switch and one for the measurements.
			ErrorCode ret = GetOperatingMode(ref modeSwitch);
			if (ret != ErrorCode.None)
			{
				return ret;
			}

			ret = ReadData(ref outData);
			if (ret != ErrorCode.None)
			{
				return ret;
			}

			value[0] = outData[(int)AcqData.VoltageSpeed];
			value[1] = outData[(int)AcqData.CurrentTorque];
			// If the switch reads neither 0 nor 1, value[2] keeps whatever it held before.
			if (modeSwitch == (int)OperatingMode.PowerSupply)
			{
				value[2] = outData[(int)AcqData.VoltageSpeed] * outData[(int)AcqData.CurrentTorque];
			}
			else if (modeSwitch == (int)OperatingMode.Dynamometer)
			{
				// Scales the product by 2π/60, e.g. speed 600 and torque 2 give 600 × 2 × 2π / 60
				// ≈ 125.66.
				value[2] = outData[(int)AcqData.VoltageSpeed] * outData[(int)AcqData.CurrentTorque] * 2 * (float)Math.PI / 60.0f;
			}

			// The cast binds before the division, so the float is truncated and then
			// integer-divided, e.g. 800.7 becomes 800 and index 50; anything above 255 is clamped
			// to the last table entry.
			int tmp = (int)outData[(int)AcqData.Temperature] / 16;
			if (tmp > 255)
			{
				tmp = 255;
			}
			// The table entry is divided by 16 in integer arithmetic; with any other thermistor
			// type, value[3] is left unchanged.
			if (this.controller.ThermistorType == LVEms8960.ThermistorType.T1)
			{
				value[3] = (int)LVEms8960.lutT1[tmp] / 16;
			}
			else if (this.controller.ThermistorType == LVEms8960.ThermistorType.T2)
			{
				value[3] = (int)LVEms8960.lutT2[tmp] / 16;
			}

			return ErrorCode.None;
		}

		public ErrorCode SetPowerSupplyFunction(PowerSupplyFunction psType)
		{
			// Reads the device switch and refuses with OperatingMode unless it is in PowerSupply.
			ErrorCode ret = CheckPowerSupply();
			if (ret != ErrorCode.None)
			{
				return ret;
			}

			// CheckPowerSupplyPackage accepts every defined PowerSupplyFunction, so only integers
			// cast from outside the enum fail here.
			if (this.CheckPowerSupplyPackage(psType) == false)
			{
				return ErrorCode.UnavailablePackage;
			}

			this.controller.PowerSupplyType = (int)psType;

			// AskData is the only packet sent; no other write carries the new type here.
			return AskData();
		}

		public ErrorCode SetVoltage(float voltage)
		{
			// Voltage applies only in the Voltage and ACPowerSource functions; in Current the
			// setpoint is untouched, but the recalculation and AskData still run.
			if (this.controller.PowerSupplyType == (int)PowerSupplyFunction.Voltage)
			{
				this.controller.Set8960Voltage(voltage);
			}
			else if (this.controller.PowerSupplyType == (int)PowerSupplyFunction.ACPowerSource)
			{
				this.controller.Set8960ACSourceVoltage(voltage);
			}

			return CalculSourceParameter();
		}

		public ErrorCode SetCurrent(float current)
		{
			if (this.controller.PowerSupplyType == (int)PowerSupplyFunction.Current)
			{
				this.controller.Set8960Current(current);
			}
			return CalculSourceParameter();
		}

		public ErrorCode SetFrequency(int frequency)
		{
			// Frequency, like DC offset below, is ignored unless the function is ACPowerSource;
			// the recalculation and AskData still run.
			if (this.controller.PowerSupplyType == (int)PowerSupplyFunction.ACPowerSource)
			{
				this.controller.Set8960ACSourceFrequency(frequency);
			}
			return CalculSourceParameter();
		}

		public ErrorCode SetDCOffset(int offset)
		{
			if (this.controller.PowerSupplyType == (int)PowerSupplyFunction.ACPowerSource)
			{
				this.controller.Set8960ACSourceOffset(offset);
			}
			return CalculSourceParameter();
		}

		public ErrorCode SetDynamometerFunction(DynamometerFunction dynType)
		{
			// Reads the device switch first and refuses with OperatingMode unless it is in
			// Dynamometer.
			ErrorCode ret = CheckDynamometer();
			if (ret != ErrorCode.None)
			{
				return ret;
			}

			if (this.CheckDynamometerPackage(dynType) == false)
			{
				return ErrorCode.UnavailablePackage;
			}

			this.controller.LoadType = (int)dynType;

			return AskData();
		}

		public ErrorCode SetSpeed(float speed)
		{
			// Only five load types take a speed; TwoQuad_CTBrake and the two CT prime-mover types
			// fall through and only recalculate.
			if (this.controller.LoadType == (int)DynamometerFunction.CW_PrimeMoverBrake)
			{
				this.controller.Set8960SpPrimeMoverCW(speed);
			}
			else if (this.controller.LoadType == (int)DynamometerFunction.CCW_PrimeMoverBrake)
			{
				this.controller.Set8960SpPrimeMoverCCW(speed);
			}
			else if (this.controller.LoadType == (int)DynamometerFunction.CW_CSPrimeMoverBrake)
			{
				this.controller.Set8960SpCSPrimeMoverCW(speed);
			}
			else if (this.controller.LoadType == (int)DynamometerFunction.CCW_CSPrimeMoverBrake)
			{
				this.controller.Set8960SpCSPrimeMoverCCW(speed);
			}
			else if (this.controller.LoadType == (int)DynamometerFunction.FourQuad_CSPrimeMoverBrake)
			{
				this.controller.Set8960SpSpeed4Quad(speed);
			}

			return CalculLoadParameter();
		}

		public ErrorCode SetTorque(float torque)
		{
			// Torque applies only to the three load types that SetSpeed skips.
			if (this.controller.LoadType == (int)DynamometerFunction.TwoQuad_CTBrake)
			{
				this.controller.Set8960TqTorque2Quad(torque);
			}
			else if (this.controller.LoadType == (int)DynamometerFunction.Pos_CTPrimeMoverBrake)
			{
				this.controller.Set8960TqCTPrimeMoverCW(torque);
			}
			else if (this.controller.LoadType == (int)DynamometerFunction.Neg_CTPrimeMoverBrake)
			{
				this.controller.Set8960TqCTPrimeMoverCCW(torque);
			}

			return CalculLoadParameter();
		}

		public ErrorCode SetPulleyRatio(PulleyRatio ratio)
		{
			// The condition lists all eight DynamometerFunction values, so the ratio is set
			// whenever LoadType holds 0 to 7.
			if (this.controller.LoadType == (int)DynamometerFunction.TwoQuad_CTBrake
				|| this.controller.LoadType == (int)DynamometerFunction.CW_PrimeMoverBrake
				|| this.controller.LoadType == (int)DynamometerFunction.CCW_PrimeMoverBrake
				|| this.controller.LoadType == (int)DynamometerFunction.CW_CSPrimeMoverBrake
				|| this.controller.LoadType == (int)DynamometerFunction.CCW_CSPrimeMoverBrake
				|| this.controller.LoadType == (int)DynamometerFunction.Pos_CTPrimeMoverBrake
				|| this.controller.LoadType == (int)DynamometerFunction.Neg_CTPrimeMoverBrake
				|| this.controller.LoadType == (int)DynamometerFunction.FourQuad_CSPrimeMoverBrake)
			{
				this.controller.Set8960PulleyRatio((int)ratio);
			}

			return CalculLoadParameter();
		}

		public ErrorCode SetControlMode(ControlMode controlMode)
		{
			// Changes the controller setting and sends AskData without reading the device mode.
			this.controller.Set8960ControlMode((int)controlMode);

			return AskData();
		}

		public ErrorCode SetThermistor(Thermistor thermistor)
		{
			// The values 1 and 2 are cast straight to the controller's type, which picks the
			// lookup table used for temperature.
			this.controller.ThermistorType = (LVEms8960.ThermistorType)thermistor;

			return AskData();
		}

		public ErrorCode StartStop(bool start)
		{
			if (start)
			{
				// Status 1 starts and 0 stops; the change goes out through AskData.
				this.controller.Set8960OpStatus(1);
			}
			else
			{
				this.controller.Set8960OpStatus(0);
			}

			return AskData();
		}

		public ErrorCode GetActualVoltage(ref float voltage)
		{
			// Voltage and current share the slots used for speed and torque; the mode check
			// decides which meaning applies.
			return ReadModeData(OperatingMode.PowerSupply, AcqData.VoltageSpeed, ref voltage);
		}

		public ErrorCode GetActualCurrent(ref float current)
		{
			return ReadModeData(OperatingMode.PowerSupply, AcqData.CurrentTorque, ref current);
		}

		public ErrorCode GetActualPower(ref float power)
		{
			float[] outData = new float[7];
			int modeSwitch = -1;

			ErrorCode ret = GetOperatingMode(ref modeSwitch);
			if (ret != ErrorCode.None)
			{
				return ret;
			}

			ret = ReadData(ref outData);
			if (ret != ErrorCode.None)
			{
				return ret;
			}

			// Same formulas as GetAllData; power is left unchanged when the switch reads neither
			// mode.
			if (modeSwitch == (int)OperatingMode.PowerSupply)
			{
				power = outData[(int)AcqData.VoltageSpeed] * outData[(int)AcqData.CurrentTorque];
			}
			else if (modeSwitch == (int)OperatingMode.Dynamometer)
			{
				power = outData[(int)AcqData.VoltageSpeed] * outData[(int)AcqData.CurrentTorque] * 2 * (float)Math.PI / 60.0f;
			}

			return ErrorCode.None;
		}

		public ErrorCode GetTemperature(ref float temperature)
		{
			float rawData = 0;
			// Unlike the other readers, temperature is read without checking the operating mode.
			ErrorCode ret = ReadData(AcqData.Temperature, ref rawData);
			if(ret != ErrorCode.None)
			{
				return ret;
			}

			// Same scaling as GetAllData: truncate, divide by 16, clamp to 255, look up, then
			// divide by 16.
			int tmp = (int)rawData / 16;
			if (tmp > 255)
			{
				tmp = 255;
			}
			if (this.controller.ThermistorType == LVEms8960.ThermistorType.T1)
			{
				temperature = (int)LVEms8960.lutT1[tmp] / 16;
			}
			else if (this.controller.ThermistorType == LVEms8960.ThermistorType.T2)
			{
				temperature = (int)LVEms8960.lutT2[tmp] / 16;
			}
			return ErrorCode.None;
		}

		public ErrorCode GetActualSpeed(ref float speed)
		{
			return ReadModeData(OperatingMode.Dynamometer, AcqData.VoltageSpeed, ref speed);
		}

		public ErrorCode GetActualTorque(ref float torque)
		{
			return ReadModeData(OperatingMode.Dynamometer, AcqData.CurrentTorque, ref torque);
		}

		#endregion

		#region Private method

		private ErrorCode WriteAcq(LVEmsCommand cmd)
		{
			// A missing wrapper and a failed write both map to Communication.
			if(this.wrapper != null)
			{
				if(this.wrapper.WriteAcq(cmd) == true)
				{
					return ErrorCode.None;
				}
				return ErrorCode.Communication;
			}
			return ErrorCode.Communication;
		}

		private ErrorCode ReadAcq(int length, byte[] buffer, byte endPoint)
		{
			if(this.wrapper != null)
			{
				// A missing wrapper and a failed read both map to Communication.
				if(this.wrapper.ReadAcq(length, buffer, endPoint) == true)
				{
					return ErrorCode.None;
				}
				return ErrorCode.Communication;
			}
			return ErrorCode.Communication;
		}

		private ErrorCode CalculSourceParameter()
		{
			// Shared by all power-supply setters: recompute on the controller, then send AskData.
			this.controller.CalculSourceParameter();

			return AskData();
		}

		private ErrorCode CalculLoadParameter()
		{
			// Shared by all dynamometer setters: recompute on the controller, then send AskData.
			this.controller.CalculLoadParameter();

			return AskData();
		}

		private ErrorCode AskData()
		{
			// Every setter and every measurement sends this packet.
			LVEmsCommand packet = this.controller.Get8960CmdAskData();
			return WriteAcq(packet);
		}

		private ErrorCode ReadData(ref float[] outData)
		{
			byte[] buffer = new byte[15];
			float[] outTmp = new float[7];

			// On failure outData keeps the caller's array; on success it is replaced by a new
			// array of seven converted values.
			ErrorCode ret = AskData();
			if(ret != ErrorCode.None)
			{
				return ret;
			}

			Thread.Sleep(10);

			// Reads the same 15-byte reply layout and endpoint as GetOperatingMode.
			ret = ReadAcq(buffer.Length, buffer, 129);
			if(ret != ErrorCode.None)
			{
				return ret;
			}

			this.controller.ConvertData(buffer, outTmp);
			outData = outTmp;

			return ErrorCode.None;
		}

		private ErrorCode ReadData(AcqData index, ref float value)
		{
			// Rejects indexes outside 0 to 6 before any device traffic.
			if(index < 0 || index >= AcqData.Saturation+1)
			{
				return ErrorCode.OutOfBounds;
			}
			float[] outData = new float[7];
			
			ErrorCode ret = ReadData(ref outData);
			if(ret != ErrorCode.None)
			{
				return ret;
			}
			value = outData[(int)index];

			return ErrorCode.None;
		}

		private ErrorCode ReadModeData(OperatingMode mode, AcqData index, ref float value)
		{
			ErrorCode ret = ErrorCode.None;
			// Modes not listed skip the check and read directly.
			switch(mode)
			{
				case OperatingMode.Dynamometer:
					ret = CheckDynamometer();
					break;
				case OperatingMode.PowerSupply:
					ret = CheckPowerSupply();
					break;
			}
			if(ret != ErrorCode.None)
			{
				return ret;
			}

			return ReadData(index, ref value);
		}

		private ErrorCode CheckPowerSupply()
		{
			int modeSwitch = -1;
			// Each mode check costs one request and read of the switch.
			ErrorCode ret = GetOperatingMode(ref modeSwitch);
			if(ret != ErrorCode.None)
			{
				return ret;
			}

			if(modeSwitch != (int)OperatingMode.PowerSupply)
			{
				return ErrorCode.OperatingMode;
			}

			return ErrorCode.None;
		}

		private ErrorCode CheckDynamometer()
		{
			int modeSwitch = -1;
			ErrorCode ret = GetOperatingMode(ref modeSwitch);
			if(ret != ErrorCode.None)
			{
				return ret;
			}

			if(modeSwitch != (int)OperatingMode.Dynamometer)
			{
				return ErrorCode.OperatingMode;
			}

			return ErrorCode.None;
		}
		private bool CheckPowerSupplyPackage(PowerSupplyFunction psFunction)
		{
			// True for each defined function; false only for integers cast from outside the enum,
			// e.g. (PowerSupplyFunction)1.
			switch (psFunction)
			{
				case PowerSupplyFunction.Voltage:
				case PowerSupplyFunction.Current:
				case PowerSupplyFunction.ACPowerSource:
					return true;
			}
			return false;
		}

		private bool CheckDynamometerPackage(DynamometerFunction dynFunction)
		{
			// Same rule for dynamometer functions: 0 to 7 pass, anything else fails.
			switch (dynFunction)
			{
				case DynamometerFunction.TwoQuad_CTBrake:
				case DynamometerFunction.CW_PrimeMoverBrake:
				case DynamometerFunction.CCW_PrimeMoverBrake:
				case DynamometerFunction.CW_CSPrimeMoverBrake:
				case DynamometerFunction.CCW_CSPrimeMoverBrake:
				case DynamometerFunction.Pos_CTPrimeMoverBrake:
				case DynamometerFunction.Neg_CTPrimeMoverBrake:
				case DynamometerFunction.FourQuad_CSPrimeMoverBrake:
					return true;
			}
			return false;
		}
		#endregion
	}
}
