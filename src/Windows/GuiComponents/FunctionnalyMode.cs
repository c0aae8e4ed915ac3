namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// Layout of the functionality selector, chosen from the number of modules it lists.
	/// </summary>
	internal enum FunctionnalyMode
	{
		Single,
		Multi,
		MoreThan6,
		MoreThan9,
		MoreThan12
	}
}
