/*
 * Main StatCom window: it hosts docking panels for settings, meters, a diagram and a SCADA view,
 * tracks one controller module's connection state, and exports meter and setting records as table
 * rows. The constructor builds the settings, meter panel and a 500 ms refresh timer. OnLoad then
 * fetches the controller, builds the diagram and SCADA panels, opens the StatCom and calls the
 * Initialize override. While the timer runs, each tick writes a "Refresh" or "RefreshScadaMeters"
 * setting, depending on which view is active. OnClosing stops the timer, sets StartStop to Stop,
 * saves all settings and closes the StatCom.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Globalization;
using RaltaLia;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using RaltaLia.AcqInterfaces;
using RaltaLia.Localization;
using RaltaLia.Instruments.LVStatCom.Resources.Translation;
using WeifenLuo.WinFormsUI.Docking;

using RaltaLia.LVDacEms.LVEmsCommon;
using LVEmsCommon = RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// Main window of the StatCom instrument.
	/// </summary>
	public class LVStatComModuleForm : RaltaLia.Windows.GuiComponents.LVModuleForm, ITranslatableContainer
	{
        #region Delegates

        /// <summary>
        /// SetConnectionState wraps itself in this delegate to re-run on the UI thread through
        /// Invoke when it is called from another thread.
        /// </summary>
        public delegate void SetConnectionStateThreadSafe(string sn, LVEmsGlobal.ConnectionState state);

        /// <summary>
        /// GetConnectionState wraps itself in this delegate to read the state on the UI thread;
        /// Invoke returns an object, which the caller casts back.
        /// </summary>
        public delegate LVEmsGlobal.ConnectionState GetConnectionStateThreadSafe();

		#endregion

		#region Fields

		/// <summary>
		/// ShowScada saves the settings panel's dock state here before it auto-hides the panel, and
		/// ShowNormal restores it.
		/// </summary>
		private DockState settingsDockState = DockState.DockRight;
        /// <summary>
        /// Created by Initialize, which binds its grid to the settings object.
        /// </summary>
        protected LVStatComSettingsPanel settingsPanel;
        /// <summary>
        /// Holds the three meters and the continuous-refresh button; built in the constructor and
        /// shown as a document in dockPanelMeters.
        /// </summary>
        protected LVStatComGraphicPanel statComGraphic;
        /// <summary>
        /// Changes to StatComType and StartStop are routed to OnSettingsChanged; WriteSetting is
        /// called with command names such as "Refresh".
        /// </summary>
        private LVStatComSettings settings;

        //Forms
        private LVStatComConnectionsForm connectionsForm;
        private LVStatComSchematicForm schematicForm;
        private LVStatComControllerForm controllerForm;

        /// <summary>
        /// Normal-view document; created in OnLoad, so it is null before the form loads.
        /// </summary>
        private LVStatComDiagramPanel diagramPanel;
        /// <summary>
        /// SCADA-view document; created in OnLoad but shown only by ShowScada.
        /// </summary>
        private LVStatComScadaPanel scadaPanel;

        /// <summary>
        /// Index of the controller instance in the acquisition factory. OnLoad and OnClosing use it
        /// to fetch moduleEms, and it stays 0 until SetModule9063Index changes it.
        /// </summary>
        private int module9063Index;

        /// <summary>
        /// True from ShowScada until ShowNormal; it decides where UpdateData sends values and which
        /// setting each refresh tick writes.
        /// </summary>
        private bool scadaView;

        /// <summary>
        /// Set by SetModule9063Index; SetConnectionState ignores any report whose serial number
        /// differs from this one.
        /// </summary>
        private string serialNumber = "";

        /// <summary>
        /// Last state accepted by SetConnectionState for this form's serial number.
        /// </summary>
        private LVEmsGlobal.ConnectionState connectionState;
        /// <summary>
        /// A System.Timers.Timer with no synchronizing object raises Elapsed on a thread-pool
        /// thread, so OnRefreshTick runs off the UI thread.
        /// </summary>
        private System.Timers.Timer timerRefresh;

        /// <summary>
        /// Assigned in OnLoad and fetched again in OnClosing; Initialize and RaiseError call it, so
        /// they depend on OnLoad having run.
        /// </summary>
        private LVEmsCommon.IEmsDaiController moduleEms;

        #endregion

        #region Constructors

        /// <summary>
		/// Constructor for the LVStatComModuleForm class
		/// </summary>
        public LVStatComModuleForm(IntPtr hParent)
		{
            // Must run first: it creates languageProvider and mainMenu, which the next statements
            // use.
            InitializeComponent();
            settings = new LVStatComSettings();

            // Keep track of this PropertyProvider instance
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, languageProvider);

            // Make LVModuleMenu raise Click events
            mainMenu.EnableItemEvents();
            // Only these two settings are subscribed, so OnSettingsChanged only sees their names.
            settings["StatComType"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
            settings["StartStop"].SettingsChanged += new SettingsHandler(OnSettingsChanged);

            // Calls the base class version directly; the override in this class needs moduleEms,
            // so it is called from OnLoad instead.
            base.Initialize();

            // Makes hParent the owner window of this form; releaseParent sets the owner back to
            // zero.
            Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, hParent);

            statComGraphic = new LVStatComGraphicPanel();
            statComGraphic.DockAreas = DockAreas.Document;
            statComGraphic.Show(dockPanelMeters, DockState.Document);
            // The timer is only configured here; StartContinuousRefresh starts it and
            // StopContinuousRefresh stops it.
            timerRefresh = new System.Timers.Timer();
            timerRefresh.Interval = 500;
			timerRefresh.Elapsed += new System.Timers.ElapsedEventHandler(OnRefreshTick);
            
            // These two handlers adjust the window's z-order each time the form gains or loses
            // focus.
            this.Activated += new EventHandler(LVStatComModuleForm_Activated);
            this.Deactivate += new EventHandler(LVStatComModuleForm_Deactivate);
		}

		#endregion

		#region Public Methods

        /// <summary>
        /// Sets the culture of the Strings resources first, then switches the shared language,
        /// which presumably leads to OnTranslate.
        /// </summary>
        public void Translate(string language)
        {
            Strings.Culture = CultureInfo.CreateSpecificCulture(language);
            LVLanguage.SetLanguage(language);
        }

        /// <summary>
        /// Called when the controls in the form must be updated as a result of a translation process
        /// having executed.
        /// </summary>
        public override void OnTranslate(object sender, EventArgs e)
        {
            // Translate the base components
            base.OnTranslate(sender, e);

            // Sets this form  title 
            Type t = typeof(Strings);
            // The form title comes from resource key LKEY_102 and is set through a thread-safe
            // helper.
            LVThreadSafe.SetPropertyFromResKey(this, t, "LKEY_102", "Text", null);
        }

        /// <summary>
        /// Gets an instance of a ResourceManager for the XML strings files of this user control.
        /// </summary>
        /// <returns>An instance of a ResourceManager.</returns>
        public ResourceManager GetRessMgr()
        {
            // Returns the translation resource manager for this assembly, not for the caller's.
            return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }

		#endregion

		#region Properties

		public LVStatComSettingsPanel StatComSettingsPanel
		{
			get{return settingsPanel;}
		}

        public LVStatComSettings SettingsStatCom
		{
            get { return settings; }
		}

        public LVStatComGraphicPanel StatComGraphicPanel
		{
            get { return statComGraphic; }
		}

        /// <summary>
        /// These dialogs are created at the end of OnLoad, so the getters return null before the
        /// form loads.
        /// </summary>
        public LVStatComConnectionsForm ConnectionsForm
        {
            get { return connectionsForm; }
        }

        public LVStatComSchematicForm SchematicForm
        {
            get { return schematicForm; }
        }

        public LVStatComControllerForm ControllerForm
        {
            get { return controllerForm; }
        }

        public LVStatComDiagramPanel DiagramPanel
        {
            get { return diagramPanel; }
        }

        public LVStatComScadaPanel ScadaPanel
        {
            get { return scadaPanel; }
        }

		#endregion

        #region Interface

        /// <summary>
        /// Clears the owner window that the constructor set from hParent.
        /// </summary>
        public void releaseParent()
        {
            Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, (IntPtr)0);
        }

        /// <summary>
        /// Builds one header record for each visible meter and setting. GetTableData uses the same
        /// checks in the same order, so rows and headers stay aligned. For example, with Meter2 and
        /// VacRefCommand hidden, both lists hold four entries.
        /// </summary>
        public void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting)
        {
            LVRecordSetting recordSetting;

            instrument = LVStatCom.GetApp().GetType().Name;
            instrumentName = Strings.LKEY_120;

            // The caller's list is reused, so stale records are cleared first.
            setting.Clear();

            // A meter's label is "MeterName: Description"; GetTableData builds the same text so
            // both lists match.
            if (statComGraphic.Meter1.Visible)
            {
                recordSetting = new LVRecordSetting(instrument, statComGraphic.Meter1.MeterName + ": " + statComGraphic.Meter1.Description, statComGraphic.Meter1.Modes.CurrentUnits.CurrentSingleUnit, "");
                setting.Add(recordSetting);
            }

            if (statComGraphic.Meter2.Visible)
            {
                recordSetting = new LVRecordSetting(instrument, statComGraphic.Meter2.MeterName + ": " + statComGraphic.Meter2.Description, statComGraphic.Meter2.Modes.CurrentUnits.CurrentSingleUnit, "");
                setting.Add(recordSetting);
            }

            if (statComGraphic.Meter3.Visible)
            {
                recordSetting = new LVRecordSetting(instrument, statComGraphic.Meter3.MeterName + ": " + statComGraphic.Meter3.Description, statComGraphic.Meter3.Modes.CurrentUnits.CurrentSingleUnit, "");
                setting.Add(recordSetting);
            }

            if (settings["VdcRefCommand"].Visible)
            {
                // The units are fixed here: volts for both reference commands and degrees for
                // PhaseAjuster.
                recordSetting = new LVRecordSetting(instrument, settings["VdcRefCommand"].DisplayName, "V", "");
                setting.Add(recordSetting);
            }

            if (settings["VacRefCommand"].Visible)
            {
                recordSetting = new LVRecordSetting(instrument, settings["VacRefCommand"].DisplayName, "V", "");
                setting.Add(recordSetting);
            }

            if (settings["PhaseAjuster"].Visible)
            {
                recordSetting = new LVRecordSetting(instrument, settings["PhaseAjuster"].DisplayName, "˚", "");
                setting.Add(recordSetting);
            }

            return;
        }

        /// <summary>
        /// Fills the caller's list with the current values, in the same order and under the same
        /// visibility checks as GetTableSetting.
        /// </summary>
        public void GetTableData(ref ArrayList data)
        {
            data.Clear();

            if (statComGraphic.Meter1.Visible)
            {
                Meter currmeter = statComGraphic.Meter1;
                string str = currmeter.Precision;
                // The value is formatted with the meter's Precision string and parsed back by
                // AddRecord, so the float is rounded. For example, 12.345 with precision "F1"
                // gives "12.3" and then 12.3f.
                AddRecord(ref data, currmeter.MeterName + ": " + currmeter.Description, currmeter.Value.ToString(str));
            }

            if (statComGraphic.Meter2.Visible)
            {
                Meter currmeter = statComGraphic.Meter2;
                string str = currmeter.Precision;
                AddRecord(ref data, currmeter.MeterName + ": " + currmeter.Description, currmeter.Value.ToString(str));
            }

            if (statComGraphic.Meter3.Visible)
            {
                Meter currmeter = statComGraphic.Meter3;
                string str = currmeter.Precision;
                AddRecord(ref data, currmeter.MeterName + ": " + currmeter.Description, currmeter.Value.ToString(str));
            }

            if (settings["VdcRefCommand"].Visible)
            {
                AddRecord(ref data, settings["VdcRefCommand"].DisplayName, settings["VdcRefCommand"].Value.ToString());
            }

            if (settings["VacRefCommand"].Visible)
            {
                AddRecord(ref data, settings["VacRefCommand"].DisplayName, settings["VacRefCommand"].Value.ToString());
            }

            if (settings["PhaseAjuster"].Visible)
            {
                AddRecord(ref data, settings["PhaseAjuster"].DisplayName, settings["PhaseAjuster"].Value.ToString());
            }
        }

        /// <summary>
        /// Sends live values to whichever view is active; scadaView decides which.
        /// </summary>
        public void UpdateData(float[] data)
        {
            if (scadaView)
            {
                scadaPanel.SetMeterData(data);
            }
            else
            {
                statComGraphic.SetMeterData(data);
            }
        }

        public void UpdateDataScada(float[] data)
        {
            // Always goes to the SCADA panel, whatever view is active.
            scadaPanel.SetMeterDataScada(data);
        }

        public void OnMeterToolbarButton(string id)
        {
            // Toolbar buttons share the menu command ids, so both go through ProcessCommand.
            ProcessCommand(id);
        }

        public void StopStatCom()
        {
            // Stopping is requested by assigning the StartStop setting; OnSettingsChanged does
            // nothing for StartStop.
            settings["StartStop"].Value = StartStopStatus.Stop;
        }

        public void SetACNetwork(LVEmsGlobal.ACNetwork network)
        {
            // Uses the settings of the application's main form; this is the same object as
            // this.settings only when this form is the main form.
            LVStatComSettings statComSettings = (((LVStatComModuleForm)LVStatCom.GetApp().MainForm).SettingsStatCom);

            statComSettings.SetACNetwork(network);
            this.Refresh();
        }

        #endregion

        #region Public

        /// <summary>
        /// Fetches the controller at the given index, shows its serial number and a connected
        /// status, and passes the index on to the settings. It does not replace moduleEms, which
        /// keeps the instance fetched in OnLoad.
        /// </summary>
        public void SetModule9063Index(int index)
        {
            LVStatComSettings statComSettings = (((LVStatComModuleForm)LVStatCom.GetApp().MainForm).SettingsStatCom);

            LVModule moduleApp = LVStatCom.GetApp().Module;
            LVEmsCommon.IEmsDaiController m9063 = (LVEmsCommon.IEmsDaiController)moduleApp.AcqFactory.GetMultiInstanceOf(typeof(LVEmsCommon.IEmsDaiController), index);

            module9063Index = index;

            serialNumber = m9063.GetModuleSerialNumber();
            // serialNumber is stored first, because SetConnectionState compares against it.
            toolStripStatusLabelSerialNumber.Text = Strings.SerialNumberPrefix + serialNumber;

            toolStripStatusLabelConnectState.Text = Strings.StateConnected;
            toolStripStatusLabelConnectState.ForeColor = Color.Black;

            statComSettings.SetModule9063Index(module9063Index);
        }

        public void SetConnectionState(string sn, LVEmsGlobal.ConnectionState state)
        {
            // When called off the UI thread, the method calls itself again through Invoke with the
            // arguments packed as (sn, state); Invoke blocks until the UI thread has run it.
            if (InvokeRequired)
            {
                SetConnectionStateThreadSafe dl = new SetConnectionStateThreadSafe(this.SetConnectionState);
                object[] args = new object[2];
                args[0] = sn;
                args[1] = state;
                Invoke(dl, args);
            }
            else
            {
                // Reports for other modules' serial numbers are dropped without changing anything.
                if (serialNumber == sn)
                {
                    connectionState = state;

                    // Any state other than Connexion_OK is shown as unconnected in red.
                    if (state == LVEmsGlobal.ConnectionState.Connexion_OK)
                    {
                        toolStripStatusLabelConnectState.Text = Strings.StateConnected;
                        toolStripStatusLabelConnectState.ForeColor = Color.Black;
                    }
                    else
                    {
                        toolStripStatusLabelConnectState.Text = Strings.StateUnconnected;
                        toolStripStatusLabelConnectState.ForeColor = Color.Red;
                    }
                }
            }
        }

        public LVEmsGlobal.ConnectionState GetConnectionState()
        {
            if (InvokeRequired)
            {
                // Invoke blocks and returns the value read on the UI thread.
                return (LVEmsGlobal.ConnectionState)Invoke(new GetConnectionStateThreadSafe(this.GetConnectionState), new object[] { });
            }
            else
            {
                return connectionState;
            }
        }

        /// <summary>
        /// This method is called when a connection is lost.
        /// It flags the function as changed and stops the StatCom.
        /// </summary>
        public void ReconnectStatCom()
        {
            // Sets FctChanged before requesting Stop, so the function is marked changed when the
            // stop is handled.
            SettingsStatCom.FctChanged = true;
            settings["StartStop"].Value = StartStopStatus.Stop;
        }

        public void AvailablePackages(int[] packages9063, int packages8960)
        {
            // Only the 9063 package list is passed on to the settings.
            SettingsStatCom.SetPackages(packages9063);
        }

        public void RaiseError(LVEmsGlobal.ErrorType error)
        {
            // Forwards the error to the controller fetched in OnLoad.
            moduleEms.SetErrorType9063(error);
        }

        #endregion

        /// <summary>
        /// Updates the dual index in the settings and in the module, then restarts the worker
        /// threads that match the current view. It stops the other view's threads before starting
        /// the matching ones.
        /// </summary>
        public void SetModule9063DualIndex(int index)
        {
            LVStatComModule moduleStatCom = LVStatCom.GetApp().Module;

            settings.SetModule9063DualIndex(index);
            moduleStatCom.SetModule9063DualIndex(index);

            if (scadaView)
            {
              moduleStatCom.StopThreads();
              moduleStatCom.StartThreadsScada();
            }
            else
            {
              moduleStatCom.StopThreadsScada();
              moduleStatCom.StartThreads();
            }
        }

        /// <summary>
        /// Switches to the SCADA view: it hides the diagram and meters, auto-hides the settings
        /// panel and shows the SCADA panel as the document.
        /// </summary>
        public void ShowScada()
        {
            diagramPanel.Hide();
            dockPanelMeters.Hide();
            // Must be saved before the next line changes it, or ShowNormal would restore the
            // auto-hide state.
            settingsDockState = settingsPanel.DockState;

            settingsPanel.DockState = DockState.DockRightAutoHide;

            // The diagram is updated before the panel is shown.
            scadaPanel.UpdateDiagram();
            scadaPanel.Show(dockPanel, DockState.Document);

            // Must be set before SelectStartOrStopMeter, which starts continuous refresh only when
            // scadaView is true.
            scadaView = true;
            
            settings.WriteSetting("ScadaView");
            SelectStartOrStopMeter();
        }

        /// <summary>
        /// Restores the normal layout. Because scadaView is false, SelectStartOrStopMeter does
        /// nothing here, so the timer keeps whatever state it had.
        /// </summary>
        public void ShowNormal()
        {
            scadaPanel.Hide();
            diagramPanel.Show(dockPanel, DockState.Document);
            dockPanelMeters.Show();
            // settingsPanel is null until Initialize has run.
            if (settingsPanel != null)
            {
                settingsPanel.DockState = settingsDockState;
            }
            
            scadaView = false;

            // Repositions the knobs and meters after dockPanelMeters is shown again.
            statComGraphic.UpdateKnobsAndMetersPosition();
            settings.WriteSetting("NormalView");
            SelectStartOrStopMeter();
        }

        #region overrides

        /// <summary>
        /// Destructor for the LVStatComModuleForm class.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only designer components are disposed here; the timer and the docking panels are not
            // in that container.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Protected

        /// <summary>
        /// A StatComType change starts continuous refresh; a StartStop change returns without
        /// action.
        /// </summary>
        protected void OnSettingsChanged(object sender, EventArgs args)
        {
            switch (((SettingEventArgs)args).Setting.Name)
            {
                case "StatComType":
                    {
                        StartContinuousRefresh();
                        return;
                    }

                case "StartStop":
                    {
                        return;
                    }
            }
        }         
        /// <summary>
        /// Initializes the docking panels
        /// </summary>
        protected override void Initialize()
        {
            // Runs from OnLoad after moduleEms is assigned, because the serial number is read from
            // it on the next line.
            settingsPanel = new LVStatComSettingsPanel();
            settingsPanel.SetSerialNumber(moduleEms.GetModuleSerialNumber());
            settingsPanel.DockAreas = DockAreas.Float     |
                                      DockAreas.DockLeft  | 
                                      DockAreas.DockRight |
                                      DockAreas.DockTop   |
                                      DockAreas.DockBottom;
            settingsPanel.InitGrid(settings);
            settingsPanel.Show(dockPanel, DockState.DockRight);
            // Sets the right dock area to 450 pixels, the width used when the settings panel is
            // docked right.
            dockPanel.DockRightPortion = 450;

            // Activates the meter panel after the settings panel is shown on the right.
            statComGraphic.Activate();
        }

        /// <summary>
		/// Processes all "Click" events that are raised by this form's menu items
		/// </summary>
        protected override void OnMenuItemClick(object sender, EventArgs e)
		{
			// The event args carry the menu item's id, as set by idProvider in
			// InitializeComponent.
			string id = ((LVModuleMenuEventArgs)e).Id;
			ProcessCommand(id);

			return;
		}

        /// <summary>
		/// Processes all "PopUp" events that are raised by this form's menu items
		/// </summary>
        protected override void OnMenuPopUp(object sender, EventArgs e)
        {
            // When the View menu opens, the Settings check mark is synced with whether the panel
            // is visible. ShowStatComSettingsPanel relies on that check mark to decide whether to
            // show or hide the panel.
            string id = ((LVModuleMenuEventArgs)e).Id;

            switch (id)
            {
                case "View":
                    settingsMenu.Checked = !StatComSettingsPanel.IsHidden;
                    break;
            }

            return;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Order matters: moduleEms must be fetched before OpenStatCom and Initialize, which both
        /// use it.
        /// </summary>
        private void OnLoad(object sender, System.EventArgs e)
        {
            LVModule moduleApp = LVStatCom.GetApp().Module;
            IFactory moduleFactory = moduleApp.AcqFactory;
            moduleEms = (LVEmsCommon.IEmsDaiController)moduleFactory.GetMultiInstanceOf(typeof(LVEmsCommon.IEmsDaiController), module9063Index);
            diagramPanel = new LVStatComDiagramPanel();
            diagramPanel.DockAreas = DockAreas.Document;
            diagramPanel.Show(dockPanel, DockState.Document);

            scadaPanel = new LVStatComScadaPanel();
            scadaPanel.DockAreas = DockAreas.Document;

            // The communication interface is opened before Initialize reads the serial number.
            moduleEms.OpenStatCom();

            Initialize();

            // The dialogs are created last; their getters return null until this point.
            connectionsForm = new LVStatComConnectionsForm();
            controllerForm = new LVStatComControllerForm();
            schematicForm = new LVStatComSchematicForm();
        }

        /// <summary>
        /// Closing event handler
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Continuous refresh ends with the window, so no refresh follows CloseStatCom.
            timerRefresh.Stop();
            // Takes the settings from the application's main form, as SetACNetwork does.
            LVStatComSettings moduleSettings = (((LVStatComModuleForm)LVStatCom.GetApp().MainForm).SettingsStatCom);
            LVModule moduleApp = LVStatCom.GetApp().Module;
            IFactory moduleFactory = moduleApp.AcqFactory;
            // Fetches the controller again with the current index, so the instance closed below
            // matches module9063Index.
            moduleEms = (LVEmsCommon.IEmsDaiController)moduleFactory.GetMultiInstanceOf(typeof(LVEmsCommon.IEmsDaiController), module9063Index);

            IntPtr parentWnd = LVStatCom.GetApp().GetWndParent();
            // Returns activation and focus to the parent window before this window goes away.
            Win32.SetActiveWindow(parentWnd.ToInt32());
            Win32.SetFocus(LVStatCom.GetApp().GetWndParent().ToInt32());
            // Stop is requested, then all settings are saved, then the StatCom is closed; this
            // order saves the stopped state.
            moduleSettings["StartStop"].Value = StartStopStatus.Stop;

            moduleSettings.WriteAllSettings();

            // Close the Communications Interface
            moduleEms.CloseStatCom();
        }

        /// <summary>
		/// Refreshes the meters
		/// </summary>
        private void OnRefreshTick(object sender, EventArgs e)
		{
			// Runs on a timer thread every 500 ms. The setting name selects which meters are
			// refreshed.
			if (scadaView)
			{
				settings.WriteSetting("RefreshScadaMeters");
			}
			else
			{
				settings.WriteSetting("Refresh");
			}
		}

        /// <summary>
		/// Carries out the designated command (according to the passed in command id)
		/// </summary>
		private void ProcessCommand(string id)
		{
            // Commands come from the menu and the meter toolbar with the same ids; unknown ids are
            // only traced.
            switch(id)
            {
                // File
                case "File.Close" : 
                    Close();
                    break;

                // View
                case "View.Settings" : 
                    ShowStatComSettingsPanel();
                    break;

                case "View.ZoomIn":
                    diagramPanel.ZoomIn();
                    break;

                case "View.ZoomOut":
                    diagramPanel.ZoomOut();
                    break;

                case "View.Refresh" : 
                    // Stops continuous refresh and then writes one refresh. For the StatCom3Ph
                    // type, StopContinuousRefresh writes a refresh too, so two are written.
                    StopContinuousRefresh();
                    settings.WriteSetting("Refresh");
                    break;

                case "View.ContinuousRefresh" : 
                    // The menu check mark reflects whether the timer runs, so this line toggles
                    // it.
                    if (viewContinuousRefreshMenu.Checked)
                    {
                        StopContinuousRefresh();
                    }
                    else
                    {
                        StartContinuousRefresh();
                    }
                    return;

                case "Help.Contents" : 
                    MessageBox.Show(Strings.LKEY_131, Strings.LKEY_130, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;

                default : 
                    Trace.WriteLine("OnMenuItemClick - Id de menu invalide : " + id);
                    break;
            }

			return;
		}

          /// <summary>
        /// Shows or hides the settings panel
        /// </summary>
        private void ShowStatComSettingsPanel()
        {
            // A checked menu means the panel is shown, so checked hides it. When settingsPanel is
            // null, a new panel is created.
            if (!settingsMenu.Checked)
            {
                if (settingsPanel == null)
                {
                    settingsPanel = new LVStatComSettingsPanel();
                }
                else
                {
                    settingsPanel.Show();
                }
            }
            else
            {
                settingsPanel.Hide();
            }

            return;
        }    

        /// <summary>
		/// Starts the refresh of meters
		/// </summary>
        private void StartContinuousRefresh()
		{
			// The menu check mark and the toolbar button are kept in step with the timer.
			viewContinuousRefreshMenu.Checked = true;
			statComGraphic.ContRefreshButton.Checked = true;
            
			timerRefresh.Start();

			return;
		}

        /// <summary>
		/// Stops the refresh of meters
		/// </summary>
        private void StopContinuousRefresh()
		{
            // The function type is read before stopping, to decide whether to send a final
            // refresh.
            LVEmsStatCom.FunctionType stateType = (LVEmsStatCom.FunctionType)settings["StatComType"].Value;
            
			timerRefresh.Stop();
			viewContinuousRefreshMenu.Checked = false;
			statComGraphic.ContRefreshButton.Checked = false;

			// The final refresh after stopping is sent only for the StatCom3Ph function type.
			if (stateType == LVEmsStatCom.FunctionType.StatCom3Ph)
			{
				settings.WriteSetting("Refresh");
			}

			return;
		}

        /// <summary>
        /// Parses the formatted text back into a float with the current culture; if parsing throws,
        /// the value is 0. For example, "abc" gives 0.
        /// </summary>
        private void AddRecord(ref ArrayList data, string text, string value)
        {
            // Records are tagged with the application type's name, as in GetTableSetting.
            string instrument = LVStatCom.GetApp().GetType().Name;
            LVRecordData recordData;

            float val;

            try
            {
                val = Convert.ToSingle(value);
            }
            catch
            {
                val = 0;
            }

            recordData = new LVRecordData(instrument, text, val);

            data.Add(recordData);
        }

        #endregion

        #region scada

        /// <summary>
        /// In SCADA view, continuous refresh is started; otherwise the timer is left as it is.
        /// </summary>
        private void SelectStartOrStopMeter()
        {
            if (scadaView)
            {
                StartContinuousRefresh();
            }
        }

        #endregion

        /// <summary>
        /// Modification for the always on top display.
        /// Ex: If on (Raltalia Win 5.1.0.12) or Training Tasks are resized, the StatCom must stay
        /// on top and keep the same size.
        /// </summary>
        private void LVStatComModuleForm_Activated(object sender, EventArgs e)
        {
            // On activation, the window is set not topmost; the NOSIZE and NOMOVE flags make the
            // 50, 50 and 0, 0 arguments ignored.
            Win32.SetWindowPos((uint)this.Handle, Win32.HWND_NOTOPMOST, 50, 50, 0, 0, Win32.SWP_SHOWWINDOW | Win32.SWP_NOSIZE | Win32.SWP_NOMOVE);
        }

        private void LVStatComModuleForm_Deactivate(object sender, EventArgs e)
        {
            // On deactivation, the window is made topmost and then not topmost at once, which
            // raises it above other windows without keeping it pinned. Size and position stay the
            // same.
            Win32.SetWindowPos((uint)this.Handle, Win32.HWND_TOPMOST, 50, 50, 0, 0, Win32.SWP_SHOWWINDOW | Win32.SWP_NOSIZE | Win32.SWP_NOMOVE);
            Win32.SetWindowPos((uint)this.Handle, Win32.HWND_NOTOPMOST, 50, 50, 0, 0, Win32.SWP_SHOWWINDOW | Win32.SWP_NOSIZE | Win32.SWP_NOMOVE);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Container for designer components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private RaltaLia.Windows.Forms.LVModuleMenu mainMenu;
        private System.Windows.Forms.MenuItem fileMenu;
        private System.Windows.Forms.MenuItem fileCloseMenu;
        private System.Windows.Forms.MenuItem viewMenu;
        private System.Windows.Forms.MenuItem settingsMenu;
        private System.Windows.Forms.MenuItem helpMenu;
        private System.Windows.Forms.MenuItem contentsMenu;
        private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;
        private RaltaLia.Windows.Forms.LVIdPropertyProvider idProvider;
        private System.Windows.Forms.MenuItem viewRefreshMenu;
        private System.Windows.Forms.MenuItem viewContinuousRefreshMenu;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSerialNumber;
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanelMeters;
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuZoomIn;
        private System.Windows.Forms.MenuItem menuZoomOut;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelConnectState;

        /// <summary>
        /// Designer layout: the menu ids used by ProcessCommand, translation keys for each item,
        /// two dock panels with identical skins (the main one filling the form and the meters one
        /// docked at the bottom) and a status strip holding the serial-number and connection
        /// labels.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin2 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin2 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient4 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient8 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient9 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient5 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient10 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient11 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient12 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient6 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient13 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient14 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LVStatComModuleForm));
            this.mainMenu = new RaltaLia.Windows.Forms.LVModuleMenu();
            this.idProvider = new RaltaLia.Windows.Forms.LVIdPropertyProvider(this.components);
            this.fileCloseMenu = new System.Windows.Forms.MenuItem();
            this.settingsMenu = new System.Windows.Forms.MenuItem();
            this.contentsMenu = new System.Windows.Forms.MenuItem();
            this.viewMenu = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuZoomIn = new System.Windows.Forms.MenuItem();
            this.menuZoomOut = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.viewRefreshMenu = new System.Windows.Forms.MenuItem();
            this.viewContinuousRefreshMenu = new System.Windows.Forms.MenuItem();
            this.fileMenu = new System.Windows.Forms.MenuItem();
            this.helpMenu = new System.Windows.Forms.MenuItem();
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelSerialNumber = new System.Windows.Forms.ToolStripStatusLabel();
            this.dockPanelMeters = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.toolStripStatusLabelConnectState = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.IdProvider = this.idProvider;
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenu,
            this.viewMenu,
            this.helpMenu});
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.fileCloseMenu, "File.Close");
            // 
            // fileCloseMenu
            // 
            this.fileCloseMenu.Index = 0;
            this.fileCloseMenu.Text = "&Close";
            this.languageProvider.SetTranslationID(this.fileCloseMenu, "LKEY_111");
            // 
            // settingsMenu
            // 
            this.settingsMenu.Checked = true;
            this.idProvider.SetId(this.settingsMenu, "View.Settings");
            this.settingsMenu.Index = 0;
            this.settingsMenu.Text = "&Settings";
            this.languageProvider.SetTranslationID(this.settingsMenu, "LKEY_113");
            // 
            // contentsMenu
            // 
            this.idProvider.SetId(this.contentsMenu, "Help.Contents");
            this.contentsMenu.Index = 0;
            this.contentsMenu.Text = "&Contents and Index...";
            this.languageProvider.SetTranslationID(this.contentsMenu, "LKEY_115");
            // 
            // viewMenu
            // 
            this.idProvider.SetId(this.viewMenu, "View");
            this.viewMenu.Index = 1;
            this.viewMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.settingsMenu,
            this.menuItem3,
            this.menuZoomIn,
            this.menuZoomOut,
            this.menuItem4,
            this.viewRefreshMenu,
            this.viewContinuousRefreshMenu});
            this.viewMenu.Text = "&View";
            this.languageProvider.SetTranslationID(this.viewMenu, "LKEY_112");
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "-";
            // 
            // menuZoomIn
            // 
            this.idProvider.SetId(this.menuZoomIn, "View.ZoomIn");
            this.menuZoomIn.Index = 2;
            this.menuZoomIn.Shortcut = System.Windows.Forms.Shortcut.CtrlIns;
            this.menuZoomIn.Text = "Zoom-In";
            this.languageProvider.SetTranslationID(this.menuZoomIn, "MenuZoomIn");
            // 
            // menuZoomOut
            // 
            this.idProvider.SetId(this.menuZoomOut, "View.ZoomOut");
            this.menuZoomOut.Index = 3;
            this.menuZoomOut.Shortcut = System.Windows.Forms.Shortcut.CtrlDel;
            this.menuZoomOut.Text = "Zoom-Out";
            this.languageProvider.SetTranslationID(this.menuZoomOut, "MenuZoomOut");
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 4;
            this.menuItem4.Text = "-";
            // 
            // viewRefreshMenu
            // 
            this.viewRefreshMenu.Enabled = false;
            this.idProvider.SetId(this.viewRefreshMenu, "View.Refresh");
            this.viewRefreshMenu.Index = 5;
            this.viewRefreshMenu.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.viewRefreshMenu.Text = "&Refresh";
            this.languageProvider.SetTranslationID(this.viewRefreshMenu, "MenuRefresh");
            // 
            // viewContinuousRefreshMenu
            // 
            this.viewContinuousRefreshMenu.Enabled = false;
            this.idProvider.SetId(this.viewContinuousRefreshMenu, "View.ContinuousRefresh");
            this.viewContinuousRefreshMenu.Index = 6;
            this.viewContinuousRefreshMenu.Shortcut = System.Windows.Forms.Shortcut.F6;
            this.viewContinuousRefreshMenu.Text = "&Continuous Refresh";
            this.languageProvider.SetTranslationID(this.viewContinuousRefreshMenu, "MenuContinuousRefresh");
            // 
            // fileMenu
            // 
            this.fileMenu.Index = 0;
            this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileCloseMenu});
            this.fileMenu.Text = "&File";
            this.languageProvider.SetTranslationID(this.fileMenu, "LKEY_110");
            // 
            // helpMenu
            // 
            this.helpMenu.Index = 2;
            this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.contentsMenu});
            this.helpMenu.Text = "&Help";
            this.languageProvider.SetTranslationID(this.helpMenu, "LKEY_114");
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelSerialNumber,
            this.toolStripStatusLabelConnectState});
            this.statusStrip.Location = new System.Drawing.Point(0, 542);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(854, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabelSerialNumber
            // 
            this.toolStripStatusLabelSerialNumber.Name = "toolStripStatusLabelSerialNumber";
            this.toolStripStatusLabelSerialNumber.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabelSerialNumber.Text = "toolStripStatusLabel1";
            // 
            // dockPanelMeters
            // 
            this.dockPanelMeters.ActiveAutoHideContent = null;
            this.dockPanelMeters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dockPanelMeters.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockPanelMeters.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanelMeters.DockTabStatusDocument = false;
            this.dockPanelMeters.DockTabStatusToolWindow = false;
            this.dockPanelMeters.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockPanelMeters.Location = new System.Drawing.Point(0, 352);
            this.dockPanelMeters.Name = "dockPanelMeters";
            this.dockPanelMeters.Size = new System.Drawing.Size(854, 190);
            dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = System.Drawing.SystemColors.Control;
            tabGradient1.StartColor = System.Drawing.SystemColors.Control;
            tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = System.Drawing.SystemColors.Control;
            tabGradient5.StartColor = System.Drawing.SystemColors.Control;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.Color.Transparent;
            tabGradient7.StartColor = System.Drawing.Color.Transparent;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanelMeters.Skin = dockPanelSkin1;
            this.dockPanelMeters.TabIndex = 4;
            // 
            // dockPanel
            // 
            this.dockPanel.ActiveAutoHideContent = null;
            this.dockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanel.DockTabStatusDocument = false;
            this.dockPanel.DockTabStatusToolWindow = false;
            this.dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockPanel.Location = new System.Drawing.Point(0, 0);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new System.Drawing.Size(854, 352);
            dockPanelGradient4.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient4.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin2.DockStripGradient = dockPanelGradient4;
            tabGradient8.EndColor = System.Drawing.SystemColors.Control;
            tabGradient8.StartColor = System.Drawing.SystemColors.Control;
            tabGradient8.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin2.TabGradient = tabGradient8;
            dockPanelSkin2.AutoHideStripSkin = autoHideStripSkin2;
            tabGradient9.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient9.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient9.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient2.ActiveTabGradient = tabGradient9;
            dockPanelGradient5.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient5.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient2.DockStripGradient = dockPanelGradient5;
            tabGradient10.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient10.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient10.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient2.InactiveTabGradient = tabGradient10;
            dockPaneStripSkin2.DocumentGradient = dockPaneStripGradient2;
            tabGradient11.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient11.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient11.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient11.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient2.ActiveCaptionGradient = tabGradient11;
            tabGradient12.EndColor = System.Drawing.SystemColors.Control;
            tabGradient12.StartColor = System.Drawing.SystemColors.Control;
            tabGradient12.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient2.ActiveTabGradient = tabGradient12;
            dockPanelGradient6.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient6.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient2.DockStripGradient = dockPanelGradient6;
            tabGradient13.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient13.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient13.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient13.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient2.InactiveCaptionGradient = tabGradient13;
            tabGradient14.EndColor = System.Drawing.Color.Transparent;
            tabGradient14.StartColor = System.Drawing.Color.Transparent;
            tabGradient14.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient2.InactiveTabGradient = tabGradient14;
            dockPaneStripSkin2.ToolWindowGradient = dockPaneStripToolWindowGradient2;
            dockPanelSkin2.DockPaneStripSkin = dockPaneStripSkin2;
            this.dockPanel.Skin = dockPanelSkin2;
            this.dockPanel.TabIndex = 5;
            // 
            // toolStripStatusLabelConnectState
            // 
            this.toolStripStatusLabelConnectState.Name = "toolStripStatusLabelConnectState";
            this.toolStripStatusLabelConnectState.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabelConnectState.Text = "toolStripStatusLabel1";
            // 
            // LVStatComModuleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(854, 564);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.dockPanelMeters);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.MinimumSize = new System.Drawing.Size(16, 415);
            this.Name = "LVStatComModuleForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "StatCom";
            this.languageProvider.SetTranslationID(this, "LKEY_120");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
