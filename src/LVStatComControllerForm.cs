using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using RaltaLia.Settings;
using RaltaLia.Instruments.LVStatCom.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// Window showing the controller of the current control mode.
	/// </summary>
	public class LVStatComControllerForm : LVForm
	{
		private LVStatComSettings settings;

		#region [Constructor]
		public LVStatComControllerForm()
		{
			InitializeComponent();

			// retrieve setting objects :
			settings = ((LVStatComModuleForm)((LVApp)LVStatCom.GetApp()).MainForm).SettingsStatCom;

			// initialize image :
			this.SelectImageFromCtrlMode();

			// register settings event handlers :
			settings["CtrlMode"].SettingsChanged += new SettingsHandler(OnSettingsChanged);
		}
		#endregion

		#region [Properties]

		/// <summary>
		/// Gets/Sets the image being displayed
		/// </summary>
		public Image Picture
		{
			get { return pictureDiagram.Image; }
			set { pictureDiagram.Image = value; }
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
		// DESCRIPTION  : keep form open during a closing event...
		//---------------------------------------------------------------------
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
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
			this.pictureDiagram = new RaltaLia.Windows.Forms.LVSmoothImage();
			((System.ComponentModel.ISupportInitialize)(this.pictureDiagram)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureDiagram
			// 
			this.pictureDiagram.BackColor = System.Drawing.SystemColors.Window;
			this.pictureDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureDiagram.Location = new System.Drawing.Point(0, 0);
			this.pictureDiagram.Name = "pictureDiagram";
			this.pictureDiagram.Size = new System.Drawing.Size(800, 340);
			this.pictureDiagram.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureDiagram.TabIndex = 0;
			this.pictureDiagram.TabStop = false;
			// 
			// LVStatComControllerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 340);
			this.Controls.Add(this.pictureDiagram);
			this.Name = "LVStatComControllerForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "LVStatComControllerForm";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.pictureDiagram)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private LVSmoothImage pictureDiagram;
	}
}
