// Stand-in for the LVDacEms host software and its 9063 interfaces: the host, its commands and its events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Text;
using System.Threading;
using RaltaLia.AcqInterfaces;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace LVDacEmsHost
{
	/// <summary>Receives the instrument's events: prints one line per event and keeps it.</summary>
	public class EventSink : MarshalByRefObject
	{
		private readonly Host host;

		public EventSink(Host host)
		{
			this.host = host;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void Closing(LVInstrumentEventArgs e) { host.AddEvent("Closing instance " + e.Instance); }
		public void Loaded(LVInstrumentEventArgs e) { host.AddEvent("Loaded instance " + e.Instance); }
		public void AskingData(LVInstrumentEventArgs e) { host.AddEvent("AskingData instance " + e.Instance); }
		public void SettingsForDataTableChanged() { host.AddEvent("SettingsForDataTableChanged"); }

		public void RangeUpdateNeeded(int range, int moduleIndex)
		{
			host.AddEvent("RangeUpdateNeeded " + (LVEmsGlobal.RangeSelection)range + " module " + moduleIndex);
		}

		public void SavingState(LVSavedStateEventArgs e)
		{
			host.LastState = e.State;
			host.AddEvent("SavingState " + Host.Describe(e.State));
		}
	}

	/// <summary>The host: serves the factory, starts and drives the instrument, runs typed commands.</summary>
	public class Host
	{
		public const string FactoryUri = "LVDacEmsAcq.rem";

		public readonly HostFactory Factory = new HostFactory();
		public readonly EventSink Sink;
		public readonly List<string> Events = new List<string>();
		public IInstrument Instrument;
		public IWindowsFormProxy Proxy;
		public IEmsSerializable LastState;
		public Process InstrumentProcess;

		/// <summary>Where the event lines are printed (null: nowhere).</summary>
		public TextWriter Output = Console.Out;

		/// <summary>The SCADA module index last handed to the instrument (scada N); -1 before any.</summary>
		public int ScadaIndex = -1;

		public Host()
		{
			Sink = new EventSink(this);
			Devices[0].ErrorTypeSet = OnErrorType;
		}

		/// <summary>
		/// The instrument tells its view changes through its 9063 (ErrScadaView, ErrNormalStatView):
		/// the host hands it the SCADA module again, from its own thread, since the instrument waits
		/// on the device call.
		/// </summary>
		private void OnErrorType(LVEmsGlobal.ErrorType error)
		{
			int index = ScadaIndex;
			if (index >= 0 && (error == LVEmsGlobal.ErrorType.ErrScadaView || error == LVEmsGlobal.ErrorType.ErrNormalStatView))
				ThreadPool.QueueUserWorkItem(delegate { Proxy.SetModuleIndexForScadaStatCom(index); });
		}

		public Device[] Devices
		{
			get { return Factory.Devices; }
		}

		public void AddEvent(string line)
		{
			lock (Events)
				Events.Add("event " + line);
			if (Output != null)
				lock (Output)
					Output.WriteLine("event " + line);
		}

		/// <summary>Serves the factory as LVDacEmsAcq.rem on a TCP port (it can be called for several ports).</summary>
		public static IChannel Serve(HostFactory factory, int port)
		{
			IDictionary properties = new Hashtable();
			properties["name"] = "LVDacEmsHost:" + port;
			properties["port"] = port;
			BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
			server.TypeFilterLevel = TypeFilterLevel.Full;
			TcpChannel channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), server);
			ChannelServices.RegisterChannel(channel, false);
			if (RemotingServices.GetObjectUri(factory) == null)
				RemotingServices.Marshal(factory, FactoryUri);
			return channel;
		}

		public IChannel Serve(int port)
		{
			return Serve(Factory, port);
		}

		/// <summary>Starts LVStatCom.exe from this program's folder for module 0, instance 0.</summary>
		public Process Launch(int port)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LVStatCom.exe");
			string arguments = string.Format("tcp://localhost:{0}/{1} 0 {2} 0 0", port, FactoryUri, port + 1);
			ProcessStartInfo info = new ProcessStartInfo(exe, arguments);
			info.UseShellExecute = false;
			InstrumentProcess = Process.Start(info);
			return InstrumentProcess;
		}

		/// <summary>
		/// Gets IInstrument and IWindowsFormProxy from the instrument's factory, subscribes to its
		/// events at once, then hands it module 0's packages.
		/// </summary>
		public void Connect(int clientPort)
		{
			string uri = "tcp://localhost:" + clientPort + "/LVStatComFactory.rem";
			DateTime end = DateTime.Now.AddSeconds(60);
			while (Proxy == null)
			{
				try
				{
					LVAppFactory factory = (LVAppFactory)Activator.GetObject(typeof(LVAppFactory), uri);
					IInstrument instrument = (IInstrument)factory.CreateInstance(typeof(IInstrument), null);
					IWindowsFormProxy proxy = (IWindowsFormProxy)factory.CreateInstance(typeof(IWindowsFormProxy), null);
					if (instrument != null && proxy != null)
					{
						Instrument = instrument;
						Proxy = proxy;
					}
				}
				catch (Exception)
				{
					// Not served yet.
				}
				if (Proxy == null)
				{
					if (DateTime.Now > end)
						throw new TimeoutException("no instrument at " + uri);
					Thread.Sleep(100);
				}
			}
			Instrument.Loaded += Sink.Loaded;
			Instrument.Closing += Sink.Closing;
			Instrument.AskingData += Sink.AskingData;
			((IDataTableEms)Instrument).SettingsForDataTableChanged += Sink.SettingsForDataTableChanged;
			((ISavingStateInstrument)Instrument).SavingState += Sink.SavingState;
			((IRangeEI)Instrument).RangeUpdateNeeded += Sink.RangeUpdateNeeded;
			Proxy.AvailablePackages(Devices[0].Packages, 0);
		}

		/// <summary>The public fields and properties of an object, as name=value pairs.</summary>
		public static string Describe(object value)
		{
			if (value == null)
				return "null";
			StringBuilder s = new StringBuilder();
			foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				s.AppendFormat(CultureInfo.InvariantCulture, "{0}={1} ", field.Name, field.GetValue(value));
			foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (property.CanRead && property.GetIndexParameters().Length == 0)
					s.AppendFormat(CultureInfo.InvariantCulture, "{0}={1} ", property.Name, property.GetValue(value, null));
			return s.ToString().TrimEnd();
		}

		public const string Help = "commands: close | language <code> | table | getsettings | setsettings | stop | reconnect"
			+ " | network <ACNetwork> | slave <true|false> | scada <index> | opened <module> | closed"
			+ " | connection <serial> <ConnectionState> | getconnection | ask"
			+ " | range <module> <E1..E4|I1..I4> <HIGH|LOW> | state <module> | help";

		/// <summary>Runs one typed command and returns what it prints.</summary>
		public string Execute(string commandLine)
		{
			string[] words = (commandLine ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return "";
			try
			{
				switch (words[0].ToLowerInvariant())
				{
					case "help":
						return Help;
					case "state":
						return Module(words, 1).ToString();
					case "range":
						return SetRange(Module(words, 1), Word(words, 2).ToUpperInvariant(), Word(words, 3).ToUpperInvariant());
				}
				if (Proxy == null)
					return "error: no instrument connected";
				switch (words[0].ToLowerInvariant())
				{
					case "close":
						Proxy.Close();
						return "ok";
					case "language":
						Proxy.SetLanguage(Word(words, 1));
						return "ok";
					case "table":
						return Table();
					case "getsettings":
						LastState = Proxy.GetSettings();
						return Describe(LastState);
					case "setsettings":
						if (LastState == null)
							return "error: no saved state (getsettings first)";
						Proxy.SetSettings(LastState, "");
						return "ok";
					case "stop":
						Proxy.StopStatCom();
						return "ok";
					case "reconnect":
						Proxy.ReconnectStatCom();
						return "ok";
					case "network":
						Proxy.SetACNetwork((LVEmsGlobal.ACNetwork)Enum.Parse(typeof(LVEmsGlobal.ACNetwork), Word(words, 1), true));
						return "ok";
					case "slave":
						Proxy.DAISlaveAvailable(bool.Parse(Word(words, 1)));
						return "ok";
					case "scada":
						ScadaIndex = int.Parse(Word(words, 1));
						Proxy.SetModuleIndexForScadaStatCom(ScadaIndex);
						return "ok";
					case "opened":
						Proxy.SetDAIOpened(int.Parse(Word(words, 1)));
						return "ok";
					case "closed":
						Proxy.SetDAIClosed();
						return "ok";
					case "connection":
						Proxy.SetConnectionState(Word(words, 1), (LVEmsGlobal.ConnectionState)Enum.Parse(typeof(LVEmsGlobal.ConnectionState), Word(words, 2), true));
						return "ok";
					case "getconnection":
						return Proxy.GetConnectionState().ToString();
					case "ask":
						Instrument.AskData();
						return "ok";
					default:
						return "error: unknown command '" + words[0] + "' (help lists the commands)";
				}
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				return "error: " + inner.GetType().Name + ": " + inner.Message.Replace('\n', ' ');
			}
		}

		private static string Word(string[] words, int index)
		{
			if (index >= words.Length)
				throw new ArgumentException("missing argument " + index + " of " + words[0]);
			return words[index];
		}

		private Device Module(string[] words, int index)
		{
			int module = int.Parse(Word(words, index));
			if (module < 0 || module >= Devices.Length)
				throw new ArgumentException("no module " + module);
			return Devices[module];
		}

		private static string SetRange(Device device, string input, string range)
		{
			if (range != "HIGH" && range != "LOW")
				throw new ArgumentException("range must be HIGH or LOW");
			int channel;
			if (input.Length != 2 || !int.TryParse(input.Substring(1), out channel) || channel < 1 || channel > 4)
				throw new ArgumentException("input must be E1..E4 or I1..I4");
			if (input[0] == 'E')
				device.RangeE[channel - 1] = range == "HIGH" ? LVEmsGlobal.InputRangeE.InputRangeE_HIGH : LVEmsGlobal.InputRangeE.InputRangeE_LOW;
			else if (input[0] == 'I')
				device.RangeI[channel - 1] = range == "HIGH" ? LVEmsGlobal.InputRangeI.InputRangeI_HIGH : LVEmsGlobal.InputRangeI.InputRangeI_LOW;
			else
				throw new ArgumentException("input must be E1..E4 or I1..I4");
			return "ok";
		}

		/// <summary>The data table: each column's name, unit and value.</summary>
		private string Table()
		{
			string instrument = "", name = "";
			ArrayList settings = new ArrayList(), data = new ArrayList();
			Proxy.GetTableSetting(ref instrument, ref name, ref settings);
			Proxy.GetTableData(ref data);
			StringBuilder s = new StringBuilder();
			s.AppendFormat("instrument {0} name {1} columns {2}", instrument, name, settings.Count);
			for (int i = 0; i < settings.Count; i++)
			{
				LVRecordSetting column = (LVRecordSetting)settings[i];
				string value = i < data.Count ? ((LVRecordData)data[i]).Value.ToString(CultureInfo.InvariantCulture) : "(none)";
				s.AppendFormat("\n{0} [{1}] = {2}", column.Name, column.Unit, value);
			}
			return s.ToString();
		}

		/// <summary>LVDacEmsHost.exe [alone] [port]</summary>
		public static int Main(string[] args)
		{
			bool alone = Array.IndexOf(args, "alone") >= 0;
			int port = 9165;
			foreach (string arg in args)
				if (arg != "alone")
					port = int.Parse(arg);
			Host host = new Host();
			host.Serve(port);
			// Main ends when the instrument exits or at end of input, whichever comes first.
			ManualResetEvent done = new ManualResetEvent(false);
			if (alone)
			{
				// LVStatCom.exe started with no arguments looks for its module factory on 9230.
				host.Serve(9230);
				Console.WriteLine("serving on ports " + port + " and 9230; device commands only");
			}
			else
			{
				Process process = host.Launch(port);
				process.EnableRaisingEvents = true;
				process.Exited += delegate
				{
					lock (Console.Out)
						Console.WriteLine("LVStatCom exited (code " + process.ExitCode + ")\n" + host.Devices[0]);
					done.Set();
				};
				try
				{
					host.Connect(port + 1);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.Message);
					return 1;
				}
				Console.WriteLine("connected to LVStatCom on port " + (port + 1));
			}
			// Commands are read on a background thread, which does not keep the program alive.
			Thread reader = new Thread(delegate()
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
				{
					string result = host.Execute(line);
					if (result.Length > 0)
						lock (Console.Out)
							Console.WriteLine(result);
				}
				// A last close may still be under way: give it a moment to end.
				if (host.InstrumentProcess != null)
					host.InstrumentProcess.WaitForExit(10000);
				done.Set();
			});
			reader.IsBackground = true;
			reader.Start();
			done.WaitOne();
			return 0;
		}
	}
}
