namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Opcodes written to the 9063: the identification requests (AcqWrapped reads the device ID
    /// after opcode 4) and the first bytes of the control packets.
    /// </summary>
    internal enum CommandsTo9063 : byte
    {
        CalibratedValues = 1,
        FeatureKeys = 2,
        FirmwareVersion = 3,
        DeviceId = 4,
        OpenDfig = 20,
        CloseDfig = 21,
        OpenChoppers = 22,
        CloseChoppers = 23,
        OpenThyristors = 24,
        CloseThyristors = 25,
        OpenPmsm = 26,
        ClosePmsm = 27,
        OpenHomeEnergy = 28,
        CloseHomeEnergy = 29,
        OpenSvc = 30,
        CloseSvc = 31,
        OpenPwmRectifier = 32,
        ClosePwmRectifier = 33,
        OpenStatCom = 34,
        CloseStatCom = 35,
        OpenGeneratorCtrl = 36,
        CloseGeneratorCtrl = 37,
        OpenSynchroscope = 38,
        CloseSynchroscope = 39,
        /// <summary>
        /// Control function numbers, first byte of the SetInitControl packet. A family's types
        /// follow its first number in the order of its FunctionType enum (the chopper's boost type
        /// is 6). 29 is the synchroscope, which reports the phase between E3 and E4.
        /// </summary>
        InitControlChopper = 5,
        InitControlThyristor = 8,
        InitControlPmsm = 16,
        InitControlHomeEnergy = 19,
        InitControlGenerator = 21,
        InitControlSvc = 25,
        InitControlPwmRectifier = 26,
        InitControlStatCom = 28,
        InitControlSynchroscope = 29,
        InitControlDfigVector = 30,
        InitControlDfigSingle = 31,
        InitControlDfigDual = 32
    }
}
