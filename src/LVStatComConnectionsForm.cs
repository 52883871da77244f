/*
 * Shows the StatCom connection diagram as a tool window. The picture follows the StatComType and
 * CtrlMode settings and the SCADA view flag. The constructor takes the settings from the running
 * app's main form and re-picks the image whenever either setting changes. A user close only hides
 * the window so it can be shown again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments.LVStatCom.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Settings;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// Description résumée de LVStatComConnectionsForm.
	/// </summary>
	public class LVStatComConnectionsForm : LVConnectionsForm
	{
		/// <summary>
		/// Needs the LVStatCom app already constructed with an LVStatComModuleForm as main form, or
		/// the cast and lookup fail.
		/// </summary>
		public LVStatComConnectionsForm()
		{
			this.InitializeComponent();
			base.PictureDiagram.Image = Images.StatCom_Voltage;
			this.settings = ((LVStatComModuleForm)LVStatCom.GetApp().MainForm).SettingsStatCom;
			this.settings["StatComType"].SettingsChanged += this.OnSettingsChanged;
			this.settings["CtrlMode"].SettingsChanged += this.OnSettingsChanged;
		}

		/// <summary>
		/// Write-only; setting it redraws at once.
		/// </summary>
		public bool ScadaView
		{
			set
			{
				this.scadaView = value;
				this.SelectImageFromStatComType();
			}
		}

		public override void OnTranslate(object paramSender, EventArgs paramEvent)
		{
			LVThreadSafe.SetText(this, Strings.FormConnections);
			this.SelectImageFromStatComType();
			base.OnTranslate(paramSender, paramEvent);
		}

		/// <summary>
		/// Other close reasons, such as application shutdown, let the form close normally.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				base.Hide();
			}
		}

		/// <summary>
		/// Both subscriptions share this handler, so the name check filters out any other setting
		/// that raises it.
		/// </summary>
		private void OnSettingsChanged(object obj, SettingEventArgs args)
		{
			if (args.Setting.Name == "StatComType" || args.Setting.Name == "CtrlMode")
			{
				this.SelectImageFromStatComType();
			}
		}

		/// <summary>
		/// Only StatCom3Ph with DCCO or LGCO control changes the picture. For example, StatCom3Ph
		/// with LGCO in SCADA view gives the Var SCADA facade, while any other type or mode keeps
		/// the current picture.
		/// </summary>
		private void SelectImageFromStatComType()
		{
			LVEmsStatCom.FunctionType functionType = (LVEmsStatCom.FunctionType)this.settings["StatComType"].Value;
			if (functionType == LVEmsStatCom.FunctionType.StatCom3Ph)
			{
				if ((LVEmsStatCom.CtrlMode)this.settings["CtrlMode"].Value == LVEmsStatCom.CtrlMode.CtrlModeDCCO)
				{
					if (this.scadaView)
					{
						base.Picture = Images.StatCom_Voltage_Scada_Facade;
						return;
					}
					base.Picture = Images.StatCom_Voltage_Facade;
					return;
				}
				else if ((LVEmsStatCom.CtrlMode)this.settings["CtrlMode"].Value == LVEmsStatCom.CtrlMode.CtrlModeLGCO)
				{
					if (this.scadaView)
					{
						base.Picture = Images.StatCom_Var_Scada_Facade;
						return;
					}
					base.Picture = Images.StatCom_Var_Facade;
				}
			}
		}
	
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(800, 340);
			base.Name = "LVStatComConnectionsForm";
			this.mHelpProvider.SetShowHelp(this, true);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.SizeGripStyle = SizeGripStyle.Hide;
			this.Text = "LVStatComConnectionsForm";
			base.TopMost = true;
			this.ResumeLayout(false);
		}

		private LVStatComSettings settings;

		private bool scadaView;

		private IContainer components;
	}
}
