namespace RaltaLia.Acq
{
    /// <summary>
    /// Receives each batch of data that a provider returned; called on the acquisition thread.
    /// </summary>
    internal delegate void UpdateData(LVAcqData[] acqData);
}
