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
        /// <summary>
        /// Control function numbers, first byte of the SetInitControl packet. 29 is the
        /// synchroscope, which reports the phase between E3 and E4.
        /// </summary>
        InitControlSynchroscope = 29,
        InitControlDfigVector = 30,
        InitControlDfigSingle = 31,
        InitControlDfigDual = 32
    }
}
