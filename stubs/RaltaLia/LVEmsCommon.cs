// Stand-in for the maker's RaltaLia.LVDacEms.LVEmsCommon library: the application, module and
// remoting base classes of an instrument, the 9063 interface, and the shared enumerations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaLia.AcqInterfaces;
using RaltaLia.Localization;

namespace RaltaLia.LVDacEms.LVEmsCommon
{
	public class LVEmsGlobal
	{
		public enum ACNetwork { Network_60Hz_120VRMS, Network_60Hz_220VRMS, Network_50Hz_230VRMS, Network_50Hz_400VRMS }

		public enum ConnectionState { Connexion_OK, Connexion_Lost }

		public enum ErrorType { ErrNone, ErrNormalStatView, ErrScadaView }

		public enum Input { Input_VS1, Input_IS1, Input_VDC3 }

		public enum InputRangeE { InputRangeE_HIGH, InputRangeE_LOW }

		public enum InputRangeI { InputRangeI_HIGH, InputRangeI_LOW }

		public enum ChannelE { ChannelE_E1, ChannelE_E2, ChannelE_E3, ChannelE_E4 }

		public enum ChannelI { ChannelI_I1, ChannelI_I2, ChannelI_I3, ChannelI_I4 }

		public enum RangeSelection { RangeStatComCO1, RangeStatComCO2 }
	}

	public class LVEmsStatCom
	{
		public enum FunctionType { StatCom3Ph }

		public enum CtrlMode { CtrlModeDCCO, CtrlModeLGCO, OpenLoop }
	}

	/// <summary>
	/// The packages purchased for a 9063: a function is offered only when its package is in the
	/// module's list of active packages.
	/// </summary>
	public class Module9063Packages
	{
		public const int StatComPackage = 12;

		public static readonly LVEmsStatCom.FunctionType[] StatComPack = { LVEmsStatCom.FunctionType.StatCom3Ph };

		private readonly int[] packages;

		public Module9063Packages(int[] packages)
		{
			this.packages = packages ?? new int[0];
		}

		public bool StatComActive
		{
			get { return Array.IndexOf(packages, StatComPackage) >= 0; }
		}
	}

	/// <summary>The 9063 data acquisition and control interface, as the host serves it.</summary>
	public interface IEmsDaiController
	{
		string GetModuleSerialNumber();
		void OpenStatCom();
		void CloseStatCom();
		void SetStatComType(LVEmsStatCom.FunctionType type);
		void SetStatComPower(bool on);
		void SetStatComControlMode(LVEmsStatCom.CtrlMode mode);
		void SetStatComVdcRefCommand(float value);
		void SetStatComVacRefCommand(float value);
		void SetStatComPhaseAjuster(int value);
		void SetStatComActiveCurrentKp(float value);
		void SetStatComActiveCurrentKi(float value);
		void SetStatComReactiveCurrentKp(float value);
		void SetStatComReactiveCurrentKi(float value);
		void SetStatComDCBusVoltageKp(float value);
		void SetStatComDCBusVoltageKi(float value);
		void SetStatComACBusVoltageKp(float value);
		void SetStatComACBusVoltageKi(float value);
		void RefreshStatCom();
		void SetErrorType9063(LVEmsGlobal.ErrorType error);
		void SetMeteringInputs(int channel, ArrayList inputs);
		void SetNbSamplePerInput(int nbSamples);
		void SetNbCycles(int nbCycles);
		void SetBaseFrequency(int input, float frequency);
		void SetStartMeteringAcq(bool continuous);
		int GetSampleFrequency(int input);
		LVEmsGlobal.InputRangeE GetInputRangeSettingE(int channel);
		LVEmsGlobal.InputRangeI GetInputRangeSettingI(int channel);
	}

	public delegate void InstrumentClosingHandler(LVInstrumentEventArgs e);

	public delegate void InstrumentLoadedHandler(LVInstrumentEventArgs e);

	public delegate void InstrumentAskingHandler(LVInstrumentEventArgs e);

	public delegate void InstrumentSavingStateHandler(LVSavedStateEventArgs e);

	public delegate void InstrumentSettingsForDataTableChangedHandler();

	public delegate void InstrumentRangeUpdateNeededHandler(int range, int moduleIndex);

	/// <summary>An instrument whose recorded columns can change.</summary>
	public interface IDataTableEms
	{
		event InstrumentSettingsForDataTableChangedHandler SettingsForDataTableChanged;
	}

	/// <summary>An instrument that hands its state to the host before it closes.</summary>
	public interface ISavingStateInstrument
	{
		event InstrumentSavingStateHandler SavingState;
	}

	/// <summary>An instrument that asks the host for other input ranges.</summary>
	public interface IRangeEI
	{
		event InstrumentRangeUpdateNeededHandler RangeUpdateNeeded;
	}

	/// <summary>A saved instrument state.</summary>
	public interface IEmsSerializable
	{
	}

	public interface IInitializable
	{
		int Initialize();
	}

	[Serializable]
	public class LVInstrumentEventArgs : EventArgs
	{
		public readonly object Instrument;
		public readonly int Instance;

		public LVInstrumentEventArgs(object instrument) : this(instrument, 0)
		{
		}

		public LVInstrumentEventArgs(object instrument, int instance)
		{
			Instrument = instrument;
			Instance = instance;
		}
	}

	[Serializable]
	public class LVSavedStateEventArgs : EventArgs
	{
		public readonly IEmsSerializable State;
		public readonly Type StateType;

		public LVSavedStateEventArgs(IEmsSerializable state, Type stateType)
		{
			State = state;
			StateType = stateType;
		}
	}

	/// <summary>A column of the host's data table.</summary>
	[Serializable]
	public class LVRecordSetting
	{
		public string Instrument, Name, Unit, Description;

		public LVRecordSetting()
		{
		}

		public LVRecordSetting(string instrument, string name, string unit, string description)
		{
			Instrument = instrument;
			Name = name;
			Unit = unit;
			Description = description;
		}
	}

	/// <summary>A value of the host's data table.</summary>
	[Serializable]
	public class LVRecordData
	{
		public string Instrument, Name;
		public float Value;

		public LVRecordData()
		{
		}

		public LVRecordData(string instrument, string name, float value)
		{
			Instrument = instrument;
			Name = name;
			Value = value;
		}
	}

	public class LVAppSetting
	{
		public object Value;
	}

	/// <summary>The application's own settings; setting 0 is the language.</summary>
	public class LVAppSettings
	{
		private readonly LVAppSetting[] settings = { new LVAppSetting { Value = LVLanguage.GetLanguage() } };

		public LVAppSetting this[int index]
		{
			get { return settings[index]; }
		}
	}

	/// <summary>An application, registered by its type so that GetApp finds it.</summary>
	public abstract class LVApp : MarshalByRefObject, IDisposable
	{
		private static readonly Hashtable apps = Hashtable.Synchronized(new Hashtable());
		protected Form mMainForm;
		protected LVAppSettings mSettings;

		protected LVApp()
		{
			apps[GetType()] = this;
		}

		public static LVApp GetApp(Type type)
		{
			return (LVApp)apps[type];
		}

		public Form MainForm
		{
			get { return mMainForm; }
		}

		public LVAppSettings Settings
		{
			get { return mSettings; }
		}

		/// <summary>The module that holds the main form.</summary>
		public LVModule Module
		{
			get { return LVModule.Of(mMainForm); }
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public virtual void Dispose()
		{
			apps.Remove(GetType());
		}
	}

	/// <summary>An instrument started by the host, which hands it its factory and window.</summary>
	public abstract class LVInstrument : LVApp
	{
		protected IFactory mAcqFactory;
		private readonly string mainWnd;

		protected LVInstrument(IFactory factory, string ahMainWnd)
		{
			mAcqFactory = factory;
			mainWnd = ahMainWnd;
		}

		public IntPtr GetWndParent()
		{
			long handle;
			return long.TryParse(mainWnd, out handle) ? new IntPtr(handle) : IntPtr.Zero;
		}
	}

	/// <summary>The factory an instrument serves to the host.</summary>
	public abstract class LVAppFactory : MarshalByRefObject
	{
		public abstract object CreateInstance(Type interfaceType, object[] args);

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	/// <summary>What the host calls on an instrument's window.</summary>
	public interface IWindowsFormProxy
	{
		void Close();
		void SetLanguage(string language);
		void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting);
		void GetTableData(ref ArrayList data);
		IEmsSerializable GetSettings();
		void SetSettings(IEmsSerializable settings, string daiVersion);
		void AvailablePackages(int[] packages9063, int packages8960);
		void StopStatCom();
		void ReconnectStatCom();
		void SetACNetwork(LVEmsGlobal.ACNetwork network);
		void DAISlaveAvailable(bool value);
		void SetModuleIndexForScadaStatCom(int index);
		void SetDAIOpened(int moduleIndex);
		void SetDAIClosed();
		void SetConnectionState(string serialNumber, LVEmsGlobal.ConnectionState state);
		LVEmsGlobal.ConnectionState GetConnectionState();
	}

	public abstract class LVAppFormProxy : MarshalByRefObject, IWindowsFormProxy
	{
		public delegate void SetLanguageGoodThread(string language);

		public delegate void GetTableSettingThreadSafe(ref string instrument, ref string instrumentName, ref ArrayList setting);

		public delegate void GetTableDataThreadSafe(ref ArrayList data);

		public delegate void AvailablePackagesThreadSafe(int[] packages9063, int packages8960);

		protected Form mInstrumentMainForm;
		protected bool mInstrumentIsClosing;

		protected LVAppFormProxy(Form f)
		{
			mInstrumentMainForm = f;
			f.FormClosing += delegate { mInstrumentIsClosing = true; };
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public abstract void Close();
		public abstract void SetLanguage(string language);
		public abstract void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting);
		public abstract void GetTableData(ref ArrayList data);
		public abstract IEmsSerializable GetSettings();
		public abstract void SetSettings(IEmsSerializable settings, string daiVersion);
		public abstract void AvailablePackages(int[] packages9063, int packages8960);
		public abstract void StopStatCom();
		public abstract void ReconnectStatCom();
		public abstract void SetACNetwork(LVEmsGlobal.ACNetwork network);
		public abstract void DAISlaveAvailable(bool value);
		public abstract void SetModuleIndexForScadaStatCom(int index);
		public abstract void SetDAIOpened(int moduleIndex);
		public abstract void SetDAIClosed();
		public abstract void SetConnectionState(string serialNumber, LVEmsGlobal.ConnectionState state);
		public abstract LVEmsGlobal.ConnectionState GetConnectionState();
	}

	/// <summary>
	/// A module: it keeps its form in Controls and the host's acquisition factory.
	/// </summary>
	public abstract class LVModule : IDisposable
	{
		private static readonly List<LVModule> modules = new List<LVModule>();
		private readonly List<Form> controls = new List<Form>();
		protected IFactory mAcqFactory;
		private int clientPort;

		protected LVModule()
		{
			lock (modules)
			{
				modules.Add(this);
			}
		}

		internal static LVModule Of(Form form)
		{
			lock (modules)
			{
				return modules.Find(module => module.ModuleForm == form);
			}
		}

		public List<Form> Controls
		{
			get { return controls; }
		}

		public Form ModuleForm
		{
			get { return controls.Count > 0 ? controls[0] : null; }
		}

		public IFactory AcqFactory
		{
			get { return mAcqFactory; }
		}

		/// <summary>Port of the instrument's own factory; 0 lets the system choose one.</summary>
		public int ClientPort
		{
			get { return clientPort; }
			set { clientPort = value; }
		}

		public abstract void StartInstrument(Type instrument);

		protected abstract void InitializeAcq();

		protected abstract void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri);

		protected abstract void OnInstrumentClosing(LVInstrumentEventArgs e);

		protected abstract void OnInstrumentLoaded(LVInstrumentEventArgs e);

		public virtual void Dispose()
		{
			lock (modules)
			{
				modules.Remove(this);
			}
		}
	}
}
