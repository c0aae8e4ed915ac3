/*
 * Relays notifications from the instrument side to local subscribers: each On method is marked
 * one-way and invokes whatever handlers are stored in its matching private delegate field.
 * Subscribers attach through custom event accessors that replace that field with a lock-free
 * compare-and-swap loop, so adds and removes from different threads are not lost. The object
 * overrides its remoting lease so remote callers can keep reaching it. Every event here follows
 * the same field, raiser and accessor pattern, differing only in delegate type and arguments.
 */
namespace RaltaLia.Instruments
{
	using System;
	using System.Runtime.InteropServices ;
	using System.Threading;
	using System.Runtime.Remoting.Messaging;


	/// <summary>
	/// Summary Data Acquisition Event Sink
	/// </summary>
	internal class LVInstrumentEventSink:MarshalByRefObject
	{
		/// <summary>
		/// Nothing to set up: every handler field starts null, so raising an event before any
		/// subscription does nothing.
		/// </summary>
		public LVInstrumentEventSink()
		{
		}

		[ComVisible(true)]
		public override object InitializeLifetimeService()
		{
			// A null lifetime service means the remoting lease never expires, so clients holding a
			// proxy to this sink are not cut off after the default lease period.
			return null;
		}

		#region InstrumentClosing
		/// <summary>
		/// OneWay makes a call through a remoting proxy fire-and-forget: the remote caller neither
		/// waits for the handlers nor receives their exceptions; a direct local call still runs
		/// them synchronously on the caller's thread.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void OnInstrumentClosing(LVInstrumentEventArgs e)
		{
			// With no subscriber the call is simply dropped.
			if(mInstrumentClosingHandler!= null)
			{
				// A multicast delegate calls its handlers in subscription order; if one throws,
				// the ones after it are not called.
				mInstrumentClosingHandler(e);
			}
		}

		/// <summary>
		/// Holds the combined handlers for InstrumentClosing; within this class only the add and
		/// remove accessors write it.
		/// </summary>
		private InstrumentClosingHandler mInstrumentClosingHandler;
		public event InstrumentClosingHandler InstrumentClosing
		{
			[ComVisible(true)]
			add
			{
				InstrumentClosingHandler initialValue;
				InstrumentClosingHandler d;
				do 
				{
					// Take a snapshot, build the new list from it, then publish it only if the
					// field still holds that snapshot; CompareExchange returns the value it found,
					// so a mismatch means another thread swapped first and the loop rebuilds from
					// the fresh value.
					initialValue = mInstrumentClosingHandler;
					// Combine never changes the snapshot but returns a new delegate; with a null
					// snapshot it returns the added handler itself, so the first subscriber
					// becomes the whole list.
					d = (InstrumentClosingHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mInstrumentClosingHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentClosingHandler initialValue;
				InstrumentClosingHandler d;
				do 
				{
					// Same retry loop as add, so concurrent removals and additions are all kept.
					initialValue = mInstrumentClosingHandler;
					// Remove takes out the last matching occurrence: after adding h twice and
					// removing it once, h still runs once; removing the only handler gives null,
					// and removing one never added leaves the list as it was.
					d = (InstrumentClosingHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mInstrumentClosingHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion

		#region InstrumentLoaded

		[OneWay()]
		[ComVisible(true)]
		public void OnInstrumentLoaded(LVInstrumentEventArgs e)
		{
			// Same raise-if-present step as OnInstrumentClosing, for the loaded notification.
			if(mInstrumentLoadedHandler!= null)
			{
				mInstrumentLoadedHandler(e);
			}
		}
		/// <summary>
		/// Handler list for InstrumentLoaded, updated by the same compare-and-swap accessors as the
		/// closing event.
		/// </summary>
		private InstrumentLoadedHandler mInstrumentLoadedHandler;
		public event InstrumentLoadedHandler InstrumentLoaded
		{
			[ComVisible(true)]
			add
			{
				InstrumentLoadedHandler initialValue;
				InstrumentLoadedHandler d;
				do 
				{
					// The snapshot is taken fresh on every retry, so a lost race never overwrites
					// another thread's subscription.
					initialValue = mInstrumentLoadedHandler;
					d = (InstrumentLoadedHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mInstrumentLoadedHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentLoadedHandler initialValue;
				InstrumentLoadedHandler d;
				do 
				{
					initialValue = mInstrumentLoadedHandler;
					d = (InstrumentLoadedHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mInstrumentLoadedHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion

		#region DataTableAskingData

		/// <summary>
		/// Handlers receive the args exactly as the caller passed them.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void OnDataTableAskingData(LVInstrumentEventArgs e)
		{
			if(mInstrumentAskingHandler!= null)
			{
				mInstrumentAskingHandler(e);
			}
		}
		/// <summary>
		/// Backs the DataTableAskingData event even though its name follows the handler type;
		/// OnDataTableAskingData is its only raiser here.
		/// </summary>
		private InstrumentAskingHandler mInstrumentAskingHandler;
		public event InstrumentAskingHandler DataTableAskingData
		{
			[ComVisible(true)]
			add
			{
				InstrumentAskingHandler initialValue;
				InstrumentAskingHandler d;
				do 
				{
					initialValue = mInstrumentAskingHandler;
					d = (InstrumentAskingHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mInstrumentAskingHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentAskingHandler initialValue;
				InstrumentAskingHandler d;
				do 
				{
					initialValue = mInstrumentAskingHandler;
					d = (InstrumentAskingHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mInstrumentAskingHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion

		#region DataTableModifyingSettings
		[OneWay()]
		[ComVisible(true)]
		public void OnDataTableModifyingSettings(LVInstrumentEventArgs e)
		{
			if(mDataTableModifyingSettingsHandler!= null)
			{
				mDataTableModifyingSettingsHandler(e);
			}
		}

		/// <summary>
		/// Backs DataTableModifyingSettings; it is separate from the ModifyingData list below, so
		/// each event reaches only its own subscribers.
		/// </summary>
		private InstrumentModifyingSettingsHandler mDataTableModifyingSettingsHandler;
		public event InstrumentModifyingSettingsHandler DataTableModifyingSettings
		{
			[ComVisible(true)]
			add
			{
				InstrumentModifyingSettingsHandler initialValue;
				InstrumentModifyingSettingsHandler d;
				do 
				{
					initialValue = mDataTableModifyingSettingsHandler;
					d = (InstrumentModifyingSettingsHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mDataTableModifyingSettingsHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentModifyingSettingsHandler initialValue;
				InstrumentModifyingSettingsHandler d;
				do 
				{
					initialValue = mDataTableModifyingSettingsHandler;
					d = (InstrumentModifyingSettingsHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mDataTableModifyingSettingsHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion

		#region DataTableModifyingData


		/// <summary>
		/// Only DataTableModifyingData subscribers run here, even though ChangeUnits uses the same
		/// delegate type.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void OnDataTableModifyingData(LVInstrumentEventArgs e)
		{
			if(mDataTableModifyingDataHandler!= null)
			{
				mDataTableModifyingDataHandler(e);
			}
		}

		/// <summary>
		/// DataTableModifyingData and ChangeUnits share the InstrumentModifyingHandler type but
		/// keep separate fields, so one method can subscribe to both and each raiser calls only its
		/// own list.
		/// </summary>
		private InstrumentModifyingHandler mDataTableModifyingDataHandler;
		public event InstrumentModifyingHandler DataTableModifyingData
		{
			[ComVisible(true)]
			add
			{
				InstrumentModifyingHandler initialValue;
				InstrumentModifyingHandler d;
				do 
				{
					initialValue = mDataTableModifyingDataHandler;
					d = (InstrumentModifyingHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mDataTableModifyingDataHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentModifyingHandler initialValue;
				InstrumentModifyingHandler d;
				do 
				{
					initialValue = mDataTableModifyingDataHandler;
					d = (InstrumentModifyingHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mDataTableModifyingDataHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion

		#region DataTableOpeningGraph


		[OneWay()]
		[ComVisible(true)]
		public void OnDataTableOpeningGraph(LVInstrumentEventArgs e)
		{
			if(mDataTableOpeningGraphHandler!= null)
			{
				mDataTableOpeningGraphHandler(e);
			}
		}

		/// <summary>
		/// Handler list for DataTableOpeningGraph, raised by OnDataTableOpeningGraph with the event
		/// args passed through unchanged.
		/// </summary>
		private InstrumentOpeningGraphHandler mDataTableOpeningGraphHandler;
		public event InstrumentOpeningGraphHandler DataTableOpeningGraph
		{
			[ComVisible(true)]
			add
			{
				InstrumentOpeningGraphHandler initialValue;
				InstrumentOpeningGraphHandler d;
				do 
				{
					initialValue = mDataTableOpeningGraphHandler;
					d = (InstrumentOpeningGraphHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mDataTableOpeningGraphHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentOpeningGraphHandler initialValue;
				InstrumentOpeningGraphHandler d;
				do 
				{
					initialValue = mDataTableOpeningGraphHandler;
					d = (InstrumentOpeningGraphHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mDataTableOpeningGraphHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion

		#region 8968
		#region SettingRFPower
		/// <summary>
		/// Besides the event args, the requested RF power state is forwarded as a separate boolean
		/// to every handler.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void OnSettingRFPower(LVInstrumentEventArgs e,bool rfPowerState)
		{
			if(mSettingRFPowerHandler!= null)
			{
				mSettingRFPowerHandler(e,rfPowerState);
			}
		}

		/// <summary>
		/// Handler list for SettingRFPower; its delegate type takes the args and the boolean state.
		/// </summary>
		private InstrumentSettingRFPowerHandler mSettingRFPowerHandler;
		public event InstrumentSettingRFPowerHandler SettingRFPower
		{
			[ComVisible(true)]
			add
			{
				InstrumentSettingRFPowerHandler initialValue;
				InstrumentSettingRFPowerHandler d;
				do 
				{
					initialValue = mSettingRFPowerHandler;
					d = (InstrumentSettingRFPowerHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mSettingRFPowerHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentSettingRFPowerHandler initialValue;
				InstrumentSettingRFPowerHandler d;
				do 
				{
					initialValue = mSettingRFPowerHandler;
					d = (InstrumentSettingRFPowerHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mSettingRFPowerHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion

		#region SettingsForDataTableChanged

		/// <summary>
		/// Takes no arguments: handlers learn only that the data table settings changed, not what
		/// changed.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void OnSettingsForDataTableChanged()
		{
			if(mSettingsForDataTableChangedHandler!= null)
			{
				mSettingsForDataTableChangedHandler();
			}
		}
		/// <summary>
		/// Handler list for SettingsForDataTableChanged, updated with the same lock-free accessors.
		/// </summary>
		private InstrumentSettingsForDataTableChangedHandler mSettingsForDataTableChangedHandler;
		public event InstrumentSettingsForDataTableChangedHandler SettingsForDataTableChanged
		{
			[ComVisible(true)]
			add
			{
				InstrumentSettingsForDataTableChangedHandler initialValue;
				InstrumentSettingsForDataTableChangedHandler d;
				do 
				{
					initialValue = mSettingsForDataTableChangedHandler;
					d = (InstrumentSettingsForDataTableChangedHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mSettingsForDataTableChangedHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentSettingsForDataTableChangedHandler initialValue;
				InstrumentSettingsForDataTableChangedHandler d;
				do 
				{
					initialValue = mSettingsForDataTableChangedHandler;
					d = (InstrumentSettingsForDataTableChangedHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mSettingsForDataTableChangedHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion

		#region OpModeChanged
		/// <summary>
		/// Raises the OpModeChanged event; the method and its field carry a different name from the
		/// event, so search for both when tracing it.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void On8960CtrlOpModeChanged()
		{
			if(mInstrument8960CtrlOpModeHandler!= null)
			{
				mInstrument8960CtrlOpModeHandler();
			}
		}

		private Instrument8960CtrlOpModeChangedHandler mInstrument8960CtrlOpModeHandler;
		public event Instrument8960CtrlOpModeChangedHandler OpModeChanged
		{
			[ComVisible(true)]
			add
			{
				Instrument8960CtrlOpModeChangedHandler initialValue;
				Instrument8960CtrlOpModeChangedHandler d;
				do 
				{
					initialValue = mInstrument8960CtrlOpModeHandler;
					d = (Instrument8960CtrlOpModeChangedHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mInstrument8960CtrlOpModeHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				Instrument8960CtrlOpModeChangedHandler initialValue;
				Instrument8960CtrlOpModeChangedHandler d;
				do 
				{
					initialValue = mInstrument8960CtrlOpModeHandler;
					d = (Instrument8960CtrlOpModeChangedHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mInstrument8960CtrlOpModeHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion
 
		#region 8960 8968 8961
		/// <summary>
		/// Raises ChangeUnits with the given args; handlers subscribed to DataTableModifyingData
		/// are not called.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void OnChangeUnits(LVInstrumentEventArgs e)
		{
			if(mChangeUnitsHandler!= null)
			{
				mChangeUnitsHandler(e);
			}
		}
		private InstrumentModifyingHandler mChangeUnitsHandler;
		public event InstrumentModifyingHandler ChangeUnits
		{
			[ComVisible(true)]
			add
			{
				InstrumentModifyingHandler initialValue;
				InstrumentModifyingHandler d;
				do 
				{
					initialValue = mChangeUnitsHandler;
					d = (InstrumentModifyingHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mChangeUnitsHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentModifyingHandler initialValue;
				InstrumentModifyingHandler d;
				do 
				{
					initialValue = mChangeUnitsHandler;
					d = (InstrumentModifyingHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mChangeUnitsHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion

		#region 8960  8968
		#region AskingAI
		/// <summary>
		/// Raises AskingAI; the delegate type here is named InstrumentAskingAI without a Handler
		/// suffix.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void OnAskingAI(LVInstrumentEventArgs e)
		{
			if(mInstrumentAskingAI!= null)
			{
				mInstrumentAskingAI(e);
			}
		}

		private InstrumentAskingAI mInstrumentAskingAI;
		public event InstrumentAskingAI AskingAI
		{
			[ComVisible(true)]
			add
			{
				InstrumentAskingAI initialValue;
				InstrumentAskingAI d;
				do 
				{
					initialValue = mInstrumentAskingAI;
					d = (InstrumentAskingAI)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mInstrumentAskingAI, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentAskingAI initialValue;
				InstrumentAskingAI d;
				do 
				{
					initialValue = mInstrumentAskingAI;
					d = (InstrumentAskingAI)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mInstrumentAskingAI, d, initialValue) != initialValue); 
			}
		}
		#endregion
		#endregion
		#region 8960 8968 8961
		/// <summary>
		/// Unlike the other raisers it passes LVSavedStateEventArgs, which carries the serializable
		/// saved settings, the instrument type and an index.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void OnInstrumentSavingState(LVSavedStateEventArgs e)
		{
			if(mInstrumentSavingStateHandler!= null)
			{
				mInstrumentSavingStateHandler(e);
			}
		}

		private InstrumentSavingStateHandler mInstrumentSavingStateHandler;
		public event InstrumentSavingStateHandler InstrumentSavingState
		{
			[ComVisible(true)]
			add
			{
				InstrumentSavingStateHandler initialValue;
				InstrumentSavingStateHandler d;
				do 
				{
					initialValue = mInstrumentSavingStateHandler;
					d = (InstrumentSavingStateHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mInstrumentSavingStateHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentSavingStateHandler initialValue;
				InstrumentSavingStateHandler d;
				do 
				{
					initialValue = mInstrumentSavingStateHandler;
					d = (InstrumentSavingStateHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mInstrumentSavingStateHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion
		#endregion

		#region 8961
		/// <summary>
		/// Forwards two integers to RangeUpdateNeeded handlers; the parameter named value here is
		/// the method's own, unrelated to the accessors' implicit value below.
		/// </summary>
		[OneWay()]
		[ComVisible(true)]
		public void OnRangeUpdateNeeded(int value,int moduleIndex)
		{
			if(mInstrumentRangeUpdateNeededHandler!= null)
			{
				mInstrumentRangeUpdateNeededHandler(value,moduleIndex);
			}
		}

		private InstrumentRangeUpdateNeededHandler mInstrumentRangeUpdateNeededHandler;
		public event InstrumentRangeUpdateNeededHandler RangeUpdateNeeded
		{
			[ComVisible(true)]
			add
			{
				InstrumentRangeUpdateNeededHandler initialValue;
				InstrumentRangeUpdateNeededHandler d;
				do 
				{
					// In these accessors value is the handler being attached or detached, as in
					// every event above.
					initialValue = mInstrumentRangeUpdateNeededHandler;
					d = (InstrumentRangeUpdateNeededHandler)System.Delegate.Combine(initialValue, value);
				}
				while (Interlocked.CompareExchange(ref mInstrumentRangeUpdateNeededHandler, d, initialValue) != initialValue); 
			}
			[ComVisible(true)]
			remove
			{
				InstrumentRangeUpdateNeededHandler initialValue;
				InstrumentRangeUpdateNeededHandler d;
				do 
				{
					initialValue = mInstrumentRangeUpdateNeededHandler;
					// Detaching the last handler returns the field to null, so OnRangeUpdateNeeded
					// then does nothing.
					d = (InstrumentRangeUpdateNeededHandler)System.Delegate.Remove(initialValue, value);
				}
				while(Interlocked.CompareExchange(ref mInstrumentRangeUpdateNeededHandler, d, initialValue) != initialValue); 
			}
		}
		#endregion




	}
}
