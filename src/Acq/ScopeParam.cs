namespace RaltaLia.Acq
{
	/// <summary>
	/// The scope settings read and written through IScopeAcqDataProvider.
	/// </summary>
	internal enum ScopeParam
	{
		TimeBase,
		TrigLevel,
		TrigSlope,
		TrigSource,
		Ch1Input,
		Ch2Input
	}
}
