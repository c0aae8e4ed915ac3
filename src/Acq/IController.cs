using System;

namespace RaltaLia.Acq
{
    /// <summary>
    /// Base of the device controllers: bringing the modules up, their connection mode, and
    /// releasing them with Dispose.
    /// </summary>
    internal interface IController : IDisposable
    {
        /// <summary>
        /// Initializes the modules; false when one of them could not be brought up.
        /// </summary>
        bool InitModules();

        void SetConnectionMode(ModuleConnectionMode mode);

        ModuleConnectionMode GetConnectionMode();
    }
}
