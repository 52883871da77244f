using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LVDacEmsHost;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RaltaLia.Instruments.LVStatCom.Tests
{
	/// <summary>
	/// LVStatCom started in this process the way the host starts it (Main with the five
	/// arguments), beside the host stand-in, which serves the 9063s and receives the events.
	/// </summary>
	public sealed class Instrument
	{
		public const int Port = 9365;
		public readonly Host Host = new Host();
		public readonly LVStatComModuleForm Form;
		/// <summary>The Vac knob as the window loaded, before any test moved it.</summary>
		public readonly float SecondKnobAtLoad;

		public Instrument()
		{
			Host.Output = null;
			Host.Serve(Port);
			MethodInfo main = typeof(LVStatCom).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			string[] args = { "tcp://localhost:" + Port + "/LVDacEmsAcq.rem", "0", (Port + 1).ToString(), "0", "0" };
			Thread ui = new Thread(() => main.Invoke(null, new object[] { args }));
			ui.IsBackground = true;
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			Host.Connect(Port + 1);
			WaitFor(() => HasEvent("event Loaded instance 0"));
			Form = (LVStatComModuleForm)LVStatCom.GetApp().MainForm;
			SecondKnobAtLoad = Ui(() => Panel.SecondKnobButton.Value);
		}

		public Device Device
		{
			get { return Host.Devices[0]; }
		}

		public IWindowsFormProxy Proxy
		{
			get { return Host.Proxy; }
		}

		public LVStatComSettings Settings
		{
			get { return Form.SettingsStatCom; }
		}

		public LVStatComGraphicPanel Panel
		{
			get { return Form.StatComGraphicPanel; }
		}

		public void Ui(Action action)
		{
			Form.Invoke(action);
		}

		public T Ui<T>(Func<T> function)
		{
			return (T)Form.Invoke(function);
		}

		/// <summary>Sets a setting on the window's thread, as the grid and the knobs do.</summary>
		public void Set(string name, object value)
		{
			Ui(() => Settings[name].Value = value);
		}

		/// <summary>
		/// Back to a stopped StatCom in DCCO, all input ranges high, Start unlocked, no continuous
		/// refresh, no SCADA module, the first AC network, and the 9063s' SCADA values unset.
		/// </summary>
		public void Reset()
		{
			if (Panel.ContRefreshButton.Checked)
				Click(Panel.ContRefreshButton);
			Host.Execute("scada -1");
			Proxy.SetACNetwork(LVEmsGlobal.ACNetwork.Network_60Hz_120VRMS);
			foreach (Device device in Host.Devices)
			{
				for (int i = 0; i < 4; i++)
				{
					device.RangeE[i] = LVEmsGlobal.InputRangeE.InputRangeE_HIGH;
					device.RangeI[i] = LVEmsGlobal.InputRangeI.InputRangeI_HIGH;
				}
				device.ErrorType = LVEmsGlobal.ErrorType.ErrNone;
				device.NbSamplePerInput = device.NbCycles = device.MeteringCount = 0;
				lock (device.MeteringInputs)
					device.MeteringInputs.Clear();
				lock (device.BaseFrequency)
					device.BaseFrequency.Clear();
			}
			Set("StartStop", StartStopStatus.Stop);
			Set("CtrlMode", LVEmsStatCom.CtrlMode.CtrlModeDCCO);
			WaitFor(() => Panel.ButtonStartStop.Enabled && !Settings["StartStop"].ReadOnly);
			lock (Host.Events)
				Host.Events.Clear();
		}

		/// <summary>As the user does it: the host hands the SCADA module, then the SCADA view button.</summary>
		public void EnterScada()
		{
			Proxy.DAISlaveAvailable(true);
			Host.Execute("scada 1");
			ClickButton(Form.DiagramPanel, "SCADA view");
		}

		public void LeaveScada()
		{
			ClickButton(Form.ScadaPanel, "Normal view");
		}

		public bool HasEvent(string line)
		{
			lock (Host.Events)
				return Host.Events.Contains(line);
		}

		/// <summary>A click as the user makes it: CheckBox and Button raise Click through OnClick.</summary>
		public void Click(Control control)
		{
			Ui(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty }));
		}

		public void ClickButton(Control parent, string text)
		{
			Click(Find<Button>(parent).Single(button => button.Text == text));
		}

		/// <summary>Clicks the menu item of the command id, as LVModuleMenu routes it.</summary>
		public void Menu(string id)
		{
			Ui(() => MenuItem(id).PerformClick());
		}

		/// <summary>Opens a menu, which raises its Popup event.</summary>
		public void Popup(string id)
		{
			Ui(() => typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(MenuItem(id), new object[] { EventArgs.Empty }));
		}

		public MenuItem MenuItem(string id)
		{
			LVModuleMenu menu = (LVModuleMenu)Form.Menu;
			Func<Menu.MenuItemCollection, IEnumerable<MenuItem>> all = null;
			all = items => items.Cast<MenuItem>().SelectMany(item => new[] { item }.Concat(all(item.MenuItems)));
			return all(menu.MenuItems).Single(item => menu.IdProvider.GetId(item) == id);
		}

		public static IEnumerable<T> Find<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				if (child is T)
					yield return (T)child;
				foreach (T inner in Find<T>(child))
					yield return inner;
			}
		}

		public static void WaitFor(Func<bool> condition, int seconds = 10)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition())
			{
				if (DateTime.Now > end)
					throw new TimeoutException("condition not met in " + seconds + " s");
				Thread.Sleep(50);
			}
		}

		/// <summary>A program of the output folder, run by mono, with its output lines.</summary>
		public static Process Run(string program, string arguments, List<string> output)
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", program + " " + arguments);
			info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			Process process = Process.Start(info);
			process.OutputDataReceived += (sender, e) => { lock (output) output.Add(e.Data); };
			process.BeginOutputReadLine();
			return process;
		}
	}

	/// <summary>What the property grid hands a converter: the object and the row.</summary>
	public class ConverterContext : ITypeDescriptorContext
	{
		private readonly object instance;
		private readonly PropertyDescriptor row;

		public ConverterContext(object instance, PropertyDescriptor row)
		{
			this.instance = instance;
			this.row = row;
		}

		public IContainer Container { get { return null; } }
		public object Instance { get { return instance; } }
		public PropertyDescriptor PropertyDescriptor { get { return row; } }
		public object GetService(Type serviceType) { return null; }
		public bool OnComponentChanging() { return true; }
		public void OnComponentChanged() { }
	}

	[CollectionDefinition("Instrument")]
	public class InstrumentCollection : ICollectionFixture<Instrument>
	{
	}
}
