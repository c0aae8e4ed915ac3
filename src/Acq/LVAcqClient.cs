/*
 * Runs one background thread per instance that first gets a data provider from the InitializeAcq
 * delegate, then pulls LVAcqData arrays from it and hands non-empty ones to the UpdateData
 * delegate. A ManualResetEvent gates every pass, so ResumeThread lets fetching run and
 * SuspendThread pauses it and stops the provider. StopThread clears the run flag and signals the
 * event so the loop can finish, and Exit also waits for the thread.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace RaltaLia.Acq
{
	internal class LVAcqClient : IAcqClient
	{
		#region Data Members

		private bool mThreadRun = true;
		protected IAcqDataProvider mDataProvider;
		private ManualResetEvent mThreadState;
		protected Thread mThreadAcq;

		//Provided by constructor
		private InitializeAcq mInitializeAcq;
		private UpdateData mUpdateData;

		#endregion

		#region Constructors

		public LVAcqClient(LVAcqClientDelagates acd) : this(string.Empty, acd.InitializeAcq, acd.UpdateData) { }

		public LVAcqClient(string name, LVAcqClientDelagates acd)
			: this(name, acd.InitializeAcq, acd.UpdateData)
		{ }

		public LVAcqClient(InitializeAcq ia, UpdateData ud)
			: this("Undefined", ia, ud)
		{ }

		public LVAcqClient(string name, InitializeAcq ia, UpdateData ud)
		{
			mInitializeAcq = ia;
			mUpdateData = ud;
			mThreadAcq = new Thread(new ThreadStart(AcqLoop));
			mThreadAcq.Name = name;
			mThreadState = new ManualResetEvent(false);

			// The thread starts at once, but the event begins unsignaled, so it creates the
			// provider and then blocks until ResumeThread.
			StartThread();
		}

		#endregion

		#region Methods

		[ComVisible(true)]
		public void Exit()
		{
			StopThread();
			mThreadAcq.Join();
		}

		[ComVisible(true)]
		public void ResumeThread()
		{
			mThreadState.Set();
		}

		[ComVisible(true)]
		public void StopThread()
		{
			mThreadRun = false;
			// Set wakes a thread blocked in WaitOne so it can see mThreadRun false and leave the
			// loop.
			mThreadState.Set();
			StopAcq();
		}

		[ComVisible(true)]
		public void SuspendThread()
		{
			mThreadState.Reset();
			mDataProvider?.Stop();
		}

		protected void StartThread()
		{
			mThreadAcq.Start();
		}

		protected virtual void StopAcq()
		{
			try
			{
				mDataProvider.Stop();
				((IDisposable)mDataProvider).Dispose();
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Callback Functions

		private void AcqLoop()
		{
			try
			{
				mDataProvider = mInitializeAcq();
				mThreadState.WaitOne();
				while (mThreadRun)
				{
					LVAcqData[] acqData = mDataProvider.GetData();
					if (acqData != null && acqData.Length > 0)
					{
						mUpdateData(acqData);
					}
					mThreadState.WaitOne();
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

	}
}
