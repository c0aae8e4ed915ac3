namespace RaltaLia.Windows.GuiComponents
{
	using System;

	/// <summary>
	/// holder class for eventhandling
	/// </summary>
	internal class LVInteractionEventArgs : EventArgs
	{
		/// <summary>
		/// The unique ID of the Object that triggered the interaction
		/// </summary>
		protected string mObjectId;
		/// <summary>
		/// The mouse button that triggered the interaction
		/// </summary>
		protected MouseButton mButton;
		/// <summary>
		/// The mouse event that triggered the interaction
		/// </summary>
		protected MouseEvent mEvent;

		#region Namual implements methods

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="id">The unique ID of the Object that triggered the interaction</param>
		/// <param name="button">The mouse button that triggered the interaction</param>
		/// <param name="buttonevent">The mouse event that triggered the interaction</param>
		public LVInteractionEventArgs(string id, MouseButton button, MouseEvent buttonevent)
		{
			// Values are stored as given, with no check. The setters let a handler change what
			// later handlers and the raiser see, because they all share this instance.
			this.mObjectId = id;
			this.mButton = button;
			this.mEvent = buttonevent;
		}

		#endregion

		/// <summary>
		/// Gets or sets the unique ID of the Object that triggered the interaction
		/// </summary>
		public string ID
		{
			get
			{
				return this.mObjectId;
			}
			set
			{
				this.mObjectId = value;
			}
		}
		/// <summary>
		/// Gets or sets the mouse button that triggered the interaction
		/// </summary>
		public MouseButton Button
		{
			get
			{
				return this.mButton;
			}
			set
			{
				this.mButton = value;
			}
		}
		/// <summary>
		/// Gets or sets the mouse event that triggered the interaction
		/// </summary>
		public MouseEvent Event
		{
			get
			{
				return this.mEvent;
			}
			set
			{
				this.mEvent = value;
			}
		}
	}
}
