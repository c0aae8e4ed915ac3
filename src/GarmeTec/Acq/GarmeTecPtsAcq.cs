using System;
using RaltaLia.GarmeTec.LVEmsCommon;
using RaltaLia.LorvaNo;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// The module itself: the 9063 and the 8960 over USB (AcqWrapped), the 8540 over its serial
    /// port (LV8540). When the USB driver or the module is missing, AcqWrapped reports the module
    /// invalid and every call here fails.
    /// </summary>
    internal class GarmeTecPtsAcq : GarmeTecPtsServer
    {
        private const int TIME_OUT = 1000;
        // Pipes: commands go out on pipe 1, identification replies come on 0x81 (9063) or 0x83 (8960).
        private const byte PIPE_OUT = 1;
        private const byte PIPE_IN_9063 = 1 | 0x80;
        private const byte PIPE_IN_8960 = 3 | 0x80;

        private LVEmsGlobal.Module module;
        private AcqWrapped acq;
        private global::LV8540.LV8540 drive;
        private int portCom8540;
        private byte[] reply8540;

        /// <summary>
        /// index is the module's number among the modules of its kind.
        /// </summary>
        public GarmeTecPtsAcq(LVEmsGlobal.Module module, int index)
        {
            this.module = module;
            if (module == LVEmsGlobal.Module.Module8540)
                drive = new global::LV8540.LV8540();
            else
                acq = new AcqWrapped((int)module, index, TIME_OUT);
        }

        public void SetPortCom8540(int port)
        {
            portCom8540 = port;
        }

        /// <summary>
        /// True when the module answers with a device ID (the 8540: when it takes control).
        /// </summary>
        public bool ValidateDeviceId()
        {
            if (drive != null)
                return drive.Get_IsControlAvailable();
            if (!acq.GetModuleValid())
                return false;
            acq.ReadDeviceId(module == LVEmsGlobal.Module.Module8960 ? (int)LVEms8960.HostCommand.DeviceID : (int)CommandsTo9063.DeviceId);
            for (int i = 0; i < 6; i++)
            {
                if (acq.GetDeviceId(i) != 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The version as a big-endian word (0x0105 for 1.05), 0 when the module does not answer.
        /// </summary>
        public uint GetFirmwareVersion()
        {
            if (acq == null || !acq.GetModuleValid())
                return 0;
            if (module == LVEmsGlobal.Module.Module8960)
                acq.ReadFirmwareVersion((int)LVEms8960.HostCommand.VersionFW, 2, PIPE_IN_8960);
            else
                acq.ReadFirmwareVersion((int)CommandsTo9063.FirmwareVersion, 2, PIPE_IN_9063);
            return acq.GetFirmwareVersion();
        }

        /// <summary>
        /// The language, units and analog output scale the 8960 keeps; left as they are when the
        /// module does not answer.
        /// </summary>
        public void Get8960LangAndUnits(ref byte language, ref byte units, ref byte nScale)
        {
            if (acq == null || !acq.GetModuleValid())
                return;
            acq.Read8960LangAndUnits((int)LVEms8960.HostCommand.GetLangUnit);
            language = (byte)acq.GetLanguage();
            units = (byte)acq.GetUnits();
            nScale = (byte)acq.GetnScale();
        }

        public override void GetModuleSerialNumber(ref string sn)
        {
            if (acq != null && acq.GetModuleValid())
                acq.GetModuleSerialNumber(ref sn);
            else
                sn = "";
        }

        /// <summary>
        /// An 8960 command starts with its own mode or host-command byte and goes out as it is. A
        /// 9063 command goes out after one byte, its LVEmsGlobal.Commands number, which tells the
        /// tables apart. A command longer than one packet is sent in numbered packets.
        /// </summary>
        public override bool WriteAcq(LVEmsCommand cmd)
        {
            if (drive != null)
                return Write8540(cmd);
            if (!acq.GetModuleValid())
                return false;
            byte[] data = cmd.command == null ? new byte[0] : cmd.command;
            if (module == LVEmsGlobal.Module.Module9063)
            {
                byte[] frame = new byte[data.Length + 1];
                frame[0] = (byte)cmd.name;
                data.CopyTo(frame, 1);
                data = frame;
            }
            return acq.WriteAcq(data, data.Length, PIPE_OUT, data.Length > 64) == 0;
        }

        public override bool ReadAcq(int length, byte[] data, byte endPoint)
        {
            if (acq == null || !acq.GetModuleValid())
                return false;
            return acq.ReadAcq(length, data, endPoint) == 0;
        }

        /// <summary>
        /// The 8540 reply of the last Ask8540Data: speed as a signed word, then torque in
        /// hundredths. False when no reply waits.
        /// </summary>
        public override bool ReadAcq(byte[] data)
        {
            if (reply8540 == null)
                return false;
            Array.Copy(reply8540, data, Math.Min(data.Length, reply8540.Length));
            reply8540 = null;
            return true;
        }

        public override void Dispose()
        {
            if (acq != null)
                acq.Dispose();
            if (drive != null)
                drive.Close();
        }

        /// <summary>
        /// Speed and torque set points come as big-endian words (Utils.ConvertFloatInTwoBytes).
        /// </summary>
        private bool Write8540(LVEmsCommand cmd)
        {
            switch (cmd.name)
            {
                case LVEmsGlobal.Commands.Initialize8540:
                    return drive.Initialize(portCom8540);
                case LVEmsGlobal.Commands.SetSpeedMode8540:
                    return drive.Set_SpeedMode() == 0;
                case LVEmsGlobal.Commands.SetTorqueMode8540:
                    return drive.Set_TorqueMode() == 0;
                case LVEmsGlobal.Commands.StartSpeedForward8540:
                    return drive.Start_Speed_Forward() == 0;
                case LVEmsGlobal.Commands.StartSpeedReverse8540:
                    return drive.Start_Speed_Reverse() == 0;
                case LVEmsGlobal.Commands.StartTorque8540:
                    return drive.Start_Torque() == 0;
                case LVEmsGlobal.Commands.StopSpeed8540:
                    return drive.Stop_SpeedMode() == 0;
                case LVEmsGlobal.Commands.StopTorque8540:
                    return drive.Stop_TorqueMode() == 0;
                case LVEmsGlobal.Commands.Set8540Speed:
                    return drive.Set_Speed((short)(cmd.command[0] * 256 + cmd.command[1])) == 0;
                case LVEmsGlobal.Commands.Set8540Torque:
                    return drive.Set_TorqueMetric((short)(cmd.command[0] * 256 + cmd.command[1])) == 0;
                case LVEmsGlobal.Commands.Ask8540Data:
                    {
                        int speed = drive.Get_Speed();
                        int torque = (int)(drive.Get_TorqueMetricActual() * 100);
                        reply8540 = new byte[4];
                        Utils.ConvertFloatInTwoBytes(speed, ref reply8540[0], ref reply8540[1]);
                        Utils.ConvertFloatInTwoBytes(torque, ref reply8540[2], ref reply8540[3]);
                        return true;
                    }
                default:
                    return false;
            }
        }
    }
}
