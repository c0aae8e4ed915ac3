/*
 * Base for components that subclasses start and stop, with protected fields for a parameter
 * provider and controller.
 */
namespace RaltaLia.Acq
{
    /// <summary>
    /// Description résumée de LVFunc.
    /// </summary>
    internal abstract class LVFunctionality
    {
        protected IHardwareParameterInfoProvider mInfoProvider;
        protected IController mController;

        public abstract void Start();
        public abstract void Stop();
    }
}
