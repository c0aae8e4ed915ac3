using System.Runtime.InteropServices;
using System.Timers;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

using timer = System.Timers.Timer;
using thread = System.Threading.Thread;
using font=System.Drawing.Font;


namespace RaltaLia
{
	/// <summary>
	/// Displays messages and tool tips.
	/// </summary>
	internal class LVMessagePopper
	{
		
		/// <summary>
		/// Different types of messages.
		/// </summary>
		[ComVisible(true)]
		public enum Type
		{
			/// <summary>
			/// Informative message.
			/// </summary>
			[ComVisible(true)]
			Message=0,
			
			/// <summary>
			/// Tool tip.
			/// </summary>
			[ComVisible(true)]
			Tooltip=1
		}

		private delegate void SetMessageDelegate(string message);
		
		#region Private and Protected Methods
		
		/// <summary>
		/// Static state shared by every caller and by LVMessagePopperEx, so only one window exists
		/// at a time. mThread stays non-null from Show until Close.
		/// </summary>
		protected static LVMessageWindow mMessageWindow;
		protected static thread mThread;
		protected static string mMessage;
		protected static Type mType;
		protected static bool mCanClose=false;
		protected static bool mIsClosing=false;
		protected static int mDelay;
		protected static timer mTimer;
		/// <summary>
		/// True by default so ShowThread waits only when ShowToolTip(tip, delay) has started a
		/// timer.
		/// </summary>
		protected static bool mElapsed=true;
		
		private static void mTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			mElapsed=true;
		}

		/// <summary>
		/// The window is built on the worker thread so its handle belongs to that thread's message
		/// loop. mCanClose stays false during construction so Close waits for the window to exist.
		/// </summary>
		private static void ShowThread()
		{
			mCanClose=false;
			mMessageWindow = new LVMessageWindow(mMessage,mType);
			mCanClose=true;
			mMessageWindow.TopMost=true;
			
			// The window is not run until the timer from ShowToolTip(tip, delay) has fired.
			while (!mElapsed)
			{
				Thread.Sleep(50);
			}
			// Close may already have been called during the wait; then no message loop is started.
			if (!mIsClosing)
			{
				Application.Run(mMessageWindow);
			}
		}

        #endregion

        /// <summary>
        /// Creates a new LVMessagePopper.
        /// </summary>
		public LVMessagePopper()
		{
		}

		/// <summary>
		/// Displays a message.
		/// </summary>
		/// <param name="message">Message</param>
		[ComVisible(true)]
		public static void Show(string message)
		{
			// Calls made while a window is open or opening are ignored.
			if (mThread==null)
			{
				if (mMessage==null)
				{
					mMessage="";
				}
				mMessage=message;
				mType=Type.Message;
				mIsClosing=false;
				mThread = new Thread (new ThreadStart(ShowThread));
				mThread.Name="LVMessagePopper thread 1";
				// A background thread does not keep the process alive.
				mThread.IsBackground=true;
				mThread.Start();
				// The pause lets the worker thread start building the window before returning;
				// nothing waits for it to finish.
				Thread.Sleep(200);
			}
		}

		/// <summary>
		/// Displays a tool tip.
		/// </summary>
		/// <param name="tip">Message</param>
		[ComVisible(true)]
		public static void ShowToolTip (string tip)
		{
			if (mThread==null)
			{
				if (mMessage==null)
				{
					mMessage="";
				}
				mMessage=tip;
				mType=Type.Tooltip;
				mIsClosing=false;
				mThread = new Thread (new ThreadStart(ShowThread));
				mThread.Name="LVMessagePopper thread 2";
				mThread.IsBackground=true;
				mThread.Start();
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// Displays a tool tip for the time specified,
		/// in milliseconds, by the <code>delay</code> parameter.
		/// </summary>
		[ComVisible(true)]
		public static void ShowToolTip (string tip, int delay)
		{
			if (mThread==null)
			{
				if (mMessage==null)
				{
					mMessage="";
				}
				mMessage=tip;
				mType=Type.Tooltip;
				mIsClosing=false;
				mDelay=delay;
				mTimer = new timer();
				mElapsed=false;
				mTimer.Interval=delay;
				mTimer.Enabled=true;
				// System.Timers.Timer raises Elapsed on a thread-pool thread, which only sets
				// mElapsed.
				mTimer.Elapsed+=new ElapsedEventHandler(mTimer_Elapsed);
				mThread = new Thread (new ThreadStart(ShowThread));
				mThread.Name="LVMessagePopper thread 3";
				mThread.IsBackground=true;
				mThread.Start();
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// Closes the currently displayed message window.
		/// </summary>
		[ComVisible(true)]
		public static void Close()
		{
			if (mThread!=null)
			{
				mIsClosing=true;
				while (!mCanClose || (mMessageWindow == null))
				{
				    Thread.Sleep(50);
				}
				try
				{
					// The window must be closed on its own thread. Invoke throws if its handle is
					// not yet created, for instance during a timer wait, and that case is ignored.
					mMessageWindow.Invoke(new MethodInvoker(mMessageWindow.Close));
				}
				catch
				{
				}
				if (mTimer!=null)
				{
					mTimer.Enabled=false;
					mTimer=null;
					if (!mElapsed)
					{
						// Releases the worker from its wait; it sees mIsClosing and returns without a message loop.
						mElapsed=true;
						mThread.Join();
					}
				}
				mMessageWindow=null;
				// Clearing mThread is what lets the next Show open a new window.
				mThread=null;
				mIsClosing=false;
			}
		}

		/// <summary>
		/// Sets the message displayed in the currently open window.
		/// </summary>
		/// <param name="message">Message</param>
		[ComVisible(true)]
		public static void SetMessage (string message)
		{
			if (mMessageWindow != null)
			{
				if (mMessageWindow.InvokeRequired)
				{
					// Re-enters on the window's thread, where InvokeRequired is false.
					mMessageWindow.Invoke(new SetMessageDelegate(SetMessage), new object[] {message});
				}
				else
				{
					mMessageWindow.ChangeMessage(message);
				}
			}
		}

		/// <summary>
		/// Changes the font of the message window.
		/// </summary>
		[ComVisible(true)]
		public static void SetFont (font font)
		{
			if ((mMessageWindow != null) && (font != null))
			{
				mMessageWindow.ChangeFont(font);
			}
		}

		/// <summary>
		/// Changes the size of the message window.
		/// </summary>
		[ComVisible(true)]
		public static void SetSize (int width, int height)
		{
			// Only messages take a size; tooltips size themselves when shown.
			if ((mMessageWindow != null) && (mType==Type.Message))
			{
				mMessageWindow.ChangeSize(new Size(width, height));
			}
		}

		/// <summary>
		/// Changes the maximum exposure time.
		/// </summary>
		[ComVisible(true)]
		public static void SetMaxExposure (int milliseconds)
		{
			if ((mMessageWindow != null) && (mType==Type.Tooltip))
			{
				mMessageWindow.SetMaxExposure(milliseconds);
			}
		}
    }
}
