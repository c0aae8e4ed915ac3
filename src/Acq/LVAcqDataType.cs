namespace RaltaLia.Acq
{
	/// <summary>
	/// The kind of an <see cref="LVAcqData"/> record: the block id under which the routers and the
	/// receivers store it.
	/// </summary>
	internal enum LVAcqDataType
	{
		Ems8540,
		EmsSeriesCompensation,
		EmsPhasor,
		EmsMetering,
		EmsHarmonic,
		EmsDfig,
		Ems8960,
		EmsScope,
		EmsSynchroscope
	}
}
