using System;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using RaltaLia.Settings;
using RaltaLia.Instruments.LVStatCom.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// Window showing the controller of the current control mode in its picture.
	/// </summary>
	public class LVStatComControllerForm : LVConnectionsForm
	{
		private LVStatComSettings settings;

		#region [Constructor]
		public LVStatComControllerForm()
		{
			InitializeComponent();

			// retrieve setting objects :
			settings = ((LVStatComModuleForm)LVStatCom.GetApp().MainForm).SettingsStatCom;

			// initialize image :
			this.SelectImageFromCtrlMode();

			// register settings event handlers :
			settings["CtrlMode"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
		}
		#endregion

		#region [Event handlers]

		//---------------------------------------------------------------------
		// NAME		: OnTranslate
		// DESCRIPTION	: Event handler called when language has changed
		//---------------------------------------------------------------------
		public override void OnTranslate(object paramSender, System.EventArgs paramEvent)
		{
			// Change window title
			LVThreadSafe.SetText(this, Strings.FormController);

			// update the image
			this.SelectImageFromCtrlMode();

			base.OnTranslate(paramSender, paramEvent);
		}

		//---------------------------------------------------------------------
		// NAME		: OnFormClosing
		// DESCRIPTION  : keep form open during a user closing event...
		//---------------------------------------------------------------------
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		private void OnSettingsChanged(object obj, SettingEventArgs args)
		{
			this.SelectImageFromCtrlMode();
		}
		#endregion

		#region [Methodes]

		// sets image up front
		private void SelectImageFromCtrlMode()
		{
			switch ((LVEmsStatCom.CtrlMode)settings["CtrlMode"].Value)
			{
				case LVEmsStatCom.CtrlMode.CtrlModeDCCO:
					this.Picture = Images.StatCom_Voltage_Controller;
					break;

				case LVEmsStatCom.CtrlMode.CtrlModeLGCO:
					this.Picture = Images.StatCom_Var_Controller;
					break;
			}
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// LVStatComControllerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 340);
			this.Name = "LVStatComControllerForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "LVStatComControllerForm";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
