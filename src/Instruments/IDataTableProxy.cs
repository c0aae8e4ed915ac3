namespace RaltaLia.Instruments
{
	/// <summary>
	/// The data table an instrument records its readings into; the 8960 sweeps call RecordData
	/// at each step when recording is on.
	/// </summary>
	internal interface IDataTableProxy
	{
		void RecordData();
	}
}
