/*
 * Provides a dockable settings window that shows a Setting object in a property grid and lets the
 * mouse wheel step the selected value. The grid is empty until InitGrid is called, which
 * subscribes to the setting's refresh notification, translates the setting and selects it into the
 * grid. Translation events rebuild the tab caption from a resource string and the serial number
 * stored by SetSerialNumber, so that number should be set first. Closing only hides the window, so
 * the same instance can be shown again.
 */
using System;
using System.Windows.Forms;
using RaltaLia.Settings;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace RaltaLia.Instruments.LVStatCom
{
	public partial class LVStatComSettingsPanel : DockContent
	{
        protected string strRes = "";
        protected string strKey = "";
        private PropertyBag selectedBag = new PropertyBag();
        private string serialNumber = "";

        public LVStatComSettingsPanel(System.Reflection.Assembly assembly, string ressources, string key)
            : this()
        {
            strRes = ressources;
            strKey = key;

            // The title is looked up only when both the resource name and the key are non-empty;
            // otherwise the designer caption stays.
            if (strRes != "" && strKey != "")
            {
                this.Text = Setting.GetText(assembly, strRes, strKey);
            }
        }

		public LVStatComSettingsPanel()
		{
			InitializeComponent();
            // The form and the grid both send wheel events to one handler, so scrolling over
            // either of them steps the value.
            MouseWheel += new MouseEventHandler(OnMouseWheel);
            propertyGrid.MouseWheel += new MouseEventHandler(OnMouseWheel); 
		}

        public void InitGrid(Setting setting)
        {
            setting.RefreshNotification += new EventHandler(OnRefreshNotification);
            setting.Translate();
            propertyGrid.SelectedObject = setting;
            RefreshGrid();        
        }

        public void SetSerialNumber(string value)
        {
            serialNumber = value;
        }

        public override void OnTranslate(object paramSender, EventArgs paramEvent)
        {
            base.OnTranslate(paramSender, paramEvent);
            TabText = global::RaltaLia.Instruments.LVStatCom.Resources.Translation.Strings.LKEY_126 + " - " + serialNumber;
            Translate();
        }

        public void Translate()
        {
            if (strRes != "" && strKey != "")
            {
                this.Text = Setting.GetText(GetType().Assembly, strRes, strKey);
            }

            if (propertyGrid.SelectedObject is Setting)
                ((Setting)propertyGrid.SelectedObject).Translate();
        }

        public void RefreshGrid()
        {
            LVThreadSafe.Refresh(propertyGrid);
        }

        public LVStatComSettings Settings
        {
            get
            {
                // The cast throws if the main form is of another type, and null is returned only
                // when no main form is set.
                LVStatComModuleForm moduleForm = (LVStatComModuleForm)LVStatCom.GetApp().MainForm;
                if (moduleForm != null)
                {
                    return moduleForm.SettingsStatCom;
                }
                return null;
            }
        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            Hide();
            // Cancelling the close keeps the hidden panel alive for reuse.
            e.Cancel = true;
        }

        private void OnMouseWheel(object sender, MouseEventArgs e)
        {
            int nWheelDirection = 0;
            int nMouseX = 0;
            int nMouseY = 0;
            bool bControlPressed = false;

            if (!IsDisposed)
            {
                // There must be a selected object
                if (propertyGrid.SelectedObject == null)
                    return;

                // It must be a valid property
                if ((propertyGrid.SelectedGridItem.PropertyDescriptor != null) &&
                    (typeof(Setting).IsInstanceOfType(propertyGrid.SelectedObject)))
                {
                    // The modifier is looked up by the selected property's name, so the step
                    // converter acts on that setting.
                    SettingModifier ms = ((Setting)propertyGrid.SelectedObject)[propertyGrid.SelectedGridItem.PropertyDescriptor.Name];

                    // The type converter must be the one we need
                    if (ms.TypeConverter.GetInterface("IStepConverter") != null)
                    {
                        // One wheel notch is 120 units: a Delta of 240 gives 2 steps, -120 gives
                        // -1, and a partial 60 truncates to 0.
                        nWheelDirection = (int)(e.Delta / 120.0f);
                        nMouseX = e.X;
                        nMouseY = e.Y;

                        // The setting must not the read only      
                        if (!ms.ReadOnly)
                        {
                            // This is an exact comparison, so Ctrl alone counts but Ctrl+Shift
                            // does not.
                            bControlPressed = (Control.ModifierKeys == Keys.Control);
                            ((IStepConverter)ms.Converter).MouseWheel(nWheelDirection, nMouseX, nMouseY, bControlPressed, ms);
                            RefreshGrid(); 
                        }
                    }
                }
            }
        }

        private void OnRefreshNotification(object sender, EventArgs e)
        {
            RefreshGrid();
        }

        private void OnShown(object sender, EventArgs e)
        {
            propertyGrid.SetSpitterTo(265);
        }
	}
}
