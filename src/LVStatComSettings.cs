using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using RaltaLia;
using RaltaLia.AcqInterfaces;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Localization;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// Settings are read through the base class's string indexer, which returns per-property
	/// setting objects; the logic below reads Value from those objects everywhere except
	/// UpdateInterface's switch.
	/// </summary>
	public class LVStatComSettings : Setting
	{
		/// <summary>
		/// Passed as the second Translation argument: StatComType uses FunctionSelectionOrder and
		/// every other property uses FunctionSettingsOrder.
		/// </summary>
		public const int FunctionSelectionOrder = 2;
		public const int FunctionSettingsOrder = 1;

		private StartStopStatus startStop;
		/// <summary>
		/// OnSettingsChanged starts it on StatComType or CtrlMode changes, and OnTimerRange stops
		/// and restarts it on each tick.
		/// </summary>
		private System.Timers.Timer	rangeTimer;
		/// <summary>
		/// Index passed to GetMultiInstanceOf for the main controller; stays 0 until
		/// SetModule9063Index is called, and SetDAIOpened compares against it.
		/// </summary>
		private int module9063Index;
        /// <summary>
        /// Used only by the RefreshScadaMeters case, but WriteSetting requests this instance on
        /// every call, with -1 until SetModule9063DualIndex runs.
        /// </summary>
        private int module9063DualIndex = -1;
		/// <summary>
		/// Picks the 50 or 60 Hz base frequency in RefreshScadaMeters; set only through
		/// SetACNetwork.
		/// </summary>
		private LVEmsGlobal.ACNetwork acNetwork;

		private LVEmsStatCom.FunctionType statComType = LVEmsStatCom.FunctionType.StatCom3Ph;
		private LVEmsStatCom.CtrlMode ctrlMode = LVEmsStatCom.CtrlMode.CtrlModeDCCO;
		/// <summary>
		/// These initial values match the DefaultValue attributes below, and UpdateInterface writes
		/// the same gain values back when it rebuilds the StatCom3Ph interface.
		/// </summary>
		private float vdcRefCommand = 200.0f;
		private float vacRefCommand = 83.0f;
		private int phaseAjuster = 0;
		private float activeCurrentKp = 0.1f;
		private float activeCurrentKi = 4.0f;
		private float reactiveCurrentKp = 0.3f;
		private float reactiveCurrentKi = 10.0f;
		private float dcBusVoltageKp= 5.0f;
		private float dcBusVoltageKi = 10.0f;
		private float acBusVoltageKp = 2.5f;
		private float acBusVoltageKi = 10.0f;
		/// <summary>
		/// One-shot flag, set when StatComType or CtrlMode changes or through FctChanged.
		/// OnTimerRange clears it the first time it finds a range wrong, so the prompt or range
		/// request happens once per change.
		/// </summary>
		private bool fctChanged;
		/// <summary>
		/// True only while the opened DAI is this module's main controller; OnTimerRange asks the
		/// user before requesting a range change when true, and requests it directly when false.
		/// </summary>
		private bool daiOpened;

		public LVStatComSettings()
		{
			// Register the settings changed event handler.
			this["StatComType"].SettingsChanged += OnSettingsChanged;
			this["StartStop"].SettingsChanged += OnSettingsChanged;
			this["CtrlMode"].SettingsChanged += OnSettingsChanged;
			this["VdcRefCommand"].SettingsChanged += OnSettingsChanged;
			this["VacRefCommand"].SettingsChanged += OnSettingsChanged;
			this["PhaseAjuster"].SettingsChanged += OnSettingsChanged;
			this["ActiveCurrentKp"].SettingsChanged += OnSettingsChanged;
			this["ActiveCurrentKi"].SettingsChanged += OnSettingsChanged;
			this["ReactiveCurrentKp"].SettingsChanged += OnSettingsChanged;
			this["ReactiveCurrentKi"].SettingsChanged += OnSettingsChanged;
			this["DCBusVoltageKp"].SettingsChanged += OnSettingsChanged;
			this["DCBusVoltageKi"].SettingsChanged += OnSettingsChanged;
			this["ACBusVoltageKp"].SettingsChanged += OnSettingsChanged;
			this["ACBusVoltageKi"].SettingsChanged += OnSettingsChanged;

			// Created and configured here with a one-second interval but not started; nothing is
			// polled until OnSettingsChanged starts it.
			rangeTimer = new System.Timers.Timer();
			rangeTimer.Elapsed += OnTimerRange;
			rangeTimer.Interval = 1000;
		}

		#region StatCom Selection

		/// <summary>
		/// SetPackages narrows the allowed values to the installed StatCom package list, which is
		/// empty when StatCom is not active.
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSelectionOrder, "LKEY_124", "LKEY_123", "")]
		[ReadOnly(false)]
		[DefaultValue(LVEmsStatCom.FunctionType.StatCom3Ph)]
		[TypeConverter(typeof(EnumerationConverter))]
		public LVEmsStatCom.FunctionType StatComType
		{
			get
			{
				return statComType;
			}
			set
			{
				statComType = value;
			}
		}
		#endregion StatCom Selection
		#region StatCom Settings

		/// <summary>
		/// Changing this resets gains to the mode's defaults through UpdateInterface and re-arms
		/// the range check; OnSettingsChanged makes it read-only while StartStop is Start.
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ControlMode", "")]
		[ReadOnly(false)]
		[DefaultValue(LVEmsStatCom.CtrlMode.CtrlModeDCCO)]
		[TypeConverter(typeof(EnumerationConverter))]
		public LVEmsStatCom.CtrlMode CtrlMode
		{
			get
			{
				return ctrlMode;
			}
			set
			{
				ctrlMode = value;
			}
		}
		/// <summary>
		/// The 150 to 250 validation range becomes the first knob's limits in UpdateKnobSetting,
		/// and OnSettingsChanged copies each change onto that knob.
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "VdcRefCommand", "")]
		[ReadOnly(false)]
		[DefaultValue(200.0f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)150.0, (float)250.0, "0.0", false)]
		[Step((float)10.0, (float)1.0)]
		public float VdcRefCommand
		{
			get
			{
				return vdcRefCommand;
			}
			set
			{
				vdcRefCommand = value;
			}
		}
		/// <summary>
		/// Its 58 to 108 range sets the second knob's limits, but only in CtrlModeDCCO, the one
		/// mode in which this setting is shown.
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "VacRefCommand", "")]
		[ReadOnly(false)]
		[DefaultValue(83.0f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)58.0, (float)108.0, "0.0", false)]
		[Step((float)10.0, (float)1.0)]
		public float VacRefCommand
		{
			get
			{
				return vacRefCommand;
			}
			set
			{
				vacRefCommand = value;
			}
		}
		/// <summary>
		/// Integer from -90 to 90; reset to 0 whenever StatComType changes to StatCom3Ph.
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "PhaseAjuster", "")]
		[ReadOnly(false)]
		[DefaultValue(0)]
		[TypeConverter(typeof(IntTypeConverter))]
		[Validation(typeof(int), -90, 90, "0", false)]
		[Step(10, 1)]
		public int PhaseAjuster
		{
			get
			{
				return phaseAjuster;
			}
			set
			{
				phaseAjuster = value;
			}
		}
		/// <summary>
		/// All eight gains use Kp 0 to 10 and Ki 0 to 200 with two decimals. UpdateInterface
		/// overwrites the active, reactive and DC bus gains with their defaults in both control
		/// modes, and the AC bus gains only in CtrlModeDCCO.
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ActiveCurrentKp", "")]
		[ReadOnly(false)]
		[DefaultValue(0.1f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)0.0, (float)10.0, "0.00", false)]
		[Step((float)0.1, (float)0.01)]
		public float ActiveCurrentKp
		{
			get
			{
				return activeCurrentKp;
			}
			set
			{
				activeCurrentKp = value;
			}
		}
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ActiveCurrentKi", "")]
		[ReadOnly(false)]
		[DefaultValue(4.0f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)0.0, (float)200.0, "0.00", false)]
		[Step((float)(0.1), (float)0.01)]
		public float ActiveCurrentKi
		{
			get
			{
				return activeCurrentKi;
			}
			set
			{
				activeCurrentKi = value;
			}
		}
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ReactiveCurrentKp", "")]
		[ReadOnly(false)]
		[DefaultValue(0.3f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)0.0, (float)10.0, "0.00", false)]
		[Step((float)0.1, (float)0.01)]
		public float ReactiveCurrentKp
		{
			get
			{
				return reactiveCurrentKp;
			}
			set
			{
				reactiveCurrentKp = value;
			}
		}
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ReactiveCurrentKi", "")]
		[ReadOnly(false)]
		[DefaultValue(10.0f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)0.0, (float)200.0, "0.00", false)]
		[Step((float)(0.1), (float)0.01)]
		public float ReactiveCurrentKi
		{
			get
			{
				return reactiveCurrentKi;
			}
			set
			{
				reactiveCurrentKi = value;
			}
		}
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "DCBusVoltageKp", "")]
		[ReadOnly(false)]
		[DefaultValue(5.0f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)0.0, (float)10.0, "0.00", false)]
		[Step((float)0.1, (float)0.01)]
		public float DCBusVoltageKp
		{
			get
			{
				return dcBusVoltageKp;
			}
			set
			{
				dcBusVoltageKp = value;
			}
		}
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "DCBusVoltageKi", "")]
		[ReadOnly(false)]
		[DefaultValue(10.0f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)0.0, (float)200.0, "0.00", false)]
		[Step((float)(0.1), (float)0.01)]
		public float DCBusVoltageKi
		{
			get
			{
				return dcBusVoltageKi;
			}
			set
			{
				dcBusVoltageKi = value;
			}
		}
		/// <summary>
		/// Shown and reset only in CtrlModeDCCO.
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ACBusVoltageKp", "")]
		[ReadOnly(false)]
		[DefaultValue(2.5f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)0.0, (float)10.0, "0.00", false)]
		[Step((float)(0.1), (float)0.01)]
		public float ACBusVoltageKp
		{
			get
			{
				return acBusVoltageKp;
			}
			set
			{
				acBusVoltageKp = value;
			}
		}
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "ACBusVoltageKi", "")]
		[ReadOnly(false)]
		[DefaultValue(10.0f)]
		[TypeConverter(typeof(FloatTypeConverter))]
		[Validation(typeof(float), (float)0.0, (float)200.0, "0.00", false)]
		[Step((float)(0.1), (float)0.01)]
		public float ACBusVoltageKi
		{
			get
			{
				return acBusVoltageKi;
			}
			set
			{
				acBusVoltageKi = value;
			}
		}
		#endregion StatCom Settings
		#region Start/Stop

		/// <summary>
		/// Written first by WriteAllSettings; OnTimerRange forces it to Stop and makes it read-only
		/// while the needed input ranges are not all HIGH.
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[Translation("RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings", FunctionSettingsOrder, "LKEY_125", "LKEY_129", "")]
		[ReadOnly(false)]
		[DefaultValue(StartStopStatus.Stop)]
		[TypeConverter(typeof(EnumerationConverter))]
		public StartStopStatus StartStop
		{
			get
			{
				return startStop;
			}
			set
			{
				startStop = value;
			}
		}
		#endregion Start/Stop
		#region Other members
		
		/// <summary>
		/// Write-only; lets other code re-arm the one-shot range prompt without changing
		/// StatComType or CtrlMode.
		/// </summary>
		public bool FctChanged
		{
			set
			{
				fctChanged = value;
			}
		}
		/// <summary>
		/// Sends the named setting's current Value, not the backing field, to the device. Both
		/// controllers are looked up before the switch, whatever the name. The two view names only
		/// raise an error code on the form, and an unknown name does nothing.
		/// </summary>
		public override void WriteSetting(string name)
		{	
			LVApp app = LVStatCom.GetApp();
			LVStatComModule module = app.Module as LVStatComModule;
			LVStatComModuleForm moduleForm = module.ModuleForm as LVStatComModuleForm;
			IFactory factory = module.AcqFactory;
			IEmsDaiController emsDaiController = (IEmsDaiController)factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);
            IEmsDaiController emsDaiControllerDual = (IEmsDaiController)factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063DualIndex);

			LVEmsGlobal.ErrorType errorValue = LVEmsGlobal.ErrorType.ErrNone;
			ArrayList inputs;

			switch(name)
			{
				case "StatComType":
					emsDaiController.SetStatComType((LVEmsStatCom.FunctionType)this["StatComType"].Value);
					break;
				
				case "StartStop":
					// The device call takes a bool, which is true only for Start.
					emsDaiController.SetStatComPower((StartStopStatus)this["StartStop"].Value == StartStopStatus.Start);
					break;

				case "CtrlMode":
					emsDaiController.SetStatComControlMode((LVEmsStatCom.CtrlMode)this["CtrlMode"].Value);
					break;

				case "VdcRefCommand":
					emsDaiController.SetStatComVdcRefCommand((float)this["VdcRefCommand"].Value);
					break;

				case "VacRefCommand":
					emsDaiController.SetStatComVacRefCommand((float)this["VacRefCommand"].Value);
					break;
				
				case "PhaseAjuster":
					emsDaiController.SetStatComPhaseAjuster((int)this["PhaseAjuster"].Value);
					break;
				
				case "ActiveCurrentKp":
					emsDaiController.SetStatComActiveCurrentKp((float)this["ActiveCurrentKp"].Value);
					break;
				
				case "ActiveCurrentKi":
					emsDaiController.SetStatComActiveCurrentKi((float)this["ActiveCurrentKi"].Value);
					break;
				
				case "ReactiveCurrentKp":
					emsDaiController.SetStatComReactiveCurrentKp((float)this["ReactiveCurrentKp"].Value);
					break;
				
				case "ReactiveCurrentKi":
					emsDaiController.SetStatComReactiveCurrentKi((float)this["ReactiveCurrentKi"].Value);
					break;
				
				case "DCBusVoltageKp":
					emsDaiController.SetStatComDCBusVoltageKp((float)this["DCBusVoltageKp"].Value);
					break;

				case "DCBusVoltageKi":
					emsDaiController.SetStatComDCBusVoltageKi((float)this["DCBusVoltageKi"].Value);
					break;

				case "ACBusVoltageKp":
					emsDaiController.SetStatComACBusVoltageKp((float)this["ACBusVoltageKp"].Value);
					break;

				case "ACBusVoltageKi":
					emsDaiController.SetStatComACBusVoltageKi((float)this["ACBusVoltageKi"].Value);
					break;

                // Refresh, NormalView, ScadaView and RefreshScadaMeters are command names with no
                // matching property, and WriteAllSettings never sends them.
                case "Refresh":
                    emsDaiController.RefreshStatCom();
					break;

				// Neither view case sends anything to the device; each only picks an error code
				// that the form raises after the switch.
				case "NormalView":
					errorValue = LVEmsGlobal.ErrorType.ErrNormalStatView;
					break;

				case "ScadaView":
					errorValue = LVEmsGlobal.ErrorType.ErrScadaView;
					break;
				// Sets up metering on the dual controller. Channel 0 gets VS1, channel 1 gets IS1
				// and channel 2 gets VDC3, with 2048 samples per input over 8 cycles. The main
				// controller is refreshed afterwards.
				case "RefreshScadaMeters":
				
					//Input Voltage Fundamental Configuration
					inputs = new ArrayList();
					inputs.Add(LVEmsGlobal.Input.Input_VS1);
					emsDaiControllerDual.SetMeteringInputs(0, inputs);

					//Input Current Fundamental Configuration
					inputs.Clear();
					inputs.Add(LVEmsGlobal.Input.Input_IS1);
					emsDaiControllerDual.SetMeteringInputs(1, inputs);

					//Input DC Voltage Fundamental Configuration
					inputs.Clear();
					inputs.Add(LVEmsGlobal.Input.Input_VDC3);
					emsDaiControllerDual.SetMeteringInputs(2, inputs);

					emsDaiControllerDual.SetNbSamplePerInput(2048);
					emsDaiControllerDual.SetNbCycles(8);

					// Only the four listed networks set a base frequency for channel 0; any other
					// value makes no SetBaseFrequency call.
					switch(acNetwork)
					{
						case LVEmsGlobal.ACNetwork.Network_60Hz_120VRMS:
						case LVEmsGlobal.ACNetwork.Network_60Hz_220VRMS:
							emsDaiControllerDual.SetBaseFrequency(0, 60.0f);
							break;
						case LVEmsGlobal.ACNetwork.Network_50Hz_230VRMS:
						case LVEmsGlobal.ACNetwork.Network_50Hz_400VRMS:
							emsDaiControllerDual.SetBaseFrequency(0, 50.0f);
							break;
						default:
							break;
					}
					
					//Start metering DAC
					emsDaiControllerDual.SetStartMeteringAcq(false);
					emsDaiController.RefreshStatCom();
					
					break;
			}
			// Only the two view cases change errorValue from ErrNone, so only they reach the form.
			if (errorValue!=LVEmsGlobal.ErrorType.ErrNone)
			{
				moduleForm.RaiseError(errorValue);
			}
		}

		/// <summary>
		/// Writes thirteen settings one at a time in this order, beginning with StartStop;
		/// StatComType is not among them.
		/// </summary>
		public override void WriteAllSettings()
		{
			this.WriteSetting("StartStop");
			this.WriteSetting("CtrlMode");
			this.WriteSetting("VdcRefCommand");
			this.WriteSetting("VacRefCommand");
			this.WriteSetting("PhaseAjuster");
			this.WriteSetting("ActiveCurrentKp");
			this.WriteSetting("ActiveCurrentKi");
			this.WriteSetting("ReactiveCurrentKp");
			this.WriteSetting("ReactiveCurrentKi");
			this.WriteSetting("DCBusVoltageKp");
			this.WriteSetting("DCBusVoltageKi");
			this.WriteSetting("ACBusVoltageKp");
			this.WriteSetting("ACBusVoltageKi");
		}

		/// <summary>
		/// Builds the StatComType allowed list from the package ids: StatComPack's entries when
		/// StatCom is active, otherwise an empty array. When StatCom is active it then selects
		/// StatCom3Ph. In every case it writes all settings, so the controller indexes should
		/// already be set. Example: a package list without StatCom leaves packageNb at 0, no type
		/// is selected, but WriteAllSettings still runs.
		/// </summary>
		public void SetPackages(int[] package)
		{

			int packageNb = 0;
			Module9063Packages packages = new Module9063Packages(package);
			
			if (packages.StatComActive)
				packageNb += Module9063Packages.StatComPack.Length;

			// Init the list of possible StatCom
			((Setting)this["StatComType"]).AllowedEnumValues = new object[packageNb];
           	
			int index = 0;
			if (packages.StatComActive)
			{
				// Copies into the freshly sized array starting at offset 0.
				Module9063Packages.StatComPack.CopyTo(((Setting)this["StatComType"]).AllowedEnumValues as Array, index);
				index += Module9063Packages.StatComPack.Length;
			}

			// Select default one
			if (packages.StatComActive)
			{
				((Setting)this["StatComType"]).Value = LVEmsStatCom.FunctionType.StatCom3Ph;
			}

			WriteAllSettings();
		}

        public void SetModule9063Index(int index)
        {
            module9063Index = index;
        }

        public void SetModule9063DualIndex(int index)
        {
            module9063DualIndex = index;
        }

        /// <summary>
        /// Any other module index clears the flag, so opening a different DAI counts as not opened
        /// for this module.
        /// </summary>
        public void SetDAIOpened(int moduleIndex)
		{
			daiOpened = moduleIndex == module9063Index;
		}

		public void SetDAIClosed()
		{
			daiOpened = false;
		}

		public void SetACNetwork(LVEmsGlobal.ACNetwork networkFreq)
		{

			acNetwork = networkFreq;

		}

		/// <summary>
		/// Called when modifications have been made to the settings.
		/// The modified setting is sent to the device.
		/// </summary>
		protected void OnSettingsChanged(object sender, SettingEventArgs args)
		{
			LVApp app = LVStatCom.GetApp();
			LVStatComModule module = (LVStatComModule)app.Module; 
			LVStatComModuleForm moduleForm = (LVStatComModuleForm)module.ModuleForm;
		
			// The device is written before the dependent updates below, so it gets the value the
			// user chose even when this handler then resets other settings.
			this.WriteSetting(args.Setting.PropertyName);

			switch(args.Setting.PropertyName)
			{			
				case "StartStop":
					// Locks CtrlMode while running and unlocks it on Stop.
					base["CtrlMode"].ReadOnly = (StartStopStatus)base["StartStop"].Value == StartStopStatus.Start;
					break;

				case "StatComType":

					// Starting the timer and arming fctChanged makes the next tick check the
					// ranges the new function needs and prompt once.
					rangeTimer.Start();
					fctChanged = true;

					moduleForm.DiagramPanel.UpdateDiagram();

					// A new function always starts stopped. For StatCom3Ph, the control mode and
					// phase adjustment go back to CtrlModeDCCO and 0 before the interface is
					// rebuilt.
					this["StartStop"].Value = StartStopStatus.Stop;
					if ((LVEmsStatCom.FunctionType)this["StatComType"].Value == LVEmsStatCom.FunctionType.StatCom3Ph)
					{
						this["CtrlMode"].Value = LVEmsStatCom.CtrlMode.CtrlModeDCCO;
						this["PhaseAjuster"].Value = 0;
					}
						
					UpdateInterface();
					break;

				case "CtrlMode":

					rangeTimer.Start();
					fctChanged = true;

					moduleForm.DiagramPanel.UpdateDiagram();
					
					UpdateInterface();
					break;

				case "VdcRefCommand":

					// The knob only follows the setting here; the device was already written at
					// the top of the handler.
					moduleForm.StatComGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["VdcRefCommand"].Value);
					break;

				case "VacRefCommand":

					moduleForm.StatComGraphicPanel.SecondKnobButton.SetValueNoEvent((float)this["VacRefCommand"].Value);
					break;

				default:
					break;
			}

		}

		/// <summary>
		/// Hides all thirteen settings, then shows the set StatCom3Ph uses and, per control mode,
		/// resets gains to defaults; any other function leaves them all hidden. It then rebuilds
		/// both knobs and hides the meters before the panel repositions them. Example: switching to
		/// CtrlModeLGCO keeps VacRefCommand and the AC bus gains hidden and sets the other six
		/// gains to 0.1, 4, 0.3, 10, 5 and 10.
		/// </summary>
		private void UpdateInterface()
		{
			LVApp app = LVStatCom.GetApp();
			LVStatComModule module = (LVStatComModule)app.Module; 
			LVStatComModuleForm moduleForm = (LVStatComModuleForm)module.ModuleForm;
		
			this["StartStop"].Visible = false;
			this["CtrlMode"].Visible = false;
			this["VdcRefCommand"].Visible = false;
			this["VacRefCommand"].Visible = false;
			this["PhaseAjuster"].Visible = false;
			this["ActiveCurrentKp"].Visible = false;
			this["ActiveCurrentKi"].Visible = false;
			this["ReactiveCurrentKp"].Visible = false;
			this["ReactiveCurrentKi"].Visible = false;
			this["DCBusVoltageKp"].Visible = false;
			this["DCBusVoltageKi"].Visible = false;
			this["ACBusVoltageKp"].Visible = false;
			this["ACBusVoltageKi"].Visible = false;

			// Switches on the statComType backing field, while the rest of this class reads
			// this["StatComType"].Value.
			switch(statComType)
			{
				case LVEmsStatCom.FunctionType.StatCom3Ph:
					
					this["StartStop"].Visible = true;
					this["CtrlMode"].Visible = true;
					this["VdcRefCommand"].Visible = true;
					this["ActiveCurrentKp"].Visible = true;
					this["ActiveCurrentKi"].Visible = true;
					this["ReactiveCurrentKp"].Visible = true;
					this["ReactiveCurrentKi"].Visible = true;
					this["DCBusVoltageKp"].Visible = true;
					this["DCBusVoltageKi"].Visible = true;
                    this["PhaseAjuster"].Visible = true;
                    
                    // Each call writes these defaults again, replacing any gains the user set,
                    // whenever the type or mode changes.
                    if ((LVEmsStatCom.CtrlMode)this["CtrlMode"].Value == LVEmsStatCom.CtrlMode.CtrlModeDCCO)
					{
						this["VacRefCommand"].Visible = true;
						this["ACBusVoltageKp"].Visible = true;
						this["ACBusVoltageKi"].Visible = true;			

						// Default Values
						this["ActiveCurrentKp"].Value = 0.1f;
						this["ActiveCurrentKi"].Value = 4.0f;

						this["ReactiveCurrentKp"].Value = 0.3f;
						this["ReactiveCurrentKi"].Value = 10.0f;

						this["DCBusVoltageKp"].Value = 5.0f;
						this["DCBusVoltageKi"].Value = 10.0f;

						this["ACBusVoltageKp"].Value = 2.5f;
						this["ACBusVoltageKi"].Value = 10.0f;

					}
					else if ((LVEmsStatCom.CtrlMode)this["CtrlMode"].Value == LVEmsStatCom.CtrlMode.CtrlModeLGCO)
					{
						this["ActiveCurrentKp"].Value = 0.1f;
						this["ActiveCurrentKi"].Value = 4.0f;
						this["ReactiveCurrentKp"].Value = 0.3f;
						this["ReactiveCurrentKi"].Value = 10.0f;
						this["DCBusVoltageKp"].Value = 5.0f;
						this["DCBusVoltageKi"].Value = 10.0f;

					}

					break;

				default:
					break;
			}
						
			UpdateKnobSetting();
			UpdateSecondKnobSetting();
			UpdateMeterSetting();
			moduleForm.StatComGraphicPanel.UpdateKnobsAndMetersPosition();

		}

		/// <summary>
		/// Sets the first knob's limits, label and fine step from the VdcRefCommand metadata, which
		/// is 150 to 250 in the validation attribute. The group box is hidden while it is set, then
		/// shown again.
		/// </summary>
		internal void UpdateKnobSetting()
		{
			LVStatComModule module = LVStatCom.GetApp().Module;
			LVStatComModuleForm moduleForm = (LVStatComModuleForm)module.ModuleForm;

			Type stringTable = typeof(RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings);

			moduleForm.StatComGraphicPanel.FirstKnobGrpBox.Hide();
			moduleForm.StatComGraphicPanel.FirstKnobGrpBox.Enabled = true;
			moduleForm.StatComGraphicPanel.FirstKnobButton.MinValue = (float)this["VdcRefCommand"].Bottom;
			moduleForm.StatComGraphicPanel.FirstKnobButton.MinText = ((float)this["VdcRefCommand"].Bottom).ToString(); 
			moduleForm.StatComGraphicPanel.FirstKnobButton.MaxValue = (float)this["VdcRefCommand"].Up;
			moduleForm.StatComGraphicPanel.FirstKnobButton.MaxText = ((float)this["VdcRefCommand"].Up).ToString();

			moduleForm.StatComGraphicPanel.SetPropertyFromResKey(stringTable, "VdcRefCommandBtn", "FirstKnobGrpBoxText");
			
			moduleForm.StatComGraphicPanel.FirstKnobButton.FineStep = System.Convert.ToSingle(this["VdcRefCommand"].FineStep);
			moduleForm.StatComGraphicPanel.FirstKnobButton.SetValueNoEvent((float)this["VdcRefCommand"].Value);
			moduleForm.StatComGraphicPanel.FirstKnobGrpBox.Show();
			
			moduleForm.StatComGraphicPanel.Refresh();
		}

		/// <summary>
		/// Sets the second knob from VacRefCommand only in CtrlModeDCCO. In any other mode the
		/// group box stays hidden after the Hide call, because Show runs only inside the branch.
		/// </summary>
		internal void UpdateSecondKnobSetting()
		{
			LVStatComModule module = LVStatCom.GetApp().Module;
			LVStatComModuleForm moduleForm = (LVStatComModuleForm)module.ModuleForm;

			Type stringTable = typeof(RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings);

			moduleForm.StatComGraphicPanel.SecondKnobGrpBox.Hide();
			moduleForm.StatComGraphicPanel.SecondKnobGrpBox.Enabled = true;


			if ((LVEmsStatCom.CtrlMode)this["CtrlMode"].Value == LVEmsStatCom.CtrlMode.CtrlModeDCCO)
			{	
				moduleForm.StatComGraphicPanel.SecondKnobButton.MinValue = (float)this["VacRefCommand"].Bottom;
				moduleForm.StatComGraphicPanel.SecondKnobButton.MinText = ((float)this["VacRefCommand"].Bottom).ToString();
				moduleForm.StatComGraphicPanel.SecondKnobButton.MaxValue = (float)this["VacRefCommand"].Up;
				moduleForm.StatComGraphicPanel.SecondKnobButton.MaxText = ((float)this["VacRefCommand"].Up).ToString();

				moduleForm.StatComGraphicPanel.SetPropertyFromResKey(stringTable, "VacRefCommandBtn", "SecondKnobGrpBoxText");
				moduleForm.StatComGraphicPanel.SecondKnobButton.FineStep = System.Convert.ToSingle(this["VacRefCommand"].FineStep);
				moduleForm.StatComGraphicPanel.SecondKnobButton.SetValueNoEvent((float)this["VacRefCommand"].Value);
				moduleForm.StatComGraphicPanel.SecondKnobGrpBox.Show();
				
			}
				
			moduleForm.StatComGraphicPanel.Refresh();

		}

		/// <summary>
		/// Hides the meter group; the graphic panel's UpdateMeters shows it again for the control
		/// modes that have meters.
		/// </summary>
		private void UpdateMeterSetting()
		{
			LVStatComModule module = LVStatCom.GetApp().Module;
			LVStatComModuleForm moduleForm = (LVStatComModuleForm)module.ModuleForm;
						
			moduleForm.StatComGraphicPanel.MetersGroupBox.Hide();
			moduleForm.StatComGraphicPanel.Refresh();
		}

		/// <summary>
		/// Fires on a System.Timers thread and is handed to the UI thread, because it changes
		/// controls and shows dialogs. It stops the timer before checking ranges and restarts it at
		/// the end, so checks never overlap while a message box is open.
		/// Once StatComType or CtrlMode has started the timer, it keeps polling every second.
		/// </summary>
		private void OnTimerRange(object source, System.Timers.ElapsedEventArgs e)
		{
			// app is the LVStatCom instance used for SendRangeUpdateNeeded; the module and form
			// are reached through GetApp as elsewhere.
			LVStatCom app = (LVStatCom)LVApp.GetApp(typeof(LVStatCom));
			LVModule module = LVStatCom.GetApp().Module;
			LVStatComModuleForm moduleForm = (LVStatComModuleForm)module.ModuleForm;
			// Invoke blocks the timer thread until the UI-thread call returns, and the early
			// return keeps the rest from running a second time on the timer thread.
			if (moduleForm.InvokeRequired)
			{
				moduleForm.Invoke(new System.Timers.ElapsedEventHandler(this.OnTimerRange), new object[] { source, e });
				return;
			}

			// These locals shadow the fields and read the settings' Values.
			LVEmsStatCom.FunctionType statComType = (LVEmsStatCom.FunctionType)this["StatComType"].Value;
			LVEmsStatCom.CtrlMode ctrlMode = (LVEmsStatCom.CtrlMode)this["CtrlMode"].Value;
			
			IFactory factory = module.AcqFactory;
			IEmsDaiController emsDaiController = (IEmsDaiController)factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);
			
			rangeTimer.Stop();

			// The culture is set on each timer tick because the warning strings below are read
			// from localized resources in the present language.
			Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(LVLanguage.GetLanguage());

			// All eight ranges are read on every tick, although CtrlModeDCCO does not test I1 and
			// I2.
			LVEmsGlobal.InputRangeE rangeInputE1 = emsDaiController.GetInputRangeSettingE((int)LVEmsGlobal.ChannelE.ChannelE_E1);
			LVEmsGlobal.InputRangeE rangeInputE2 = emsDaiController.GetInputRangeSettingE((int)LVEmsGlobal.ChannelE.ChannelE_E2);
			LVEmsGlobal.InputRangeE rangeInputE3 = emsDaiController.GetInputRangeSettingE((int)LVEmsGlobal.ChannelE.ChannelE_E3);
			LVEmsGlobal.InputRangeE rangeInputE4 = emsDaiController.GetInputRangeSettingE((int)LVEmsGlobal.ChannelE.ChannelE_E4);

			LVEmsGlobal.InputRangeI rangeInputI1 = emsDaiController.GetInputRangeSettingI((int)LVEmsGlobal.ChannelI.ChannelI_I1);
			LVEmsGlobal.InputRangeI rangeInputI2 = emsDaiController.GetInputRangeSettingI((int)LVEmsGlobal.ChannelI.ChannelI_I2);
			LVEmsGlobal.InputRangeI rangeInputI3 = emsDaiController.GetInputRangeSettingI((int)LVEmsGlobal.ChannelI.ChannelI_I3);
			LVEmsGlobal.InputRangeI rangeInputI4 = emsDaiController.GetInputRangeSettingI((int)LVEmsGlobal.ChannelI.ChannelI_I4);

			string msg;
			DialogResult result;

			switch(statComType)
			{
				case LVEmsStatCom.FunctionType.StatCom3Ph:
							
					switch(ctrlMode)
					{
						case LVEmsStatCom.CtrlMode.CtrlModeDCCO:
						{
							// DCCO needs E1 to E4, I3 and I4 all HIGH. Example: those six HIGH
							// with I1 LOW passes here but fails the CtrlModeLGCO test.
							if (rangeInputE1 != LVEmsGlobal.InputRangeE.InputRangeE_HIGH || rangeInputE2 != LVEmsGlobal.InputRangeE.InputRangeE_HIGH ||
								rangeInputE3 != LVEmsGlobal.InputRangeE.InputRangeE_HIGH || rangeInputE4 != LVEmsGlobal.InputRangeE.InputRangeE_HIGH ||
								rangeInputI3 != LVEmsGlobal.InputRangeI.InputRangeI_HIGH || rangeInputI4 != LVEmsGlobal.InputRangeI.InputRangeI_HIGH)
							{
								if ((StartStopStatus)this["StartStop"].Value != StartStopStatus.Stop)
								{
									this["StartStop"].Value = StartStopStatus.Stop;
								}
										
								// While any range is wrong, each tick keeps StartStop stopped and
								// locked and the panel button disabled; only the prompt is
								// one-shot.
								this["StartStop"].ReadOnly = true;

								moduleForm.StatComGraphicPanel.ButtonStartStop.Enabled = false;

								// fctChanged is cleared before the dialog, so a No answer is not
								// asked again on later ticks until the type or mode changes again.
								if (fctChanged)
								{
									fctChanged = false;
									if (daiOpened)
									{
										msg = RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings.WarningRangeE1E2E3E4I3I4HHHHLL + "\n\n" + RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings.RangeChangingOption;
										result = MessageBox.Show(moduleForm, msg, RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings.LKEY_120, MessageBoxButtons.YesNo);
										if (result == DialogResult.Yes)
										{
											// A Yes answer, or a DAI that is not open, sends
											// RangeStatComCO1 through the app.
											app.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.RangeStatComCO1);
										}
									}
									else
									{
										app.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.RangeStatComCO1);
									}
								}
							
							}
							else
							{
								// Once the ranges are right, StartStop and the button are
								// unlocked; the user still has to start.
								this["StartStop"].ReadOnly = false;
										
								moduleForm.StatComGraphicPanel.ButtonStartStop.Enabled = true;
							}

							break;
						}
						case LVEmsStatCom.CtrlMode.CtrlModeLGCO:
						{
                            // LGCO needs all eight inputs HIGH and requests RangeStatComCO2
                            // otherwise; the steps below match the DCCO case.
                            if (rangeInputE1 != LVEmsGlobal.InputRangeE.InputRangeE_HIGH || rangeInputE2 != LVEmsGlobal.InputRangeE.InputRangeE_HIGH ||
                                rangeInputE3 != LVEmsGlobal.InputRangeE.InputRangeE_HIGH || rangeInputE4 != LVEmsGlobal.InputRangeE.InputRangeE_HIGH ||
								rangeInputI1 != LVEmsGlobal.InputRangeI.InputRangeI_HIGH || rangeInputI2 != LVEmsGlobal.InputRangeI.InputRangeI_HIGH ||
								rangeInputI3 != LVEmsGlobal.InputRangeI.InputRangeI_HIGH || rangeInputI4 != LVEmsGlobal.InputRangeI.InputRangeI_HIGH)
							{

								if ((StartStopStatus)this["StartStop"].Value != StartStopStatus.Stop)
								{
									this["StartStop"].Value = StartStopStatus.Stop;
								}
								this["StartStop"].ReadOnly = true;

								moduleForm.StatComGraphicPanel.ButtonStartStop.Enabled = false;

								if (fctChanged)
								{
									fctChanged = false;
									if (daiOpened)
									{
										msg = RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings.WarningRangeE1E2E3E4I1I2I3I4HHHHLLLL + "\n\n" + RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings.RangeChangingOption;
										result = MessageBox.Show(moduleForm, msg, RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings.LKEY_120, MessageBoxButtons.YesNo);
										if (result == DialogResult.Yes)
										{
											app.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.RangeStatComCO2);
										}
									}
									else
									{
                                        app.SendRangeUpdateNeeded(LVEmsGlobal.RangeSelection.RangeStatComCO2);
									}
								}

							}
							else
							{
								this["StartStop"].ReadOnly = false;
								
								moduleForm.StatComGraphicPanel.ButtonStartStop.Enabled = true;
							}
							break;

						}

						// Any other control mode leaves the lock state as it is.
						default:
							break;
					}

					break;

				// For any function other than StatCom3Ph, no ranges are checked and starting is
				// always allowed.
				default:
					this["StartStop"].ReadOnly = false;
					
					moduleForm.StatComGraphicPanel.ButtonStartStop.Enabled = true;
					break;
			}
			// Restarted on every path through the switch, including after a dialog has closed.
			rangeTimer.Start();

		}
		#endregion
	}
}
