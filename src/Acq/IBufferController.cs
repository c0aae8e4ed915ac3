/*
 * Contract for registering and unregistering LVAcqDataBuffer instances with a controller.
 */
namespace RaltaLia.Acq
{
    internal interface IBufferController
    {
        void AddBuffer(LVAcqDataBuffer buffer);

        void RemoveBuffer(LVAcqDataBuffer buffer); 
    }
}
