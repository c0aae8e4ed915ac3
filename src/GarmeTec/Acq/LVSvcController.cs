using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Holds the static var compensator setpoints. Every setter resends the init-control packet,
    /// so each single change pushes the full configuration. Values go out as big-endian words:
    /// degrees in tenths, the reference (a fraction of full scale) in hundredths of a percent, Kp
    /// times 512 and Ki scaled so that 200 maps to 32767, as the DFIG sends them.
    /// </summary>
    class LVSvcController : LVEmsFunctionController
    {
        #region Private Attributes
        private LVEmsSvc.FunctionType svcType;
        private bool svcPower;
        private LVEmsSvc.CtrlModeSVC svcModeSVC;
        private LVEmsSvc.TscState svcTsc1;
        private LVEmsSvc.TscState svcTsc2;
        private float svcFiringAngle;
        private float svcReference;
        private float svcKp;
        private float svcKi;
        private float svcPhaseAdjuster;
        #endregion

        #region Constructors
        public LVSvcController(LVAcqEmsDaiDataReceiver dr)
            : base(dr)
        {
        }
        #endregion

        #region Public Methods
        public bool OpenSvc()
        {
            return QueueCommand(LVEmsGlobal.Commands.OpenSvc, CommandsTo9063.OpenSvc);
        }
        public bool CloseSvc()
        {
            return QueueCommand(LVEmsGlobal.Commands.CloseSvc, CommandsTo9063.CloseSvc);
        }

        public void SetSvcType(LVEmsSvc.FunctionType type)
        {
            svcType = type;
            SetInitControl();
        }
        public LVEmsSvc.FunctionType GetSvcType()
        {
            return svcType;
        }

        public void SetSvcPower(bool power)
        {
            svcPower = power;
            SetInitControl();
        }
        public bool GetSvcPower()
        {
            return svcPower;
        }

        public void SetSvcModeSVC(LVEmsSvc.CtrlModeSVC value)
        {
            svcModeSVC = value;
            SetInitControl();
        }
        public LVEmsSvc.CtrlModeSVC GetSvcModeSVC()
        {
            return svcModeSVC;
        }

        public void SetSvcTsc1(LVEmsSvc.TscState value)
        {
            svcTsc1 = value;
            SetInitControl();
        }

        public void SetSvcTsc2(LVEmsSvc.TscState value)
        {
            svcTsc2 = value;
            SetInitControl();
        }

        public void SetSvcFiringAngle(float value)
        {
            svcFiringAngle = value;
            SetInitControl();
        }

        public void SetSvcReference(float value)
        {
            svcReference = value;
            SetInitControl();
        }

        public void SetSvcKp(float value)
        {
            svcKp = value;
            SetInitControl();
        }

        public void SetSvcKi(float value)
        {
            svcKi = value;
            SetInitControl();
        }

        public void SetSvcPhaseAdjuster(float value)
        {
            svcPhaseAdjuster = value;
            SetInitControl();
        }

        /// <summary>
        /// Asks the function's 4-byte status; the caller chooses how the request joins the pool.
        /// </summary>
        public void RefreshSvc(LVEmsGlobal.PoolAdding poolAdding)
        {
            Queue(LVEmsGlobal.Commands.AskSvcData, new byte[0], 4, poolAdding);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Byte 0 is the function number, InitControlSvc plus the type, and bit 0 of byte 3 the
        /// power. Bytes 4-6 carry the mode and the two TSC states, then firing angle, reference,
        /// Kp, Ki and phase adjuster follow in bytes 7-16.
        /// </summary>
        public bool SetInitControl()
        {
            SetFunction(CommandsTo9063.InitControlSvc, (int)svcType, svcPower);
            initCtrl[4] = (byte)svcModeSVC;
            initCtrl[5] = (byte)svcTsc1;
            initCtrl[6] = (byte)svcTsc2;
            Utils.ConvertFloatInTwoBytes(svcFiringAngle * 10, ref initCtrl[7], ref initCtrl[8]);
            Utils.ConvertFloatInTwoBytes(svcReference * 10000, ref initCtrl[9], ref initCtrl[10]);
            Utils.ConvertFloatInTwoBytes(svcKp * 512, ref initCtrl[11], ref initCtrl[12]);
            Utils.ConvertFloatInTwoBytes(svcKi / 200 * 32767, ref initCtrl[13], ref initCtrl[14]);
            Utils.ConvertFloatInTwoBytes(svcPhaseAdjuster * 10, ref initCtrl[15], ref initCtrl[16]);
            return QueueInitControl();
        }
        #endregion
    }
}
