/*
 * Runs the StatCom instrument as a Windows Forms process that an acquisition host drives through
 * .NET Remoting. Main reads the command line, builds and initializes the module, and constructs
 * the instrument. The constructor registers a TCP channel and a singleton factory for the host to
 * call back into. Main then starts the module threads and runs the main form's message loop. The
 * host subscribes to the public events. The form's Load raises Loaded. The form's Closed saves
 * state through SavingState, raises Closing and disposes the instrument and its module. The 9063
 * module index from the command line is kept in a static field and sent with every range-update
 * notification.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.AcqInterfaces;
using RaltaLia.Localization;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Net;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// Description résumée de LVStatCom.
	/// </summary>
	public class LVStatCom : LVInstrument, IInstrument, IDataTableEms, ISavingStateInstrument, IRangeEI, IDisposable
	{
		public RaltaLia.AcqInterfaces.IFactory AcqFactory
		{
			get
			{
				return (RaltaLia.AcqInterfaces.IFactory)this.mAcqFactory;
			}
		}

		/// <summary>
		/// Each accessor of these events is Synchronized, so adding and removing handlers locks on
		/// this instance and concurrent subscriptions from remoting threads cannot lose one
		/// another.
		/// </summary>
		public event InstrumentClosingHandler Closing
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.closingHandler = (InstrumentClosingHandler)Delegate.Combine(this.closingHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.closingHandler = (InstrumentClosingHandler)Delegate.Remove(this.closingHandler, value);
			}
		}

		public event InstrumentLoadedHandler Loaded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.loadedHandler = (InstrumentLoadedHandler)Delegate.Combine(this.loadedHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.loadedHandler = (InstrumentLoadedHandler)Delegate.Remove(this.loadedHandler, value);
			}
		}

		public event InstrumentAskingHandler AskingData
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.askingDataHandler = (InstrumentAskingHandler)Delegate.Combine(this.askingDataHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.askingDataHandler = (InstrumentAskingHandler)Delegate.Remove(this.askingDataHandler, value);
			}
		}

		public event InstrumentSavingStateHandler SavingState
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.savingStateHandler = (InstrumentSavingStateHandler)Delegate.Combine(this.savingStateHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.savingStateHandler = (InstrumentSavingStateHandler)Delegate.Remove(this.savingStateHandler, value);
			}
		}

		public event InstrumentSettingsForDataTableChangedHandler SettingsForDataTableChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.settingsForDataTableChangedHandler = (InstrumentSettingsForDataTableChangedHandler)Delegate.Combine(this.settingsForDataTableChangedHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.settingsForDataTableChangedHandler = (InstrumentSettingsForDataTableChangedHandler)Delegate.Remove(this.settingsForDataTableChangedHandler, value);
			}
		}

		public event InstrumentRangeUpdateNeededHandler RangeUpdateNeeded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.rangeUpdateNeededHandler = (InstrumentRangeUpdateNeededHandler)Delegate.Combine(this.rangeUpdateNeededHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.rangeUpdateNeededHandler = (InstrumentRangeUpdateNeededHandler)Delegate.Remove(this.rangeUpdateNeededHandler, value);
			}
		}

		/// <summary>
		/// The base receives a remoting proxy for the host factory at uri; Activator.GetObject does
		/// not contact the host until the proxy is first used. The channel is registered on the
		/// module's ClientPort before anything else so the host can reach the factory. statComType
		/// must be set here for GetApp to resolve this instance.
		/// </summary>
		public LVStatCom(LVStatComModule statComModule, string uri, string ahMainWnd, int index) : base((IFactory)Activator.GetObject(typeof(IFactory), uri), ahMainWnd)
		{
			LVStatCom.InitRemoteService(typeof(LVStatCom), typeof(LVStatComFactory), statComModule.ClientPort);
			this.instance = index;
			base.mMainForm = statComModule.ModuleForm;
			this.module = statComModule;
			LVStatCom.statComType = base.GetType();
			base.mSettings = new LVAppSettings();
			base.mMainForm.Closed += new EventHandler(this.OnMainFormClosing);
			base.mMainForm.Load += new EventHandler(this.OnMainFormLoading);
		}

		/// <summary>
		/// Unhooks the form handlers before disposing the module and base, so a late Closed or Load
		/// cannot reach a disposed instrument.
		/// </summary>
		public override void Dispose()
		{
			base.mMainForm.Closed -= new EventHandler(this.OnMainFormClosing);
			base.mMainForm.Load -= new EventHandler(this.OnMainFormLoading);
			this.module.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Looks the instance up by the type recorded in the constructor, so it only works once an
		/// LVStatCom has been constructed.
		/// </summary>
		public static LVStatCom GetApp()
		{
			return (LVStatCom)LVApp.GetApp(LVStatCom.statComType);
		}

		public LVStatComModule Module
		{
			get
			{
				return this.module;
			}
		}

		public void OnSettingsChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Blocks the calling thread in the message loop until the main form closes.
		/// </summary>
		public void run()
		{
			Application.Run(base.mMainForm);
		}

		public void AskData()
		{
			if (this.askingDataHandler != null)
			{
				this.askingDataHandler(new LVInstrumentEventArgs(this));
			}
		}

		public void SendSettingsForDataTableChanged()
		{
			if (this.settingsForDataTableChangedHandler != null)
			{
				this.settingsForDataTableChangedHandler();
			}
		}

		/// <summary>
		/// The enum is sent as its integer value together with the 9063 index that Main stored, so
		/// the host knows which module the range change concerns.
		/// </summary>
		public void SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection value)
		{
			if (this.rangeUpdateNeededHandler != null)
			{
				this.rangeUpdateNeededHandler((int)value, LVStatCom.module9063Index);
			}
		}

		/// <summary>
		/// The channel name is built from the type name, so LVStatCom gives
		/// "RaltaLia.Instruments.LVStatCom.LVStatCom.Channel". With rejectRemoteRequests the
		/// channel only accepts connections from the local machine. The Full filter level lets
		/// object references such as the host's event delegates be deserialized. The factory is
		/// published as one shared singleton at "LVStatComFactory.rem".
		/// </summary>
		private static void InitRemoteService(Type instrumentType, Type instrumentFactoryType, int portNumber)
		{
			string channelName = instrumentType.FullName + ".Channel";
			IDictionary dictionary = new Hashtable();
			dictionary["name"] = channelName;
			dictionary["port"] = portNumber;
			dictionary["rejectRemoteRequests"] = true;
			BinaryServerFormatterSinkProvider binaryServerFormatterSinkProvider = new BinaryServerFormatterSinkProvider();
			binaryServerFormatterSinkProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			IChannel channel = new TcpChannel(dictionary, new BinaryClientFormatterSinkProvider(), binaryServerFormatterSinkProvider);
			ChannelServices.RegisterChannel(channel, false);
			RemotingConfiguration.RegisterWellKnownServiceType(instrumentFactoryType, instrumentFactoryType.Name + ".rem", WellKnownObjectMode.Singleton);
		}

		/// <summary>
		/// The host may subscribe to Loaded only after the form starts. This loop pumps messages
		/// and polls up to 10 times at 100 ms, about one second in all. If nobody has subscribed by
		/// then, Loaded is never raised.
		/// </summary>
		private void OnMainFormLoading(object sender, EventArgs e)
		{
			int attempts = 0;
			while (this.loadedHandler == null && attempts < 10)
			{
				Application.DoEvents();
				Thread.Sleep(100);
				attempts++;
			}
			if (this.loadedHandler != null)
			{
				this.loadedHandler(new LVInstrumentEventArgs(this, this.instance));
			}
		}

		/// <summary>
		/// State is saved before Closing is raised and before Dispose, while the module and its
		/// form are still alive.
		/// </summary>
		private void OnMainFormClosing(object sender, EventArgs e)
		{
			this.SaveState();
			if (this.closingHandler != null)
			{
				this.closingHandler(new LVInstrumentEventArgs(this, this.instance));
			}
			this.Dispose();
		}

		/// <summary>
		/// Builds the serializable snapshot only when the host listens. The settings come from the
		/// module form and are filled in by the module.
		/// </summary>
		private void SaveState()
		{
			if (this.savingStateHandler != null)
			{
				LVStatComModule module = LVStatCom.GetApp().Module;
				LVStatComSettings settingsStatCom = ((LVStatComModuleForm)module.ModuleForm).SettingsStatCom;
				LVStatComSerializable statComSerializable = new LVStatComSerializable();
				module.GetSettings(ref statComSerializable, settingsStatCom);
				this.savingStateHandler(new LVSavedStateEventArgs(statComSerializable, statComSerializable.GetType()));
			}
		}

		[STAThread]
		private static void Main(string[] args)
		{
			LVLanguage.InitializeResourceManager();
			Application.EnableVisualStyles();
			LVStatCom statCom;
			LVStatComModule module;
			if (args.Length < 3)
			{
				module = new LVStatComModule(IntPtr.Zero, new LVStatComSettings(), 9230);
				module.Initialize();
				statCom = new LVStatCom(module, "tcp://localhost:9165/LVDacEmsAcq.rem", "", 0);
			}
			else
			{
				int port = LVTcpBase.ParseURIPort(args[0]);
				int clientPort = int.Parse(args[2]);
				module = new LVStatComModule((IntPtr)Convert.ToInt32(args[1]), new LVStatComSettings(), port);
				module.ClientPort = clientPort;
				module.Initialize();
				statCom = new LVStatCom(module, args[0], args[1], args.Length > 4 ? Convert.ToInt32(args[4]) : 0);
			}
			int index9063 = args.Length > 3 ? Convert.ToInt32(args[3]) : 0;
			// The index is set in the static field, the form and the module before StartThreads,
			// so the threads start with it already in place.
			LVStatCom.module9063Index = index9063;
			((LVStatComModuleForm)module.ModuleForm).SetModule9063Index(index9063);
			module.SetModule9063Index(index9063);
			module.StartThreads();
			statCom.run();
		}

		/// <summary>
		/// Stays 0 until Main sets it and is shared by every range-update notification.
		/// </summary>
		private static int module9063Index = 0;

		protected LVStatComModule module;

		protected LVAppSettings appSettings;

		private InstrumentClosingHandler closingHandler;

		private InstrumentLoadedHandler loadedHandler;

		private InstrumentAskingHandler askingDataHandler;

		private InstrumentSavingStateHandler savingStateHandler;

		private InstrumentSettingsForDataTableChangedHandler settingsForDataTableChangedHandler;

		private InstrumentRangeUpdateNeededHandler rangeUpdateNeededHandler;

		protected static Type statComType;

		/// <summary>
		/// Instance index passed to the host with Loaded and Closing.
		/// </summary>
		private int instance;
	}
}
