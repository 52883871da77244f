using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LVDacEmsHost;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Localization;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using CtrlMode = RaltaLia.LVDacEms.LVEmsCommon.LVEmsStatCom.CtrlMode;

namespace RaltaLia.Instruments.LVStatCom.Tests
{
	/// <summary>One test a job of the instrument, as its user or its host does it.</summary>
	[Collection("Instrument")]
	public class JobTests
	{
		/// <summary>
		/// The shared fixture; the same instance is handed to every test class of the collection.
		/// </summary>
		private readonly Instrument app;

		/// <summary>
		/// xUnit builds a new JobTests for each test, so this constructor runs before every test.
		/// </summary>
		public JobTests(Instrument app)
		{
			this.app = app;
			// Reset brings back a stopped DCCO StatCom with high ranges and no recorded events, so
			// no test depends on what the previous one left.
			app.Reset();
		}

		private string[] StatusBar()
		{
			// Reads the item texts of the form's only status strip on the window's thread; the
			// first item holds the StatCom name and serial, the second the connection state.
			return app.Ui(() => Instrument.Find<StatusStrip>(app.Form).Single().Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray());
		}

		private void Start()
		{
			// Click runs through Form.Invoke, so the handler has finished when it returns and the
			// power state can be asserted at once.
			app.Click(app.Panel.ButtonStartStop);
			Assert.True(app.Device.PowerOn);
		}

		private void Refresh(Func<bool> shown)
		{
			// The meters change after the click returns, so the caller's condition is polled
			// rather than read once.
			app.Click(app.Panel.RefreshButton);
			Instrument.WaitFor(shown);
		}

		[Fact]
		public void J01_StartFromHost_OpensTheDeviceAndShowsItsSerialConnected()
		{
			// The fixture's constructor already started the instrument as the host does; the
			// opened device and the status texts are its effects.
			Assert.True(app.Device.Opened);
			Assert.Equal(new[] { "StatComRhino - 9063-1000", "Connected" }, StatusBar());
		}

		[Fact]
		public void J03_EachGridRowReachesTheDevice()
		{
			PropertyDescriptorCollection rows = app.Ui(() => TypeDescriptor.GetProperties(app.Settings));
			foreach (string name in new[] { "VdcRefCommand", "VacRefCommand", "ActiveCurrentKp", "ActiveCurrentKi", "ReactiveCurrentKp",
				"ReactiveCurrentKi", "DCBusVoltageKp", "DCBusVoltageKi", "ACBusVoltageKp", "ACBusVoltageKi" })
			{
				// 230 and 95 lie within the two reference rows' limits; every gain takes 1.25.
				float value = name == "VdcRefCommand" ? 230f : name == "VacRefCommand" ? 95f : 1.25f;
				app.Ui(() => rows[name].SetValue(app.Settings, value));
				Assert.Equal(value, typeof(Device).GetField(name).GetValue(app.Device));
			}
			// PhaseAjuster is an int row, so it is checked apart from the float loop, as are
			// StartStop and CtrlMode.
			app.Ui(() => rows["PhaseAjuster"].SetValue(app.Settings, -45));
			Assert.Equal(-45, app.Device.PhaseAjuster);
			app.Ui(() => rows["StartStop"].SetValue(app.Settings, StartStopStatus.Start));
			Assert.True(app.Device.PowerOn);
			app.Ui(() => rows["CtrlMode"].SetValue(app.Settings, CtrlMode.CtrlModeLGCO));
			Assert.Equal(CtrlMode.CtrlModeLGCO, app.Device.ControlMode);
		}

		[Fact]
		public void J04_KnobsSetTheReferences()
		{
			// 83 is the Vac knob as the window loaded, captured by the fixture before any test
			// moved it, so the order of tests does not change it.
			Assert.Equal(83f, app.SecondKnobAtLoad);
			// Setting the knob value alone must update both the setting and the device.
			app.Ui(() => app.Panel.FirstKnobButton.Value = 230f);
			Assert.Equal(230f, app.Settings["VdcRefCommand"].Value);
			Assert.Equal(230f, app.Device.VdcRefCommand);
			app.Ui(() => app.Panel.SecondKnobButton.Value = 95f);
			Assert.Equal(95f, app.Device.VacRefCommand);
		}

		[Fact]
		public void J05_StartStopButtonPowersTheDeviceFollowsTheSettingAndLocksTheMode()
		{
			Start();
			Assert.True(app.Settings["CtrlMode"].ReadOnly);
			// A stop from the host must uncheck the button and unlock the mode row without any
			// click.
			app.Proxy.StopStatCom();
			Assert.False(app.Panel.ButtonStartStop.Checked);
			Assert.False(app.Settings["CtrlMode"].ReadOnly);
			// Setting StartStop directly checks the button; a click on it then powers the device
			// off.
			app.Set("StartStop", StartStopStatus.Start);
			Assert.True(app.Panel.ButtonStartStop.Checked);
			app.Click(app.Panel.ButtonStartStop);
			Assert.False(app.Device.PowerOn);
		}

		[Fact]
		public void J06_WrongRangeStopsAndLocksStartAndAsksTheHost()
		{
			// The check changes the window's controls, which only its own thread may do.
			Control.CheckForIllegalCrossThreadCalls = true;
			// The flag is static for the whole process, so the finally block turns it off again
			// for the other tests.
			try
			{
				// In LGCO the range check covers I1 and reports RangeStatComCO2, while DCCO
				// ignores I1; the wait lets the check on the mode change end with Start enabled.
				app.Set("CtrlMode", CtrlMode.CtrlModeLGCO);
				Instrument.WaitFor(() => app.Panel.ButtonStartStop.Enabled);
				Start();
				// A low I1 range on a running StatCom must stop the device, disable Start and lock
				// the StartStop row, all from the range check.
				app.Device.RangeI[0] = LVEmsGlobal.InputRangeI.InputRangeI_LOW;
				Instrument.WaitFor(() => !app.Device.PowerOn && !app.Panel.ButtonStartStop.Enabled && app.Settings["StartStop"].ReadOnly);
				Assert.Equal(StartStopStatus.Stop, app.Settings["StartStop"].Value);
				Assert.True(app.HasEvent("event RangeUpdateNeeded RangeStatComCO2 module 0"));
				// Restoring the high range lifts the lock with no user action.
				app.Device.RangeI[0] = LVEmsGlobal.InputRangeI.InputRangeI_HIGH;
				Instrument.WaitFor(() => app.Panel.ButtonStartStop.Enabled && !app.Settings["StartStop"].ReadOnly);
			}
			finally
			{
				Control.CheckForIllegalCrossThreadCalls = false;
			}
		}

		[Fact]
		public void J07_RefreshBringsTheDeviceValuesToTheMeters()
		{
			app.Set("VdcRefCommand", 240f);
			app.Set("VacRefCommand", 93f);
			Start();
			// The count before the refresh, so the next assertion proves a new read reached the
			// device.
			int refreshes = app.Device.RefreshCount;
			// Meter3 follows the 240 Vdc reference; the margin covers float rounding.
			Refresh(() => app.Panel.Meter3.Value > 239.9);
			Assert.True(app.Device.RefreshCount > refreshes);
			Assert.Equal(0.6, app.Panel.Meter1.Value, 3);
			Assert.Equal(1.0, app.Panel.Meter2.Value, 3);

			// Continuous refresh also checks the View menu item, and at least three more reads
			// must reach the device.
			app.Click(app.Panel.ContRefreshButton);
			Assert.True(app.MenuItem("View.ContinuousRefresh").Checked);
			Instrument.WaitFor(() => app.Device.RefreshCount >= refreshes + 3);
			app.Click(app.Panel.ContRefreshButton);
			// The 700 ms pause lets a read already underway end before the count is taken; after
			// that, no read may come in 1.5 s.
			System.Threading.Thread.Sleep(700);
			refreshes = app.Device.RefreshCount;
			System.Threading.Thread.Sleep(1500);
			Assert.Equal(refreshes, app.Device.RefreshCount);
		}

		[Fact]
		public void J08_DiagramOfTheModeZoomsAndOpensConnectionsAndController()
		{
			// The diagram tab names the mode: DCCO after Reset shows Voltage, LGCO shows Var.
			Assert.Equal("StatCom - Voltage", app.Form.DiagramPanel.TabText);
			app.Set("CtrlMode", CtrlMode.CtrlModeLGCO);
			Assert.Equal("StatCom - Var", app.Form.DiagramPanel.TabText);
			// The diagram holds exactly one smooth image; its width grows on zoom in and returns
			// exactly on zoom out.
			LVSmoothImage picture = Instrument.Find<LVSmoothImage>(app.Form.DiagramPanel).Single();
			Assert.NotNull(picture.Image);
			int width = picture.Width;
			app.Menu("View.ZoomIn");
			Assert.True(picture.Width > width);
			app.Menu("View.ZoomOut");
			Assert.Equal(width, picture.Width);

			app.ClickButton(app.Form.DiagramPanel, "Connections");
			app.ClickButton(app.Form.DiagramPanel, "Controller");
			Assert.True(app.Form.ConnectionsForm.Visible && app.Form.ControllerForm.Visible);
			// Both windows are closed here because the fixture's window outlives the test.
			app.Ui(() => { app.Form.ConnectionsForm.Close(); app.Form.ControllerForm.Close(); });
		}

		[Fact]
		public void J09_ScadaViewShowsTheSlaveModuleValuesThenNormalViewTheMeters()
		{
			// EnterScada makes the host hand the SCADA module and clicks the view button;
			// LeaveScada in finally restores the normal view even when an assertion fails.
			app.EnterScada();
			try
			{
				Assert.True(app.Form.ScadaPanel.Visible);
				Assert.False(app.Form.DiagramPanel.Visible);
				// In SCADA view the settings panel auto-hides on the right, and the device learns
				// the view through its error type.
				Assert.Equal(DockState.DockRightAutoHide, app.Form.StatComSettingsPanel.DockState);
				Assert.Equal(LVEmsGlobal.ErrorType.ErrScadaView, app.Device.ErrorType);
				// Device 1 is the slave module handed for SCADA; its acquisition setup arrives
				// after the view opens, hence the wait.
				Device slave = app.Host.Devices[1];
				Instrument.WaitFor(() => slave.NbSamplePerInput == 2048 && slave.NbCycles == 8 && slave.MeteringCount > 0);
				// Each metering slot carries a single input, in this order.
				Assert.Equal("Input_VS1 Input_IS1 Input_VDC3", string.Join(" ", slave.MeteringInputs.Values.Select(inputs => inputs.Single())));

				app.Set("VdcRefCommand", 220f);
				Start();
				// The label is polled because the SCADA values reach the panel only after the
				// device runs.
				Instrument.WaitFor(() => Instrument.Find<LVLabel>(app.Form.ScadaPanel).Any(label => label.Text == "Vdc3 = 220.0 V"));
			}
			finally
			{
				app.LeaveScada();
			}
			// Back in normal view the diagram and the docked settings return, the error type says
			// normal view, and a refresh again moves the meters.
			Assert.True(app.Form.DiagramPanel.Visible);
			Assert.Equal(DockState.DockRight, app.Form.StatComSettingsPanel.DockState);
			Assert.Equal(LVEmsGlobal.ErrorType.ErrNormalStatView, app.Device.ErrorType);
			app.Set("VdcRefCommand", 230f);
			Refresh(() => Math.Abs(app.Panel.Meter3.Value - 230) < 0.01);
		}

		[Fact]
		public void J10_WindowPicturesFollowTheModeAndViewAndClosingHides()
		{
			// The three windows are kept by reference so the same instances can be compared and
			// closed after the view changes.
			LVStatComConnectionsForm connections = app.Form.ConnectionsForm;
			LVStatComControllerForm controller = app.Form.ControllerForm;
			LVStatComSchematicForm schematic = app.Form.SchematicForm;
			app.ClickButton(app.Form.DiagramPanel, "Connections");
			app.ClickButton(app.Form.DiagramPanel, "Controller");
			// The voltage-mode pictures, compared by reference after the switch to var mode.
			Image[] voltage = { connections.Picture, controller.Picture };
			app.Set("CtrlMode", CtrlMode.CtrlModeLGCO);
			Assert.NotSame(voltage[0], connections.Picture);
			Assert.NotSame(voltage[1], controller.Picture);

			app.EnterScada();
			try
			{
				// The Connections button in SCADA view gives a different picture from the
				// diagram's for the same mode.
				Image var = connections.Picture;
				app.ClickButton(app.Form.ScadaPanel, "Connections");
				Assert.NotSame(var, connections.Picture);
				app.ClickButton(app.Form.ScadaPanel, "Schematic");
				Assert.True(schematic.Visible);
				var = schematic.Picture;
				app.Set("CtrlMode", CtrlMode.CtrlModeDCCO);
				Assert.NotSame(var, schematic.Picture);
			}
			finally
			{
				app.LeaveScada();
			}
			foreach (Form window in new Form[] { connections, controller, schematic })
			{
				// A user close hides the window without disposing it, so the same instance can be
				// shown again.
				app.Ui(() => window.Close());
				Assert.False(window.Visible || window.IsDisposed);
				// Only the user's close is turned into hiding: a system shutdown goes through.
				FormClosingEventArgs shutdown = new FormClosingEventArgs(CloseReason.WindowsShutDown, false);
				// OnFormClosing is invoked directly as a shutdown would reach it; the handler must
				// leave Cancel false.
				app.Ui(() => typeof(Form).GetMethod("OnFormClosing", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { shutdown }));
				Assert.False(shutdown.Cancel);
			}
		}

		[Fact]
		public void J11_ViewSettingsHidesAndShowsThePanel()
		{
			// Popup is raised first, as opening the menu does, so the Settings item's check mark
			// is updated before it is clicked or read.
			app.Popup("View");
			app.Menu("View.Settings");
			Assert.True(app.Form.StatComSettingsPanel.IsHidden);
			app.Popup("View");
			Assert.False(app.MenuItem("View.Settings").Checked);
			app.Menu("View.Settings");
			Assert.False(app.Form.StatComSettingsPanel.IsHidden);
			Assert.True(app.Form.StatComSettingsPanel.Visible);
		}

		[Fact]
		public void J12_HelpContentsShowsTheInformationBox()
		{
			// BeginInvoke lets the click run without waiting: the box is modal, and Invoke would
			// block until it closed, leaving no way to find it.
			app.Form.BeginInvoke((MethodInvoker)(() => app.MenuItem("Help.Contents").PerformClick()));
			Form box = null;
			// The box is looked up by title among the open forms on the window's thread until it
			// appears.
			Instrument.WaitFor(() => (box = app.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "Power factor (°)"))) != null);
			app.Ui(() => box.Close());
		}

		[Fact]
		public void J14_SetLanguageRetranslatesAndKeepsTheLanguage()
		{
			// The close item's text is blanked first, so the assertion proves SetLanguage wrote it
			// again.
			MenuItem close = app.MenuItem("File.Close");
			app.Ui(() => close.Text = "");
			app.Proxy.SetLanguage("fr");
			try
			{
				// The language is kept both in the application's first setting and in the UI
				// thread's culture.
				Assert.Equal("fr", LVStatCom.GetApp().Settings[0].Value);
				Assert.Equal("I 2 (A)", close.Text);
				Assert.Equal("fr", app.Ui(() => System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
			}
			finally
			{
				// English comes back in finally, as other tests match English texts.
				app.Proxy.SetLanguage("en");
			}
		}

		[Fact]
		public void J15_DataTableHasOneValueForEachVisibleColumn()
		{
			app.Set("VdcRefCommand", 210f);
			string instrument = "", name = "";
			ArrayList columns = new ArrayList(), values = new ArrayList();
			// The host's ref form: one LVRecordSetting per column, then one LVRecordData per
			// column in the same order.
			app.Proxy.GetTableSetting(ref instrument, ref name, ref columns);
			app.Proxy.GetTableData(ref values);
			Assert.Equal("LVStatCom", instrument);
			Assert.Equal(new[] { "S1: Id Rectifier/Inverter", "S2: Iq Rectifier/Inverter", "S3: DC Bus Voltage", "V dc ref command", "V ac ref command", "60° phase ajuster" },
				columns.Cast<LVRecordSetting>().Select(column => column.Name));
			Assert.Equal(columns.Cast<LVRecordSetting>().Select(column => column.Name), values.Cast<LVRecordData>().Select(value => value.Name));
			// Index 3 is the V dc ref command column: unit V, value 210.
			Assert.Equal("V", ((LVRecordSetting)columns[3]).Unit);
			Assert.Equal(210f, ((LVRecordData)values[3]).Value);

			// In LGCO the V ac ref command column leaves the table, six columns becoming five.
			app.Set("CtrlMode", CtrlMode.CtrlModeLGCO);
			app.Proxy.GetTableSetting(ref instrument, ref name, ref columns);
			app.Proxy.GetTableData(ref values);
			Assert.Equal(5, columns.Count);
			Assert.Equal(5, values.Count);
			Assert.DoesNotContain(columns.Cast<LVRecordSetting>(), column => column.Name == "V ac ref command");
		}

		[Fact]
		public void J16_SavedSettingsComeBackStopped()
		{
			app.Set("CtrlMode", CtrlMode.CtrlModeLGCO);
			app.Set("VdcRefCommand", 160f);
			app.Set("VacRefCommand", 70f);
			app.Set("PhaseAjuster", 30);
			app.Ui(() => app.Form.Location = new Point(40, 30));
			// Saved state: LGCO, 160, 70, 30 and the window at 40,30.
			IEmsSerializable saved = app.Proxy.GetSettings();

			// Every saved value is changed and the StatCom started, so the restore must undo each
			// change.
			app.Set("CtrlMode", CtrlMode.CtrlModeDCCO);
			app.Set("VdcRefCommand", 200f);
			app.Set("PhaseAjuster", 0);
			app.Ui(() => app.Form.Location = new Point(0, 0));
			Start();
			app.Proxy.SetSettings(saved, "");
			// Waiting on the phase value marks that the restore reached the device before the
			// other checks.
			Instrument.WaitFor(() => app.Device.PhaseAjuster == 30);
			Assert.Equal(CtrlMode.CtrlModeLGCO, app.Settings["CtrlMode"].Value);
			Assert.Equal(160f, app.Device.VdcRefCommand);
			Assert.Equal(70f, app.Device.VacRefCommand);
			Assert.Equal(new Point(40, 30), app.Ui(() => app.Form.Location));
			// Though the StatCom ran when the settings came in, it ends stopped and powered off.
			Assert.Equal(StartStopStatus.Stop, app.Settings["StartStop"].Value);
			Assert.False(app.Device.PowerOn);
		}

		private object[] OfferedTypes()
		{
			// The StatComType row's converter is called with a grid-like context; its standard
			// values are the types the grid offers.
			PropertyDescriptor type = app.Ui(() => TypeDescriptor.GetProperties(app.Settings)["StatComType"]);
			return app.Ui(() => type.Converter.GetStandardValues(new ConverterContext(app.Settings, type)).Cast<object>().ToArray());
		}

		[Fact]
		public void J17_StatComTypesAreLimitedToTheActivePackages()
		{
			// With the device's own packages no StatCom type is offered.
			Assert.Empty(OfferedTypes());
			// Announcing the StatCom package offers the three-phase type alone and tells the host
			// the table settings changed.
			app.Proxy.AvailablePackages(new[] { Module9063Packages.StatComPackage }, 0);
			try
			{
				Assert.Equal(new object[] { LVEmsStatCom.FunctionType.StatCom3Ph }, OfferedTypes());
				Assert.True(app.HasEvent("event SettingsForDataTableChanged"));
			}
			finally
			{
				// Restoring the device's own packages in finally empties the offer again.
				app.Proxy.AvailablePackages(app.Device.Packages, 0);
			}
			Assert.Empty(OfferedTypes());
		}

		[Fact]
		public void J18_HostStopAndReconnectStopTheStatCom()
		{
			// A host stop and a host reconnect each stop a running StatCom and set the StartStop
			// row back to Stop.
			Start();
			app.Proxy.StopStatCom();
			Assert.False(app.Device.PowerOn);
			Assert.Equal(StartStopStatus.Stop, app.Settings["StartStop"].Value);
			Start();
			app.Proxy.ReconnectStatCom();
			Assert.False(app.Device.PowerOn);
			Assert.Equal(StartStopStatus.Stop, app.Settings["StartStop"].Value);

			// With the I3 range low, setting DCCO runs the range check and asks for the CO1
			// update.
			app.Device.RangeI[2] = LVEmsGlobal.InputRangeI.InputRangeI_LOW;
			app.Set("CtrlMode", CtrlMode.CtrlModeDCCO);
			Instrument.WaitFor(() => app.HasEvent("event RangeUpdateNeeded RangeStatComCO1 module 0"));
			// Clearing the events means the next one can only come from the reconnect, which must
			// rerun the range check.
			lock (app.Host.Events)
				app.Host.Events.Clear();
			app.Proxy.ReconnectStatCom();
			Instrument.WaitFor(() => app.HasEvent("event RangeUpdateNeeded RangeStatComCO1 module 0"));
		}

		[Fact]
		public void J19_ScadaBaseFrequencyFollowsTheACNetwork()
		{
			Device slave = app.Host.Devices[1];
			app.Proxy.SetACNetwork(LVEmsGlobal.ACNetwork.Network_50Hz_400VRMS);
			app.EnterScada();
			try
			{
				// The slave's slot 0 base frequency follows the AC network, 50 then 60;
				// ContainsKey is checked first because the value arrives only after SCADA view
				// starts.
				Instrument.WaitFor(() => slave.BaseFrequency.ContainsKey(0) && slave.BaseFrequency[0] == 50f);
				app.Proxy.SetACNetwork(LVEmsGlobal.ACNetwork.Network_60Hz_220VRMS);
				Instrument.WaitFor(() => slave.BaseFrequency[0] == 60f);
			}
			finally
			{
				app.LeaveScada();
			}
		}

		[Fact]
		public void J20_ScadaModuleInNormalViewKeepsTheAcquisition()
		{
			// The SCADA view button is enabled only while the host reports the slave available.
			app.Proxy.DAISlaveAvailable(false);
			Button scada = Instrument.Find<Button>(app.Form.DiagramPanel).Single(button => button.Text == "SCADA view");
			Assert.False(scada.Enabled);
			app.Proxy.DAISlaveAvailable(true);
			Assert.True(scada.Enabled);

			// With a SCADA module index set in normal view, the StatCom's own acquisition still
			// brings Meter3 to 180.
			app.Proxy.SetModuleIndexForScadaStatCom(1);
			app.Set("VdcRefCommand", 180f);
			Start();
			Refresh(() => Math.Abs(app.Panel.Meter3.Value - 180) < 0.01);
		}

		[Fact]
		public void J21_ConnectionStateIsThisModulesOnly()
		{
			// A lost connection on another serial leaves this module connected.
			app.Proxy.SetConnectionState("9063-1001", LVEmsGlobal.ConnectionState.Connexion_Lost);
			Assert.Equal(LVEmsGlobal.ConnectionState.Connexion_OK, app.Proxy.GetConnectionState());
			// Losing 9063-1000, this module's serial, makes the state lost and the status text a
			// red Unconnected; finally restores it.
			app.Proxy.SetConnectionState("9063-1000", LVEmsGlobal.ConnectionState.Connexion_Lost);
			try
			{
				Assert.Equal(LVEmsGlobal.ConnectionState.Connexion_Lost, app.Proxy.GetConnectionState());
				Assert.Equal("Unconnected", StatusBar()[1]);
				Assert.Equal(Color.Red, app.Ui(() => Instrument.Find<StatusStrip>(app.Form).Single().Items[1].ForeColor));
			}
			finally
			{
				app.Proxy.SetConnectionState("9063-1000", LVEmsGlobal.ConnectionState.Connexion_OK);
			}
			Assert.Equal("Connected", StatusBar()[1]);
		}

		[Fact]
		public void J21_RangeQuestionOnlyWhenThisModulesDaiIsOpened()
		{
			// With another module's DAI opened, the range update is asked at once.
			app.Proxy.SetDAIOpened(1);
			app.Device.RangeE[0] = LVEmsGlobal.InputRangeE.InputRangeE_LOW;
			app.Set("CtrlMode", CtrlMode.CtrlModeDCCO);
			Instrument.WaitFor(() => app.HasEvent("event RangeUpdateNeeded RangeStatComCO1 module 0"));

			lock (app.Host.Events)
				app.Host.Events.Clear();
			// With this module's DAI opened, the user is asked first and no event goes out until
			// Yes.
			app.Proxy.SetDAIOpened(0);
			try
			{
				app.Set("CtrlMode", CtrlMode.CtrlModeDCCO);
				Form question = null;
				Instrument.WaitFor(() => (question = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "Phase a-c (°)" && form != app.Form)) != null);
				Assert.False(app.HasEvent("event RangeUpdateNeeded RangeStatComCO1 module 0"));
				// Setting DialogResult on the question's own thread closes it with Yes, and the
				// event then follows.
				question.Invoke((MethodInvoker)(() => question.DialogResult = DialogResult.Yes));
				Instrument.WaitFor(() => app.HasEvent("event RangeUpdateNeeded RangeStatComCO1 module 0"));
			}
			finally
			{
				app.Proxy.SetDAIClosed();
			}
		}

		[Fact]
		public void J22_AskDataAndModeChangeReachTheHost()
		{
			// AskData goes straight to the instrument's remote object and must answer with an
			// AskingData event.
			app.Host.Instrument.AskData();
			Assert.True(app.HasEvent("event AskingData instance 0"));
			app.Set("CtrlMode", CtrlMode.CtrlModeLGCO);
			Assert.True(app.HasEvent("event SettingsForDataTableChanged"));
		}

		[Fact]
		public void J23_MouseWheelStepsTheSelectedRowWithinItsLimits()
		{
			LVPropertyGrid grid = Instrument.Find<LVPropertyGrid>(app.Form.StatComSettingsPanel).Single();
			app.Ui(() =>
			{
				// The selected item's parents lead to the grid root; its categories' items are
				// searched for the VdcRefCommand row, which becomes selected.
				GridItem root = grid.SelectedGridItem;
				while (root.Parent != null)
					root = root.Parent;
				grid.SelectedGridItem = root.GridItems.Cast<GridItem>().SelectMany(category => category.GridItems.Cast<GridItem>())
					.Single(item => item.PropertyDescriptor.Name == "VdcRefCommand");
			});
			// The display's wheel message goes to the grid's rows, which Mono passes on to their parents.
			Control rows = (Control)typeof(PropertyGrid).GetField("property_grid_view", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
			// WndProc is called directly with a wheel message whose wParam high word holds 120 per
			// notch.
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
			Action<int> wheel = notches => app.Ui(() => wndProc.Invoke(rows, new object[] { Message.Create(rows.Handle, 0x020A, (IntPtr)(notches * 120 << 16), IntPtr.Zero) }));
			// From 200 one notch gives 210, so a notch steps 10; five more from 210 would reach
			// 260 but stop at 250, the row's upper limit.
			app.Set("VdcRefCommand", 200f);
			wheel(1);
			Assert.Equal(210f, app.Device.VdcRefCommand);
			wheel(5);
			Assert.Equal(250f, app.Device.VdcRefCommand);
		}
	}
}
