/*
 * Wraps the instrument's main form for host calls that arrive over remoting on non-UI threads.
 * Methods touching form controls check InvokeRequired and re-enter themselves on the UI thread
 * through Invoke, which blocks until done. Ref results are copied back from the argument array,
 * since the re-entered call writes into that array and not into the caller's variables. The other
 * methods forward directly to the form, its settings or the module on the calling thread.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using RaltaLia.AcqInterfaces;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Localization;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// Description résumée de LVStatComFormProxy.
	/// </summary>
	internal class LVStatComFormProxy : LVAppFormProxy
	{
		public LVStatComFormProxy(Form f) : base(f)
		{
		}

		/// <summary>
		/// The parent link is released before Close.
		/// </summary>
		public override void Close()
		{
			((LVStatComModuleForm)this.mInstrumentMainForm).releaseParent();
			this.mInstrumentMainForm.Close();
		}

		public override void SetLanguage(string language)
		{
			if (this.mInstrumentMainForm.InvokeRequired)
			{
				this.mInstrumentMainForm.Invoke(new LVAppFormProxy.SetLanguageGoodThread(this.SetLanguage), new object[]
				{
					language
				});
				return;
			}
			// Language changes are ignored while the closing flag is set. Otherwise the language
			// is applied and stored in the first app setting.
			if (!this.mInstrumentIsClosing)
			{
				LVLanguage.SetLanguage(language);
				LVStatCom.GetApp().Settings[0].Value = language;
			}
		}

		public override void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting)
		{
			if (this.mInstrumentMainForm.InvokeRequired)
			{
				// Invoke passes ref arguments through this array, so the values the UI-thread call
				// writes are read back from it below.
				object[] args = new object[]
				{
					instrument,
					instrumentName,
					setting
				};
				this.mInstrumentMainForm.Invoke(new LVAppFormProxy.GetTableSettingThreadSafe(this.GetTableSetting), args);
				instrument = (string)args[0];
				instrumentName = (string)args[1];
				setting = (ArrayList)args[2];
				return;
			}
			((LVStatComModuleForm)this.mInstrumentMainForm).GetTableSetting(ref instrument, ref instrumentName, ref setting);
		}

		public override void GetTableData(ref ArrayList data)
		{
			if (this.mInstrumentMainForm.InvokeRequired)
			{
				object[] args = new object[]
				{
					data
				};
				this.mInstrumentMainForm.Invoke(new LVAppFormProxy.GetTableDataThreadSafe(this.GetTableData), args);
				data = (ArrayList)args[0];
				return;
			}
			((LVStatComModuleForm)this.mInstrumentMainForm).GetTableData(ref data);
		}

		/// <summary>
		/// Runs on the caller's thread. The module fills a new snapshot from the form's StatCom
		/// settings.
		/// </summary>
		public override IEmsSerializable GetSettings()
		{
			LVStatComModule module = LVStatCom.GetApp().Module;
			LVStatComSerializable statComSerializable = new LVStatComSerializable();
			LVStatComSettings settingsStatCom = ((LVStatComModuleForm)this.mInstrumentMainForm).SettingsStatCom;
			module.GetSettings(ref statComSerializable, settingsStatCom);
			return statComSerializable;
		}

		/// <summary>
		/// The object must be an LVStatComSerializable or the cast throws.
		/// </summary>
		public override void SetSettings(IEmsSerializable statComDeserialize, string daiVersion)
		{
			LVStatComModule module = LVStatCom.GetApp().Module;
			LVStatComSettings settingsStatCom = ((LVStatComModuleForm)this.mInstrumentMainForm).SettingsStatCom;
			module.SetSettings((LVStatComSerializable)statComDeserialize, settingsStatCom);
		}

		public override void AvailablePackages(int[] packages9063, int packages8960)
		{
			if (this.mInstrumentMainForm.InvokeRequired)
			{
				this.mInstrumentMainForm.Invoke(new LVAppFormProxy.AvailablePackagesThreadSafe(this.AvailablePackages), new object[]
				{
					packages9063,
					packages8960
				});
				return;
			}
			((LVStatComModuleForm)this.mInstrumentMainForm).AvailablePackages(packages9063, packages8960);
		}

		public override void StopStatCom()
		{
			((LVStatComModuleForm)this.mInstrumentMainForm).StopStatCom();
		}

		public override void ReconnectStatCom()
		{
			((LVStatComModuleForm)this.mInstrumentMainForm).ReconnectStatCom();
		}

		public override void SetACNetwork(LVEmsGlobal.ACNetwork network)
		{
			((LVStatComModuleForm)this.mInstrumentMainForm).SetACNetwork(network);
		}

		public override void DAISlaveAvailable(bool value)
		{
			((LVStatComModuleForm)this.mInstrumentMainForm).DiagramPanel.DAISlaveAvailable(value);
		}

		public override void SetModuleIndexForScadaStatCom(int index)
		{
			((LVStatComModuleForm)this.mInstrumentMainForm).SetModule9063DualIndex(index);
		}

		public override void SetDAIOpened(int moduleIndex)
		{
			((LVStatComModuleForm)this.mInstrumentMainForm).SettingsStatCom.SetDAIOpened(moduleIndex);
		}

		public override void SetDAIClosed()
		{
			((LVStatComModuleForm)this.mInstrumentMainForm).SettingsStatCom.SetDAIClosed();
		}

		public override void SetConnectionState(string serialNumber, LVEmsGlobal.ConnectionState state)
		{
			((LVStatComModuleForm)this.mInstrumentMainForm).SetConnectionState(serialNumber, state);
		}

		public override LVEmsGlobal.ConnectionState GetConnectionState()
		{
			return ((LVStatComModuleForm)this.mInstrumentMainForm).GetConnectionState();
		}
	}
}
