using System;

namespace RaltaLia
{
	/// <summary>
	/// Handle validation errors.
	/// </summary>
	internal class LVValidaterException : ApplicationException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message"></param>
		public LVValidaterException(string message) : base(message){}
	}
}
