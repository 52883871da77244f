/*
 * Docked bottom panel where the user drives module settings with two knobs and a start/stop
 * toggle, and reads three meters. User input flows from the controls into
 * moduleForm.SettingsStatCom, and changes to CtrlMode, StatComType and StartStop come back through
 * OnSettingsChanged to rebuild the meters or resync the toggle. Raw values arrive through
 * SetMeterData, are scaled into three float fields and pushed to the meters, and are pushed again
 * whenever a meter's settings change. UpdateMeters and the knob, start/stop and refresh handlers
 * read moduleForm, which is set only in OnLoad, so they depend on the Load event having run first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using RaltaLia.Acq;
using RaltaLia.Instruments.LVStatCom.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;
using static RaltaLia.LVDacEms.LVEmsCommon.LVEmsStatCom;
using RaltaLia.Localization;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// Graphic part of the LVStatCom module.
	/// </summary>
	public class LVStatComGraphicPanel : DockContent, ITranslatableContainer
	{
		#region Members

		/// <summary>
		/// Created in InitializeComponent and registered by the constructor in LVLanguage's
		/// provider table under this panel.
		/// </summary>
		private LVLanguagePropertyProvider	languageProvider;

		private LVGroupBox		firstKnobGrpBox;
		private LVKnobBtn			firstKnobButton;
		private LVCheckBox		buttonStartStop;
		private System.ComponentModel.IContainer components;
		private LVLabel			labelStartStop;
		private LVGroupBox metersGroupBox;
		private LVCheckBox contRefreshButton;
		private LVCheckBox refreshButton;
		public  Meter				meter1;
		/// <summary>
		/// Set only in OnLoad, so it is null until the Load event has run.
		/// </summary>
		private LVStatComModuleForm	moduleForm;
		private LVGroupBox			secondKnobGrpBox;
		private LVKnobBtn			secondKnobButton;
		public Meter meter2;		
		/// <summary>
		/// Scaled values from the last SetMeterData call, kept so OnMeterSettingsChanged can show
		/// them again after a meter is reconfigured.
		/// </summary>
		private float				meter1Data;
		public Meter				meter3;
		private float				meter2Data;
		private float				meter3Data;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public LVStatComGraphicPanel()
		{
			InitializeComponent();

			// This must come after InitializeComponent, because that call creates
			// languageProvider; registering earlier would store null.
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, this.languageProvider);	
		}

		public System.Resources.ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Reference on the first group box grouping knob controls.
		/// </summary>
		public LVGroupBox FirstKnobGrpBox
		{
			get{ return this.firstKnobGrpBox; }
		}
		
		/// <summary>
		/// Reference on the second group box grouping knob controls.
		/// </summary>
		public LVGroupBox SecondKnobGrpBox
		{
			get{ return this.secondKnobGrpBox; }
		}
		/// <summary>
		/// Text on the first knob group box.
		/// </summary>
		public string FirstKnobGrpBoxText
		{
			set{ LVThreadSafe.SetText(this.firstKnobGrpBox, value); }
		}
		
		/// <summary>
		/// Text on the second knob group box.
		/// </summary>
		public string SecondKnobGrpBoxText
		{
			set{ LVThreadSafe.SetText(this.secondKnobGrpBox, value); }
		}

		/// <summary>
		/// Reference on the first knob button.
		/// </summary>
		public LVKnobBtn FirstKnobButton
		{
			get{ return this.firstKnobButton; }
		}
		
		/// <summary>
		/// Reference on the second knob button.
		/// </summary>
		public LVKnobBtn SecondKnobButton
		{
			get{ return this.secondKnobButton; }
		}
		
		/// <summary>
		/// Reference on the Start/Stop button. 
		/// </summary>
		public LVCheckBox ButtonStartStop
		{
			get{ return this.buttonStartStop; }
		}

		/// <summary>
		/// Text on the start/stop LVLabel
		/// </summary>
		public string StartStopLabelText
		{
			set{ LVThreadSafe.SetText(this.labelStartStop, value); }
		}
		
		public LVGroupBox MetersGroupBox
		{
			get{ return this.metersGroupBox; }
		}

		public Meter Meter1
		{
			get{ return this.meter1; }
		}
		
		public Meter Meter2
		{
			get{ return this.meter2; }
		}

		public Meter Meter3
		{
			get{ return this.meter3; }
		}
		public CheckBox RefreshButton
		{
			get{ return this.refreshButton; }
		}
		public CheckBox ContRefreshButton
		{
			get{ return this.contRefreshButton; }
		}

		/// <summary>
		/// Does nothing here; it is virtual so a derived panel can override it.
		/// </summary>
		public virtual void UpdateData(LVAcqData inputData)
		{
		}
		/// <summary>
		/// Needs at least three elements, or indexing throws IndexOutOfRangeException. Example:
		/// data {650, 300, 9200} gives meter1 (650-400)/100 = 2.5, meter2 (300-400)/100 = -1, and
		/// meter3 (9200-8000)/10 = 120.
		/// </summary>
		public void SetMeterData(float[] data)
		{
			meter1Data = data[0] - 400;
			meter1Data /= 100;			
			meter2Data = data[1] - 400;
			meter2Data /= 100;
			meter3Data = data[2] - 8000;
			meter3Data /= 10;

			DisplayMeter1();
			DisplayMeter2();
			DisplayMeter3();
		}
		#region Methods
		
		/// <summary>
		/// Lays controls out left to right from x = 12, giving each visible knob box a 111-pixel
		/// slot. With both boxes visible: 12 becomes 123, the second box goes to 123, and the
		/// position becomes 234. The label then goes to 228, the button to 250 and the meters box
		/// to 311. With neither visible, these are 6, 28 and 89.
		/// </summary>
		public void UpdateKnobsAndMetersPosition()
		{
			int controlLeftPos = 12;

			// First knob.
			if(this.firstKnobGrpBox.Visible == true)
			{
				// The first box itself is never moved; only its slot is reserved.
				controlLeftPos = controlLeftPos + 111;
			}
			if(this.secondKnobGrpBox.Visible == true)
			{
				this.secondKnobGrpBox.Left = controlLeftPos;
				controlLeftPos = controlLeftPos + 111;
			}

			this.labelStartStop.Left = controlLeftPos - 6;
			this.buttonStartStop.Left = controlLeftPos + 16;
			controlLeftPos += 77;
			this.metersGroupBox.Left = controlLeftPos;
		}

		public override void OnTranslate(object paramSender, EventArgs paramEvent)
		{
			base.OnTranslate(paramSender, paramEvent);

			// Both the FiringAngle line and the VdcRefCommandBtn line set the first knob box's
			// text, so the later VdcRefCommandBtn text is what remains.
			Type	stringTable = typeof (Strings);

			// Translate the meter gruop box.
			LVThreadSafe.SetPropertyFromResKey(this.metersGroupBox, stringTable, "Meter", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(this.labelStartStop, stringTable, "StartStop", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(this.firstKnobGrpBox, stringTable, "FiringAngle", "Text", null);
			LVThreadSafe.SetPropertyFromResKey(this, stringTable, "VdcRefCommandBtn", "FirstKnobGrpBoxText", null);
			LVThreadSafe.SetPropertyFromResKey(this, stringTable, "VacRefCommandBtn", "SecondKnobGrpBoxText", null);
			// Meter descriptions are also set from resource keys, but only inside UpdateMeters, so
			// it runs again to pick up the new language.
			this.UpdateMeters();
		}
		#endregion

		#region Event Handlers

		private void OnLoad(object sender, EventArgs e)
		{
			// Must be set before UpdateMeters below, which reads moduleForm.SettingsStatCom.
			moduleForm  = (LVStatComModuleForm)LVStatCom.GetApp().MainForm;
			
			// Both knobs take their limits and values from the settings, and the second one shows
			// only in DCCO mode. The values go through SetValueNoEvent, which raises no
			// ValueChanged, so the settings are not written back to themselves.
			moduleForm.SettingsStatCom.UpdateKnobSetting();
			moduleForm.SettingsStatCom.UpdateSecondKnobSetting();

			// Only these three settings are watched; OnSettingsChanged switches on their names.
			moduleForm.SettingsStatCom["CtrlMode"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
			moduleForm.SettingsStatCom["StatComType"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
			moduleForm.SettingsStatCom["StartStop"].SettingsChanged += new SettingsHandler(this.OnSettingsChanged);
			
			this.UpdateMeters();
		}

		/// <summary>
		/// Occurs when the first knob button position changes.
		/// </summary>
		private void OnFirstKnobButtonMovement(KnobButtonEventArgs e)
		{
			// The knob writes its value into the setting only while that setting is visible;
			// otherwise the move has no effect on settings.
			if(this.moduleForm.SettingsStatCom["VdcRefCommand"].Visible == true)
				this.moduleForm.SettingsStatCom["VdcRefCommand"].Value = (float)this.firstKnobButton.Value;
		}

		/// <summary>
		/// Occurs when the second knob button position changes.
		/// </summary>
		private void OnSecondKnobButtonMovement(KnobButtonEventArgs e)
		{
			if(this.moduleForm.SettingsStatCom["VacRefCommand"].Visible == true)
				this.moduleForm.SettingsStatCom["VacRefCommand"].Value = (float)this.secondKnobButton.Value;
		}
		
		/// <summary>
		/// Occurs when the Start Stop Key is pressed
		/// </summary>
		private void OnButtonStartStop(object sender, EventArgs e)
		{
			// Any status other than Start becomes Start, so an unset or other state starts on the
			// first click. The toggle's Checked state is resynced afterwards through the StartStop
			// case of OnSettingsChanged.
			if((StartStopStatus)moduleForm.SettingsStatCom["StartStop"].Value != StartStopStatus.Start)
			{
				this.moduleForm.SettingsStatCom["StartStop"].Value = StartStopStatus.Start;
			}
			else
			{
				this.moduleForm.SettingsStatCom["StartStop"].Value = StartStopStatus.Stop;
			}
		}
		
		/// <summary>
		/// Occurs when the Show Connections button is clicked.
		/// </summary>
		private void OnButtonShowConnections(object sender, EventArgs e)
		{
			LVStatComModule requestingModule		= LVStatCom.GetApp().Module;
			// This local takes the form from the module and hides the moduleForm field inside this
			// method.
			LVStatComModuleForm  moduleForm			= (LVStatComModuleForm)requestingModule.ModuleForm;
			
			moduleForm.ConnectionsForm.Show();		
		}

		/// <summary>
		/// Occurs when the settings state have changed.
		/// </summary>
		private void OnSettingsChanged(object obj, SettingEventArgs args)
		{
			LVStatCom statCom = (LVStatCom)LVApp.GetApp(typeof(LVStatCom));

			// Check which settings has changed.
			switch(args.Setting.Name)
			{
					// Type or control mode changed.
				case "StatComType":
				// Type and mode share one path: the meter layout is rebuilt, and the app is told
				// to resend its data table settings.
				case "CtrlMode":
				{
					this.UpdateMeters();
					statCom.SendSettingsForDataTableChanged();
					break;
				}
				
				// Start/stop changed.
				case "StartStop":
				{
					// Checked follows the stored setting rather than the click, so the button
					// matches the setting however the setting was changed.
					this.buttonStartStop.Checked = ((StartStopStatus)moduleForm.SettingsStatCom["StartStop"].Value == StartStopStatus.Start);
					break;

				}

				default:
					// Should not happen.
					break;
			}
		}

		private void OnRefreshClick(object sender, System.EventArgs e)
		{
			// The button's Tag ("View.Refresh" or "View.ContinuousRefresh") selects the toolbar
			// action on the module form.
			moduleForm.OnMeterToolbarButton((string)((Control)sender).Tag);
			// Refresh is a one-shot action, so the button is unchecked to pop back up, unlike
			// continuous refresh, which stays toggled.
			this.refreshButton.Checked = false;
		}
		
		private void OnContRefreshClick(object sender, System.EventArgs e)
		{
			moduleForm.OnMeterToolbarButton((string)((Control)sender).Tag);
		}
		
		private void OnMeterSettingsChanged(object sender, MeterEventArgs e)
		{
			// Reconfiguring a meter would otherwise leave it without the last received values
			// until the next SetMeterData call.
			DisplayMeter1();
			DisplayMeter2();
			DisplayMeter3();
		}

		private void DisplayMeter1()
		{
			this.meter1.Value = (double)meter1Data;
		}
		
		private void DisplayMeter2()
		{
			this.meter2.Value = (double)meter2Data;
		}

		private void DisplayMeter3()
		{
			this.meter3.Value = (double)meter3Data;
		}
		#endregion

		/// <summary>
		/// Update the meter.
		/// </summary>
		private void UpdateMeters()
		{
			Type stringTable = typeof(Strings);

			// The box and the first two meters are hidden first, so OpenLoop and any mode not
			// listed below leave the meters box hidden. meter3's visibility is not reset here.
			this.metersGroupBox.Visible = false;
			this.meter1.Visible = false;
			this.meter2.Visible = false;
			// Both DCCO and LGCO get the same three-meter layout: two currents shown to two
			// decimals and a DC bus voltage shown to one decimal.
			switch(((CtrlMode)moduleForm.SettingsStatCom["CtrlMode"].Value))
			{
				case CtrlMode.OpenLoop :  
				{
					break;
				}
				case CtrlMode.CtrlModeDCCO :  
				case CtrlMode.CtrlModeLGCO :  
				{
					this.metersGroupBox.Width = 375;
					this.metersGroupBox.Height = 170;
					this.metersGroupBox.Visible = true;

					this.meter1.MeterType = new LVMeterType("IdRectInv", 0, new LVStatComCurrentFunction(CurrentMode.DC));
					this.meter1.Precision = "#0.00";
					LVThreadSafe.SetPropertyFromResKey(this.meter1, stringTable, "IdRectInv", "Description", null);
					this.meter1.Modes.CurrentModeIndex = 0;
					this.meter1.UpdateMode();

					this.meter1.Visible = true;

					this.meter2.MeterType = new LVMeterType("IqRectInv", 0, new LVStatComCurrentFunction(CurrentMode.DC));
					this.meter2.Precision = "#0.00";
					LVThreadSafe.SetPropertyFromResKey(this.meter2, stringTable, "IqRectInv", "Description", null);
					this.meter2.Modes.CurrentModeIndex = 0;
					this.meter2.UpdateMode();

					this.meter2.Visible = true;

					this.meter3.MeterType = new LVMeterType("Voltage", 0, new LVStatComVoltageFunction(VoltageModeSel.DC));
					this.meter3.Precision = "#0.0";
					LVThreadSafe.SetPropertyFromResKey(this.meter3, stringTable, "DCBusVoltage", "Description", null);
					
					// meter3 starts in mode index 1, while the two current meters start in index
					// 0.
					this.meter3.Modes.CurrentModeIndex = 1;
					this.meter3.UpdateMode();
					this.meter3.Visible = true;

					break;
				}
			}
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// Instanciate all the controls.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LVStatComGraphicPanel));
			this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.labelStartStop = new RaltaLia.Windows.Forms.LVLabel();
			this.metersGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.meter3 = new RaltaLia.Windows.Forms.Meter();
			this.meter2 = new RaltaLia.Windows.Forms.Meter();
			this.meter1 = new RaltaLia.Windows.Forms.Meter();
			this.contRefreshButton = new RaltaLia.Windows.Forms.LVCheckBox();
			this.refreshButton = new RaltaLia.Windows.Forms.LVCheckBox();
			this.firstKnobGrpBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.firstKnobButton = new RaltaLia.Windows.Forms.LVKnobBtn();
			this.buttonStartStop = new RaltaLia.Windows.Forms.LVCheckBox();
			this.secondKnobGrpBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.secondKnobButton = new RaltaLia.Windows.Forms.LVKnobBtn();
			this.metersGroupBox.SuspendLayout();
			this.firstKnobGrpBox.SuspendLayout();
			this.secondKnobGrpBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelStartStop
			// 
			this.labelStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelStartStop.Location = new System.Drawing.Point(135, 33);
			this.labelStartStop.Name = "labelStartStop";
			this.labelStartStop.Size = new System.Drawing.Size(84, 34);
			this.labelStartStop.TabIndex = 10;
			this.labelStartStop.Text = "Start/Stop";
			this.labelStartStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.languageProvider.SetTranslationID(this.labelStartStop, "StartStop");
			// 
			// metersGroupBox
			// 
			this.metersGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.metersGroupBox.Controls.Add(this.meter3);
			this.metersGroupBox.Controls.Add(this.meter2);
			this.metersGroupBox.Controls.Add(this.meter1);
			this.metersGroupBox.Controls.Add(this.contRefreshButton);
			this.metersGroupBox.Controls.Add(this.refreshButton);
			this.metersGroupBox.Location = new System.Drawing.Point(410, 7);
			this.metersGroupBox.Name = "metersGroupBox";
			this.metersGroupBox.Size = new System.Drawing.Size(412, 170);
			this.metersGroupBox.TabIndex = 12;
			this.metersGroupBox.TabStop = false;
			this.languageProvider.SetTranslationID(this.metersGroupBox, "Meter");
			// 
			// meter3
			// 
			this.meter3.Active = true;
			this.meter3.AllowDrop = true;
			this.meter3.AnalogRange = RaltaLia.Windows.Forms.Meter.Range.Range7;
			this.meter3.AnalogValue = 0;
			this.meter3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.meter3.Clipping = false;
			this.meter3.Description = "PQS1 (E1,I1)";
			this.meter3.DigitalValMax = 9999;
			this.meter3.DigitalValMin = -9999;
			this.meter3.DisplayState = RaltaLia.Windows.Forms.DisplayState.ReadWrite;
			this.meter3.DisplayType = RaltaLia.Windows.Forms.DeviceType.Train3ph;
			this.meter3.IsEditable = true;
			this.meter3.IsMeteringEms = false;
			this.meter3.Location = new System.Drawing.Point(252, 51);
			this.meter3.MeterFunction = "lvButton1";
			this.meter3.MeterName = "S3";
			this.meter3.MeterType = null;
			this.meter3.Name = "meter3";
			this.meter3.Precision = "#0.0";
			this.meter3.Size = new System.Drawing.Size(117, 109);
			this.meter3.TabIndex = 4;
			this.meter3.Value = 0;
			this.meter3.MeterSettingChanged += new RaltaLia.Windows.Forms.Meter.MeterSettingChangedHandler(this.OnMeterSettingsChanged);
			// 
			// meter2
			// 
			this.meter2.Active = true;
			this.meter2.AllowDrop = true;
			this.meter2.AnalogRange = RaltaLia.Windows.Forms.Meter.Range.Range7;
			this.meter2.AnalogValue = 0;
			this.meter2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.meter2.Clipping = false;
			this.meter2.Description = "PQS1 (E1,I1)";
			this.meter2.DigitalValMax = 9999;
			this.meter2.DigitalValMin = -9999;
			this.meter2.DisplayState = RaltaLia.Windows.Forms.DisplayState.ReadWrite;
			this.meter2.DisplayType = RaltaLia.Windows.Forms.DeviceType.Train3ph;
			this.meter2.IsEditable = true;
			this.meter2.IsMeteringEms = false;
			this.meter2.Location = new System.Drawing.Point(129, 51);
			this.meter2.MeterFunction = "lvButton1";
			this.meter2.MeterName = "S2";
			this.meter2.MeterType = null;
			this.meter2.Name = "meter2";
			this.meter2.Precision = "#0.0";
			this.meter2.Size = new System.Drawing.Size(117, 109);
			this.meter2.TabIndex = 3;
			this.meter2.Value = 0;
			this.meter2.MeterSettingChanged += new RaltaLia.Windows.Forms.Meter.MeterSettingChangedHandler(this.OnMeterSettingsChanged);
			// 
			// meter1
			// 
			this.meter1.Active = true;
			this.meter1.AllowDrop = true;
			this.meter1.AnalogRange = RaltaLia.Windows.Forms.Meter.Range.Range7;
			this.meter1.AnalogValue = 0;
			this.meter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.meter1.Clipping = false;
			this.meter1.Description = "PQS1 (E1,I1)";
			this.meter1.DigitalValMax = 9999;
			this.meter1.DigitalValMin = -9999;
			this.meter1.DisplayState = RaltaLia.Windows.Forms.DisplayState.ReadWrite;
			this.meter1.DisplayType = RaltaLia.Windows.Forms.DeviceType.Train3ph;
			this.meter1.IsEditable = true;
			this.meter1.IsMeteringEms = false;
			this.meter1.Location = new System.Drawing.Point(6, 51);
			this.meter1.MeterFunction = "lvButton1";
			this.meter1.MeterName = "S1";
			this.meter1.MeterType = null;
			this.meter1.Name = "meter1";
			this.meter1.Precision = "#0.0";
			this.meter1.Size = new System.Drawing.Size(117, 109);
			this.meter1.TabIndex = 2;
			this.meter1.Value = 0;
			this.meter1.MeterSettingChanged += new RaltaLia.Windows.Forms.Meter.MeterSettingChangedHandler(this.OnMeterSettingsChanged);
			// 
			// contRefreshButton
			// 
			this.contRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.contRefreshButton.Appearance = System.Windows.Forms.Appearance.Button;
			this.contRefreshButton.Image = ((System.Drawing.Image)(resources.GetObject("contRefreshButton.Image")));
			this.contRefreshButton.Location = new System.Drawing.Point(30, 22);
			this.contRefreshButton.Margin = new System.Windows.Forms.Padding(0);
			this.contRefreshButton.Name = "contRefreshButton";
			this.contRefreshButton.Size = new System.Drawing.Size(24, 23);
			this.contRefreshButton.TabIndex = 1;
			this.contRefreshButton.Tag = "View.ContinuousRefresh";
			this.contRefreshButton.UseVisualStyleBackColor = true;
			this.contRefreshButton.Click += new System.EventHandler(this.OnContRefreshClick);
			// 
			// refreshButton
			// 
			this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.refreshButton.Appearance = System.Windows.Forms.Appearance.Button;
			this.refreshButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshButton.Image")));
			this.refreshButton.Location = new System.Drawing.Point(6, 22);
			this.refreshButton.Margin = new System.Windows.Forms.Padding(0);
			this.refreshButton.Name = "refreshButton";
			this.refreshButton.Size = new System.Drawing.Size(24, 23);
			this.refreshButton.TabIndex = 0;
			this.refreshButton.Tag = "View.Refresh";
			this.refreshButton.UseVisualStyleBackColor = true;
			this.refreshButton.Click += new System.EventHandler(this.OnRefreshClick);
			// 
			// firstKnobGrpBox
			// 
			this.firstKnobGrpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.firstKnobGrpBox.Controls.Add(this.firstKnobButton);
			this.firstKnobGrpBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.firstKnobGrpBox.Location = new System.Drawing.Point(10, 7);
			this.firstKnobGrpBox.Name = "firstKnobGrpBox";
			this.firstKnobGrpBox.Size = new System.Drawing.Size(105, 170);
			this.firstKnobGrpBox.TabIndex = 6;
			this.firstKnobGrpBox.TabStop = false;
			this.firstKnobGrpBox.Text = "Switching Frequency";
			// 
			// firstKnobButton
			// 
			this.firstKnobButton.DragType = RaltaLia.Windows.Forms.DragType.CircularDrag;
			this.firstKnobButton.FineStep = 10F;
			this.firstKnobButton.ForeColor = System.Drawing.Color.White;
			this.firstKnobButton.Invert = false;
			this.firstKnobButton.Location = new System.Drawing.Point(6, 28);
			this.firstKnobButton.MaxAngle = 330;
			this.firstKnobButton.MaxText = "20000";
			this.firstKnobButton.MaxValue = 20000F;
			this.firstKnobButton.MinAngle = 30;
			this.firstKnobButton.MinText = "100";
			this.firstKnobButton.MinValue = 100F;
			this.firstKnobButton.Name = "firstKnobButton";
			this.firstKnobButton.Radius = 50F;
			this.firstKnobButton.ShowArrows = true;
			this.mHelpProvider.SetShowHelp(this.firstKnobButton, false);
			this.firstKnobButton.Size = new System.Drawing.Size(95, 136);
			this.firstKnobButton.TabIndex = 3;
			this.firstKnobButton.TextFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.firstKnobButton.ThickMarkDegre = 30F;
			this.firstKnobButton.ThickMarkVisible = true;
			this.firstKnobButton.Value = 10000F;
			this.firstKnobButton.ValueChanged += new RaltaLia.Windows.Forms.KnobButtonChanged(this.OnFirstKnobButtonMovement);
			// 
			// buttonStartStop
			// 
			this.buttonStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonStartStop.Appearance = System.Windows.Forms.Appearance.Button;
			this.buttonStartStop.Location = new System.Drawing.Point(149, 71);
			this.buttonStartStop.Name = "buttonStartStop";
			this.buttonStartStop.Size = new System.Drawing.Size(41, 41);
			this.buttonStartStop.TabIndex = 8;
			this.buttonStartStop.UseVisualStyleBackColor = true;
			this.buttonStartStop.Click += new System.EventHandler(this.OnButtonStartStop);
			// 
			// secondKnobGrpBox
			// 
			this.secondKnobGrpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.secondKnobGrpBox.Controls.Add(this.secondKnobButton);
			this.secondKnobGrpBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.secondKnobGrpBox.Location = new System.Drawing.Point(202, 7);
			this.secondKnobGrpBox.Name = "secondKnobGrpBox";
			this.secondKnobGrpBox.Size = new System.Drawing.Size(105, 170);
			this.secondKnobGrpBox.TabIndex = 15;
			this.secondKnobGrpBox.TabStop = false;
			this.secondKnobGrpBox.Text = "Switching Frequency";
			// 
			// secondKnobButton
			// 
			this.secondKnobButton.DragType = RaltaLia.Windows.Forms.DragType.CircularDrag;
			this.secondKnobButton.FineStep = 10F;
			this.secondKnobButton.ForeColor = System.Drawing.Color.White;
			this.secondKnobButton.Invert = false;
			this.secondKnobButton.Location = new System.Drawing.Point(6, 28);
			this.secondKnobButton.MaxAngle = 330;
			this.secondKnobButton.MaxText = "20000";
			this.secondKnobButton.MaxValue = 20000F;
			this.secondKnobButton.MinAngle = 30;
			this.secondKnobButton.MinText = "100";
			this.secondKnobButton.MinValue = 100F;
			this.secondKnobButton.Name = "secondKnobButton";
			this.secondKnobButton.Radius = 50F;
			this.secondKnobButton.ShowArrows = true;
			this.mHelpProvider.SetShowHelp(this.secondKnobButton, false);
			this.secondKnobButton.Size = new System.Drawing.Size(95, 136);
			this.secondKnobButton.TabIndex = 3;
			this.secondKnobButton.TextFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.secondKnobButton.ThickMarkDegre = 30F;
			this.secondKnobButton.ThickMarkVisible = true;
			this.secondKnobButton.Value = 10000F;
			this.secondKnobButton.ValueChanged += new RaltaLia.Windows.Forms.KnobButtonChanged(this.OnSecondKnobButtonMovement);
			// 
			// LVStatComGraphicPanel
			// 
			this.AllowEndUserDocking = false;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(1024, 189);
			this.CloseButton = false;
			this.ControlBox = false;
			this.Controls.Add(this.secondKnobGrpBox);
			this.Controls.Add(this.metersGroupBox);
			this.Controls.Add(this.labelStartStop);
			this.Controls.Add(this.buttonStartStop);
			this.Controls.Add(this.firstKnobGrpBox);
			this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVStatComGraphicPanel";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.OnLoad);
			this.metersGroupBox.ResumeLayout(false);
			this.firstKnobGrpBox.ResumeLayout(false);
			this.secondKnobGrpBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
