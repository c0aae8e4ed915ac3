using RaltaLia.GarmeTec.LVEmsCommon;

namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// One command queued for a module. A class, not a struct: the receivers change the bytes of
    /// a queued command in place when the same command is replaced.
    /// </summary>
    internal class LVEmsCommand
    {
        /// <summary>
        /// What the command does; the devices and the receivers switch on it.
        /// </summary>
        public LVEmsGlobal.Commands name;
        /// <summary>
        /// The bytes sent to the module.
        /// </summary>
        public byte[] command;
        /// <summary>
        /// Number of reply bytes awaited, 0 when none.
        /// </summary>
        public int length;
        /// <summary>
        /// The module the command goes to.
        /// </summary>
        public LVEmsGlobal.Module module;
    }
}
