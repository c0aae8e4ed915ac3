namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// The IN endpoints the 9063 answers on: 0x80 marks the direction, the low bits the pipe.
    /// Samples come on 130, and on 129 when a reply is longer than one byte; a one-byte read on
    /// 129 tells whether the hardware trigger fired.
    /// </summary>
    internal enum CommandsFromModule9063 : byte
    {
        ExtScopeData = 1 | 0x80,
        ExtScopeDataSuccess = 1 | 0x80,
        ScopeData = 2 | 0x80
    }
}
