/*
 * Shows a message window with a button on a background STA thread, using the static state
 * inherited from LVMessagePopper. Show fills mMessage, mButtonText and mType, then starts this
 * class's own ShowThread. ShowThread builds an LVMessageWindowEx, hooks its button, and runs a
 * message loop unless Close was requested in the meantime. A button press reaches ButtonClick
 * subscribers and then closes the window through the base Close. Show does nothing while mThread
 * is set, so only one window exists at a time.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace RaltaLia
{
	/// <summary>
	/// Displays messages in a window that holds a button.
	/// </summary>
	internal class LVMessagePopperEx : LVMessagePopper
	{
		[ComVisible(true)]
		public delegate void LVMessagePopperExEvent();
		
		private static LVMessagePopperExEvent mButtonClick;

		public static event LVMessagePopperExEvent ButtonClick
		{
			[ComVisible(true)]
			add
			{
				mButtonClick = (LVMessagePopperExEvent)System.Delegate.Combine(
					mButtonClick,
					value);
			}
			[ComVisible(true)]
			remove
			{
				mButtonClick -= value;
			}
		}
		
		#region Private and Protected Methods

        private static string mButtonText;

		private static void ShowThread()
		{
			mCanClose=false;
			// mCanClose stays false until the window and its handler exist, so a concurrent Close
			// waits instead of invoking on a half-built window.
			mMessageWindow = new LVMessageWindowEx(mMessage, mButtonText, mType);
			((LVMessageWindowEx) mMessageWindow).ButtonClick += new LVMessageWindowEx.LVMessageWindowExEvent(LVMessagePopperEx_ButtonClick);
			mCanClose=true;
			mMessageWindow.TopMost=true;
			
			while (!mElapsed)
			{
				Thread.Sleep(50);
			}
			if (!mIsClosing)
			{
				System.Windows.Forms.Application.Run(mMessageWindow);
			}			
		}
		
		private static void LVMessagePopperEx_ButtonClick()
		{
			if (mButtonClick != null)
				mButtonClick();
			
			Close();
		}

		#endregion

		/// <summary>
		/// Creates a new LVMessagePopperEx.
		/// </summary>
		public LVMessagePopperEx()
		{
		}
		
		/// <summary>
		/// Shows a message window with a button.
		/// </summary>
		[ComVisible(true)]
		public static void Show(string message, string buttonText)
		{
			if (mThread==null)
			{
				if (mMessage==null)
				{
					mMessage="";
				}
				mMessage=message;
				mButtonText = buttonText;
				mType=Type.Message;
				mIsClosing=false;
				mThread = new Thread (new ThreadStart(ShowThread));
				mThread.Name="LVMessagePopperEx thread";
				mThread.IsBackground=true;
				mThread.SetApartmentState(ApartmentState.STA);
				mThread.Start();
				Thread.Sleep(200);
			}
		}
	}
}
