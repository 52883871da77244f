using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.Windows.Forms;
using RaltaLia.Settings;
using RaltaLia.Acq;
using RaltaLia.Localization;
using RaltaLia.Instruments.LVStatCom.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;
using WeifenLuo.WinFormsUI.Docking;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Instruments.LVStatCom
{
	public class LVStatComSchematicForm : LVForm
	{
		private LVStatComSettings settings;
		private bool scadaView = false;

		#region [Constructor]
		public LVStatComSchematicForm()
		{
			// The designer must run first so pictureDiagram exists before the default Voltage
			// image is assigned.
			InitializeComponent();

			// initialize image :
			pictureDiagram.Image = Images.StatCom_Voltage_Scada_Schematic;

			// retrieve setting objects :
			settings = ((LVStatComModuleForm)LVStatCom.GetApp().MainForm).SettingsStatCom; 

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

		/// <summary>
		/// If True, ScadaView is on
		/// </summary>
		public bool ScadaView
		{
			set
			{
				this.scadaView = value;
				// Setting the flag first matters, since the image choice reads it; turning the
				// view off hides the window immediately.
				this.SelectImageFromStatComType();
			}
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
			LVThreadSafe.SetText(this, Strings.FormConnections);

			// update the image
			this.SelectImageFromStatComType();

			// Title and diagram are refreshed before the base handler runs, so the window follows
			// the new language.
			base.OnTranslate (paramSender, paramEvent);
		}

		//---------------------------------------------------------------------
		// NAME		: OnFormClosing
		// DESCRIPTION  : keep form open during a user closing event...
		//---------------------------------------------------------------------
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Cancelling the user's close and hiding keeps this single instance alive, so its
			// CtrlMode subscription and image stay valid and it can be shown again; skipping the
			// cancel would dispose the form while settings still hold its handler. Any other close
			// (application exit, system shutdown) goes through.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		/// <summary>
		/// Callback for setting modification events
		/// </summary>
		/// <param name="obj">Setting object</param>
		/// <param name="args">Contains the setting object</param>
		private void OnSettingsChanged(object obj, SettingEventArgs args)
		{ 
			switch (args.Setting.Name)
			{
				// Only CtrlMode changes redraw the diagram; the handler is attached to that one
				// setting, so other names fall through.
				case "CtrlMode" :
					// manage the schematic picture
					this.SelectImageFromStatComType();
					break;

				default:
					break;
			}
		}
		#endregion

		#region [Methodes]

		// sets image up front
		private void SelectImageFromStatComType()
		{
			// look for the type of config being used
			switch ((LVEmsStatCom.CtrlMode)settings["CtrlMode"].Value)
			{
				case LVEmsStatCom.CtrlMode.CtrlModeDCCO:
					// Outside the supervisory view the form is hidden rather than its picture
					// changed; any other control mode value matches no case and leaves the current
					// picture and visibility untouched.
					if (this.scadaView)
						this.Picture = Images.StatCom_Voltage_Scada_Schematic;
					else
						this.Hide();
					break;

				case LVEmsStatCom.CtrlMode.CtrlModeLGCO:
					if (this.scadaView)
						this.Picture = Images.StatCom_Var_Scada_Schematic;
					else
						this.Hide();
					break;
			}
		}
		#endregion


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
			// LVStatComSchematicForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 340);
			this.Controls.Add(this.pictureDiagram);
			this.Name = "LVStatComSchematicForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "LVStatComSchematicForm";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.pictureDiagram)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private LVSmoothImage pictureDiagram;
		private System.ComponentModel.IContainer components;
	}
}
