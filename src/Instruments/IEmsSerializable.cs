namespace RaltaLia.Instruments
{
	/// <summary>
	/// The saved settings of an instrument, carried by <see cref="LVSavedStateEventArgs"/>; the
	/// receiver finds the concrete type by reflection.
	/// </summary>
	internal interface IEmsSerializable
	{
	}
}
