/*
 * Checks the rules the instrument keeps by control mode, through the same shared Instrument
 * fixture as the job tests, each test starting from Reset. ExpectLock sets a mode and then either
 * waits for Start to lock with the host asked for a named range update, or after a pause asserts
 * Start still enabled. It resets again afterwards, so a lowered range does not carry into the next
 * check.
 */
using System.ComponentModel;
using System.Linq;
using LVDacEmsHost;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Windows.Forms;
using Xunit;
using CtrlMode = RaltaLia.LVDacEms.LVEmsCommon.LVEmsStatCom.CtrlMode;

namespace RaltaLia.Instruments.LVStatCom.Tests
{
	/// <summary>The rules the jobs rest on: ranges, rows, validation, SCADA values and meters by mode.</summary>
	[Collection("Instrument")]
	public class RuleTests
	{
		private readonly Instrument app;

		public RuleTests(Instrument app)
		{
			this.app = app;
			app.Reset();
		}

		private void ExpectLock(CtrlMode mode, bool locked, string range)
		{
			app.Set("CtrlMode", mode);
			if (locked)
			{
				Instrument.WaitFor(() => !app.Panel.ButtonStartStop.Enabled && app.HasEvent("event RangeUpdateNeeded " + range + " module 0"));
			}
			else
			{
				// No event marks a passed check, so a fixed pause gives it time to run before the
				// button is read.
				System.Threading.Thread.Sleep(1500);
				Assert.True(app.Panel.ButtonStartStop.Enabled);
			}
			app.Reset();
		}

		[Fact]
		public void RangeCheck_CO1ForDCCOIgnoresI1ButNotI4()
		{
			// In DCCO a low I1 range leaves Start enabled, while a low I4 locks it and asks for
			// CO1.
			app.Device.RangeI[0] = LVEmsGlobal.InputRangeI.InputRangeI_LOW;
			ExpectLock(CtrlMode.CtrlModeDCCO, false, null);
			app.Device.RangeI[3] = LVEmsGlobal.InputRangeI.InputRangeI_LOW;
			ExpectLock(CtrlMode.CtrlModeDCCO, true, "RangeStatComCO1");
		}

		private string[] Rows()
		{
			// Sorted row names, so the comparison ignores the grid's order.
			return app.Ui(() => TypeDescriptor.GetProperties(app.Settings).Cast<PropertyDescriptor>().Select(row => row.Name).OrderBy(name => name).ToArray());
		}

		[Fact]
		public void Interface_DCCOShowsTheACRowsAndSecondKnob_ModeChangeResetsTheGains()
		{
			string[] common = { "ActiveCurrentKi", "ActiveCurrentKp", "CtrlMode", "DCBusVoltageKi", "DCBusVoltageKp", "PhaseAjuster",
				"ReactiveCurrentKi", "ReactiveCurrentKp", "StartStop", "StatComType", "VdcRefCommand" };
			// DCCO adds the three AC bus rows to the common ones and shows the Vac knob, whose
			// minimum is 58.
			Assert.Equal(common.Concat(new[] { "ACBusVoltageKi", "ACBusVoltageKp", "VacRefCommand" }).OrderBy(name => name), Rows());
			Assert.True(app.Panel.SecondKnobGrpBox.Visible);
			Assert.Equal(58f, app.Panel.SecondKnobButton.MinValue);

			// 7.5 set in DCCO becomes 0.3 on the device after the switch to LGCO, so a mode change
			// resets the gains.
			app.Set("ReactiveCurrentKp", 7.5f);
			app.Set("CtrlMode", CtrlMode.CtrlModeLGCO);
			Assert.Equal(common, Rows());
			Assert.False(app.Panel.SecondKnobGrpBox.Visible);
			Assert.True(app.Panel.FirstKnobGrpBox.Visible);
			Assert.Equal(0.3f, app.Device.ReactiveCurrentKp);
		}

		[Fact]
		public void Validation_RefusesAValueOutsideItsLimits()
		{
			PropertyDescriptor row = app.Ui(() => TypeDescriptor.GetProperties(app.Settings)["VdcRefCommand"]);
			app.Set("VdcRefCommand", 240f);
			// 300 and 149.9 both fall outside the row's limits; each is refused, and setting and
			// device keep 240.
			app.Ui(() => row.SetValue(app.Settings, 300f));
			app.Ui(() => row.SetValue(app.Settings, 149.9f));
			Assert.Equal(240f, app.Settings["VdcRefCommand"].Value);
			Assert.Equal(240f, app.Device.VdcRefCommand);
		}

		[Fact]
		public void Scada_VoltageModeShowsVac_VarModeShowsReactivePower()
		{
			app.EnterScada();
			try
			{
				app.Set("VacRefCommand", 100f);
				app.Click(app.Panel.ButtonStartStop);
				Instrument.WaitFor(() => Labels().Contains("Vac = 100.0 V") && Labels().Contains("Iac = 1.70 A"));
				// The StatCom is stopped before the mode change, as a running StatCom locks the
				// mode row; in LGCO with phase 20 the labels show Q and Iq instead of Vac and Iac.
				app.Click(app.Panel.ButtonStartStop);
				app.Set("CtrlMode", CtrlMode.CtrlModeLGCO);
				app.Set("PhaseAjuster", 20);
				app.Click(app.Panel.ButtonStartStop);
				Instrument.WaitFor(() => Labels().Contains("Q = 240.0 var") && Labels().Contains("Iq = 2.00 A"));
			}
			finally
			{
				app.LeaveScada();
			}
		}

		private string[] Labels()
		{
			return app.Ui(() => Instrument.Find<LVLabel>(app.Form.ScadaPanel).Select(label => label.Text).ToArray());
		}

		[Fact]
		public void Meters_OpenLoopShowsNone()
		{
			// In open loop the meters group and its meters are hidden.
			app.Set("CtrlMode", CtrlMode.OpenLoop);
			Assert.False(app.Panel.MetersGroupBox.Visible);
			Assert.False(app.Panel.Meter1.Visible);
		}
	}
}
