using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// What the power-electronics functions of the 9063 share: the receiver that queues their
    /// packets, the one-byte open and close commands and the init-control packets. Byte 0 of a
    /// packet is the function number, the function's InitControl plus its type, bytes 1 and 2 the
    /// switch states where the function drives switches, and bit 0 of byte 3 the power.
    /// </summary>
    abstract class LVEmsFunctionController : LVEmsInstrumentController
    {
        #region Constructors
        protected LVEmsFunctionController(LVAcqEmsDaiDataReceiver dr)
        {
            dataReceiver = dr;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Queues the one-byte command that opens or closes the function; no reply is expected.
        /// </summary>
        protected bool QueueCommand(LVEmsGlobal.Commands name, CommandsTo9063 command)
        {
            return Queue(name, new byte[] { (byte)command }, 0, LVEmsGlobal.PoolAdding.Always);
        }

        /// <summary>
        /// Sets byte 0 to the function number, initControl plus the type, and bit 0 of byte 3 to
        /// the power.
        /// </summary>
        protected void SetFunction(CommandsTo9063 initControl, int type, bool power)
        {
            initCtrl[0] = (byte)((int)initControl + type);
            initCtrl[3] = (byte)(power ? 1 : 0);
        }

        /// <summary>
        /// Byte 1 holds 1P in bits 3-2 and 1N in bits 1-0, byte 2 the 2-bit fields 2P, 2N, 3P, 3N
        /// (0 off, 1 on, 2 PWM).
        /// </summary>
        protected void SetSwitchStates(int ch1P, int ch1N, int ch2P, int ch2N, int ch3P, int ch3N)
        {
            initCtrl[1] = (byte)(ch1P * 4 | ch1N);
            initCtrl[2] = (byte)(ch2P * 64 | ch2N * 16 | ch3P * 4 | ch3N);
        }

        /// <summary>
        /// Queues the init-control packet of a function that fits in one.
        /// </summary>
        protected bool QueueInitControl()
        {
            return Queue(LVEmsGlobal.Commands.SetInitControl, initCtrl, 0, LVEmsGlobal.PoolAdding.Always);
        }

        /// <summary>
        /// Queues both init-control packets: the first, whose result is ignored as the DFIG does,
        /// then the second, whose bytes from 4 on the caller has filled and whose bytes 0-3 repeat
        /// the first's, with bit 4 of byte 1 set to mark it.
        /// </summary>
        protected bool QueueInitControlPackets()
        {
            QueueInitControl();
            initCtrlPkt2[0] = initCtrl[0];
            initCtrlPkt2[1] = (byte)(0x10 | initCtrl[1]);
            initCtrlPkt2[2] = initCtrl[2];
            initCtrlPkt2[3] = initCtrl[3];
            return Queue(LVEmsGlobal.Commands.SetInitControl, initCtrlPkt2, 0, LVEmsGlobal.PoolAdding.Always);
        }

        /// <summary>
        /// Queues a copy of the bytes, so that a later setter does not change a packet still
        /// waiting in the pool.
        /// </summary>
        protected bool Queue(LVEmsGlobal.Commands name, byte[] command, int length, LVEmsGlobal.PoolAdding poolAdding)
        {
            LVEmsCommand cmd = new LVEmsCommand();
            cmd.name = name;
            cmd.command = (byte[])command.Clone();
            cmd.length = length;
            cmd.module = LVEmsGlobal.Module.Module9063;
            return dataReceiver.AddCommand9063(cmd, poolAdding);
        }
        #endregion
    }
}
