/*
 * Keeps the DFIG drive settings of a 9063 module and sends them to the module through the data
 * receiver: the function type, six output channel states, power, speed and current setpoints, and
 * controller gains. Each setter stores its value and then calls SetInitControl, which packs every
 * current setting into two SetInitControl packets and queues both, so any single change resends
 * the full configuration. OpenDfig registers this controller with the receiver and queues the open
 * command. RefreshDfig queues a data request with the IfNotAdded pooling option, and ConvertData
 * unpacks returned bytes into values.
 */
using System;
using RaltaLia.GarmeTec.Acq;
using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    class LVDfigController : LVEmsInstrumentController
    {
        #region Private Attributes
        /// <summary>
        /// Chooses the command code in byte 0 of both packets and how the speed setpoint and Id are
        /// encoded.
        /// </summary>
        private LVEmsDfig.FunctionType dfigType;
        private bool dfigOpened;
        private bool dfigPower;
        /// <summary>
        /// Channel states are sent as 2-bit codes from GetQState, with the P and N halves of each
        /// channel packed side by side.
        /// </summary>
        private LVEmsDfig.QState dfigCh1P;
        private LVEmsDfig.QState dfigCh1N;
        private LVEmsDfig.QState dfigCh2P;
        private LVEmsDfig.QState dfigCh2N;
        private LVEmsDfig.QState dfigCh3P;
        private LVEmsDfig.QState dfigCh3N;
        private float dfigId;
        /// <summary>
        /// Defaults used until a setter changes them; every one of them is resent on each
        /// SetInitControl call.
        /// </summary>
        private int dfigSpeedCommand = 1000;
        private float dfigSpeedKp = 25;
        private float dfigSpeedKi = 25;
        private float dfigIq = 3;
        private float dfigFluxKp = 1;
        private float dfigFluxKi = 2;
        private float dfigTorqueKp = 1;
        private float dfigTorqueKi = 2;
        private float dfigReactiveKp = 5;
        private float dfigReactiveKi = 15;
        #endregion

        #region Constructors
        /// <summary>
        /// Fixes the instrument kind and keeps the receiver that queues every command this
        /// controller builds.
        /// </summary>
        public LVDfigController(LVAcqEmsDaiDataReceiver dr)
        {
            instrument = LVEmsGlobal.Instrument.Dfig;
            dataReceiver = dr;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Registers this controller with the receiver before queuing the one-byte open command,
        /// and returns whether the receiver accepted the command.
        /// </summary>
        public bool OpenDfig()
        {
            dataReceiver.SetDfigController(this);
            dfigOpened = true;
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.OpenDfig;
            cmd.command = new byte[1];
            cmd.command[0] = (byte)CommandsTo9063.OpenDfig;
            cmd.length = 0;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always);
        }
        /// <summary>
        /// Marks the controller closed before queuing the close command. No setting is reset, so
        /// the stored values remain for the next open.
        /// </summary>
        public bool CloseDfig()
        {
            dfigOpened = false;
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.CloseDfig;
            cmd.command = new byte[1];
            cmd.command[0] = (byte)CommandsTo9063.CloseDfig;
            cmd.length = 0;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always);
        }

        /// <summary>
        /// Changing the type rebuilds and queues both control packets at once, as every setter
        /// below does.
        /// </summary>
        public void SetDfigType(LVEmsDfig.FunctionType type)
        {
            dfigType = type;
            SetInitControl();
        }
        public LVEmsDfig.FunctionType GetDfigType()
        {
            return dfigType;
        }
        public void SetDfigOutput1P(LVEmsDfig.QState ch1P)
        {
            dfigCh1P = ch1P;
            SetInitControl();
        }
        public void SetDfigOutput1N(LVEmsDfig.QState ch1N)
        {
            dfigCh1N = ch1N;
            SetInitControl();
        }
        public void SetDfigOutput2P(LVEmsDfig.QState ch2P)
        {
            dfigCh2P = ch2P;
            SetInitControl();
        }
        public void SetDfigOutput2N(LVEmsDfig.QState ch2N)
        {
            dfigCh2N = ch2N;
            SetInitControl();
        }
        public void SetDfigOutput3P(LVEmsDfig.QState ch3P)
        {
            dfigCh3P = ch3P;
            SetInitControl();
        }
        public void SetDfigOutput3N(LVEmsDfig.QState ch3N)
        {
            dfigCh3N = ch3N;
            SetInitControl();
        }

        public void SetDfigPower(bool power)
        {
            dfigPower = power;
            SetInitControl();
        }
        public bool GetDfigPower()
        {
            return dfigPower;
        }

        /// <summary>
        /// Reflects only the last OpenDfig or CloseDfig call made on this object.
        /// </summary>
        public bool DfigOpened
        {
            get
            {
                return dfigOpened;
            }
        }

        public void SetDfigSpeedCommand(int value)
        {
            dfigSpeedCommand = value;
            SetInitControl();
        }

        public void SetDfigSpeedKp(float value)
        {
            dfigSpeedKp = value;
            SetInitControl();
        }

        public void SetDfigSpeedKi(float value)
        {
            dfigSpeedKi = value;
            SetInitControl();
        }

        public void SetDfigIq(float value)
        {
            dfigIq = value;
            SetInitControl();
        }

        public void SetDfigId(float value)
        {
            dfigId = value;
            SetInitControl();
        }

        public void SetDfigFluxKp(float value)
        {
            dfigFluxKp = value;
            SetInitControl();
        }

        public void SetDfigFluxKi(float value)
        {
            dfigFluxKi = value;
            SetInitControl();
        }

        public void SetDfigTorqueKp(float value)
        {
            dfigTorqueKp = value;
            SetInitControl();
        }

        public void SetDfigTorqueKi(float value)
        {
            dfigTorqueKi = value;
            SetInitControl();
        }

        public void SetDfigReactiveKp(float value)
        {
            dfigReactiveKp = value;
            SetInitControl();
        }

        public void SetDfigReactiveKi(float value)
        {
            dfigReactiveKi = value;
            SetInitControl();
        }

        /// <summary>
        /// Queues a data request; the result of AskDfigData is not passed back to the caller.
        /// </summary>
        public void RefreshDfig()
        {
            AskDfigData();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds a request with an empty payload and a length of 13, queued with IfNotAdded where
        /// the other commands here use Always.
        /// </summary>
        private bool AskDfigData()
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.AskDfigData;
            cmd.command = new byte[0];
            cmd.length = 13;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.IfNotAdded);
        }

        /// <summary>
        /// Byte 0 is copied as is; each further value is a big-endian pair, with value i taken from
        /// bytes 2i - 1 and 2i. Example: bytes 1 and 2 holding 3 and 232 give 1000. data must hold
        /// 2 * realData.Length - 1 bytes, so seven values use 13 bytes.
        /// </summary>
        public void ConvertData(byte[] data, float[] realData)
        {
            realData[0] = data[0];          // Test Speed byte0
            for (int i = 1; i < realData.GetLength(0); i++)
                realData[i] = data[i * 2 - 1] * 256 + data[i * 2];
        }

        /// <summary>
        /// Rebuilds both packets from every stored setting and queues the first, then the second.
        /// Only the second queuing result is returned.
        /// </summary>
        public bool SetInitControl()
        {
            float convertValue = 0;
            // For a type outside these three cases, byte 0 keeps whatever the buffer last held.
            switch (dfigType)
            {
                case LVEmsDfig.FunctionType.VectorControl:
                    initCtrl[0] = (byte)CommandsTo9063.InitControlDfigVector;
                    break;
                case LVEmsDfig.FunctionType.DfigSingleConverter:
                    initCtrl[0] = (byte)CommandsTo9063.InitControlDfigSingle;
                    break;
                case LVEmsDfig.FunctionType.DfigDualConverter:
                    initCtrl[0] = (byte)CommandsTo9063.InitControlDfigDual;
                    break;
            }
            // Byte 1 holds channel 1, with P in bits 2-3 and N in bits 0-1. Byte 2 holds channel 2
            // P, channel 2 N, channel 3 P and channel 3 N, from the top two bits down. Example:
            // channel 2 P at PWM and channel 3 N On give 2 * 64 + 1 = 129.
            initCtrl[1] = (byte)(GetQState(dfigCh1P) * 4);
            initCtrl[1] |= (GetQState(dfigCh1N));
            initCtrl[2] = (byte)(GetQState(dfigCh2P) * 64);
            initCtrl[2] |= (byte)(GetQState(dfigCh2N) * 16);
            initCtrl[2] |= (byte)(GetQState(dfigCh3P) * 4);
            initCtrl[2] |= (GetQState(dfigCh3N));
            initCtrl[3] = (byte)(dfigPower ? 1 : 0);
            // Vector and single-converter modes send the speed magnitude, while the dual-converter
            // mode keeps its sign; for example, -1200 is sent as 1200 unless the mode is dual.
            switch (dfigType)
            {
                case LVEmsDfig.FunctionType.VectorControl:
                    convertValue = Math.Abs(dfigSpeedCommand);
                    break;
                case LVEmsDfig.FunctionType.DfigSingleConverter:
                    convertValue = Math.Abs(dfigSpeedCommand);
                    break;
                case LVEmsDfig.FunctionType.DfigDualConverter:
                    convertValue = dfigSpeedCommand;
                    break;
            }
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[9], ref initCtrl[10]);
            switch (dfigType)
            {
                case LVEmsDfig.FunctionType.VectorControl:
                case LVEmsDfig.FunctionType.DfigSingleConverter:
                case LVEmsDfig.FunctionType.DfigDualConverter:
                    // Current setpoints are sent in tenths, so the default Iq of 3 is sent as 30.
                    convertValue = dfigIq * 10;
                    break;
            }
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[11], ref initCtrl[12]);

            // Id is written only for the converter modes; in vector control, bytes 13 and 14 keep
            // their previous contents.
            switch (dfigType)
            {
                case LVEmsDfig.FunctionType.DfigSingleConverter:
                case LVEmsDfig.FunctionType.DfigDualConverter:
                    convertValue = dfigId * 10;
                    Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[13], ref initCtrl[14]);
                    break;
            }

            // Proportional gains are scaled by 512 and integral gains by 32767 / 200. For example,
            // the default speed Kp of 25 gives 12800, and the default reactive Ki of 15 gives
            // about 2457.5 before the two-byte conversion.
            convertValue = dfigFluxKp * 512;
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[17], ref initCtrl[18]);
            convertValue = dfigFluxKi / 200 * 32767;
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[19], ref initCtrl[20]);
            convertValue = dfigTorqueKp * 512;
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[21], ref initCtrl[22]);
            convertValue = dfigTorqueKi / 200 * 32767;
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[23], ref initCtrl[24]);
            convertValue = dfigSpeedKp * 512;
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[25], ref initCtrl[26]);
            convertValue = dfigSpeedKi / 200 * 32767;
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[27], ref initCtrl[28]);
            convertValue = dfigReactiveKp * 512;
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrl[29], ref initCtrl[30]);

            LVEmsCommand cmd = new LVEmsCommand();            
            cmd.name = LVEmsGlobal.Commands.SetInitControl;
            // Each command gets its own copy of the buffer, so later changes to initCtrl do not
            // alter a packet that is already queued.
            cmd.command = (byte[])initCtrl.Clone();
            cmd.length = 0;
            cmd.module = LVEmsGlobal.Module.Module9063;
            dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always);

            switch (dfigType)
            {
                case LVEmsDfig.FunctionType.VectorControl:
                    initCtrlPkt2[0] = (byte)CommandsTo9063.InitControlDfigVector;
                    break;
                case LVEmsDfig.FunctionType.DfigSingleConverter:
                    initCtrlPkt2[0] = (byte)CommandsTo9063.InitControlDfigSingle;
                    break;
                case LVEmsDfig.FunctionType.DfigDualConverter:
                    initCtrlPkt2[0] = (byte)CommandsTo9063.InitControlDfigDual;
                    break;
            }
            // The second packet repeats the mode, channel and power bytes with 0x10 set in byte 1,
            // and beyond them carries only the reactive integral gain.
            initCtrlPkt2[1] = 0x10;
            initCtrlPkt2[1] |= (byte)(GetQState(dfigCh1P) * 4);
            initCtrlPkt2[1] |= GetQState(dfigCh1N);
            initCtrlPkt2[2] = (byte)(GetQState(dfigCh2P) * 64);
            initCtrlPkt2[2] |= (byte)(GetQState(dfigCh2N) * 16);
            initCtrlPkt2[2] |= (byte)(GetQState(dfigCh3P) * 4);
            initCtrlPkt2[2] |= GetQState(dfigCh3N);
            initCtrlPkt2[3] = (byte)(dfigPower ? 1 : 0);
            convertValue = dfigReactiveKi / 200 * 32767;
            Utils.ConvertFloatInTwoBytes(convertValue, ref initCtrlPkt2[4], ref initCtrlPkt2[5]);


            cmd = new LVEmsCommand();
            cmd.name = LVEmsGlobal.Commands.SetInitControl;
            cmd.command = (byte[])initCtrlPkt2.Clone();
            cmd.length = 0;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return dataReceiver.AddCommand9063(cmd, LVEmsGlobal.PoolAdding.Always);
        }
        /// <summary>
        /// Maps each state to its 2-bit code: Off gives 0, On gives 1, PWM gives 2, and any other
        /// value gives 0.
        /// </summary>
        private byte GetQState(LVEmsDfig.QState qState)
        {
            switch (qState)
            {
                case LVEmsDfig.QState.Off:
                    return 0;
                case LVEmsDfig.QState.On:
                    return 1;
                case LVEmsDfig.QState.PWM:
                    return 2;
                default:
                    return 0;
            }
        }
        #endregion
    }
}
