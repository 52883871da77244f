/*
 * Shows the SCADA diagram of the current control mode beside two groups of live values. The mode
 * is read again from the module form's CtrlMode setting on every use. SetMeterData and
 * SetMeterDataScada build the label texts on the calling thread and pass them to ShowValues, which
 * applies them on the panel's thread. OnTranslate translates the buttons and retitles the panel
 * through UpdateDiagram. The buttons switch the module form's schematic and connections windows
 * between the SCADA view and the normal view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using RaltaLia.Instruments.LVStatCom.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;
using WeifenLuo.WinFormsUI.Docking;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// SCADA view: the SCADA diagram of the current control mode with the live values of the
	/// StatCom and of the slave module, and the buttons to the schematic, the connections and
	/// back to the normal view.
	/// </summary>
	public class LVStatComScadaPanel : DockContent
	{
		#region [Constructor]
		public LVStatComScadaPanel()
		{
			InitializeComponent();
		}
		#endregion

		#region [Methodes]

		/// <summary>
		/// Shows the SCADA diagram and the title of the current control mode.
		/// </summary>
		public void UpdateDiagram()
		{
			// A mode other than these two leaves the image and tab text as they were, and Text
			// still copies the old TabText.
			switch (this.CtrlMode)
			{
				case LVEmsStatCom.CtrlMode.CtrlModeDCCO:
					pictureDiagram.Image = Images.StatCom_Voltage_Scada;
					this.TabText = Strings.ShowScadaView + " - " + Strings.TitleStatComVoltage;
					break;

				case LVEmsStatCom.CtrlMode.CtrlModeLGCO:
					pictureDiagram.Image = Images.StatCom_Var_Scada;
					this.TabText = Strings.ShowScadaView + " - " + Strings.TitleStatComVar;
					break;
			}
			this.Text = this.TabText;
		}

		/// <summary>
		/// StatCom frame, coded as LVStatComGraphicPanel.SetMeterData decodes it.
		/// </summary>
		public void SetMeterData(float[] data)
		{
			// Each raw value is offset and scaled, and at least three entries are needed. For
			// example, a raw 650 gives Id = (650 - 400) / 100 = 2.50 A, and a raw 9200 gives Vdc =
			// (9200 - 8000) / 10 = 120.0 V.
			this.ShowValues(new Label[] { labelId, labelIq, labelVdc }, new string[] {
				"Id = " + ((data[0] - 400) / 100).ToString("#0.00") + " A",
				"Iq = " + ((data[1] - 400) / 100).ToString("#0.00") + " A",
				"Vdc = " + ((data[2] - 8000) / 10).ToString("#0.0") + " V" });
		}

		/// <summary>
		/// Slave module values, as LVStatComDataScada.GetAllData gives them for the control mode.
		/// </summary>
		public void SetMeterDataScada(float[] data)
		{
			// Only the first value changes meaning with the mode: GetAllData already multiplied it
			// into Q in var control (LGCO), so only its label and unit differ here.
			string first = this.CtrlMode == LVEmsStatCom.CtrlMode.CtrlModeLGCO ?
				"Q = " + data[0].ToString("#0.0") + " var" : "Vac = " + data[0].ToString("#0.0") + " V";
			this.ShowValues(new Label[] { labelScada1, labelScada2, labelScada3 }, new string[] {
				first, "Iac = " + data[1].ToString("#0.00") + " A", "Vdc3 = " + data[2].ToString("#0.0") + " V" });
		}

		private LVEmsStatCom.CtrlMode CtrlMode
		{
			get { return (LVEmsStatCom.CtrlMode)((LVStatComModuleForm)LVStatCom.GetApp().MainForm).SettingsStatCom["CtrlMode"].Value; }
		}

		// Values come on the acquisition thread: the labels change on the panel's thread, without
		// waiting, so that stopping that thread from the panel's thread cannot lock.
		private void ShowValues(Label[] labels, string[] texts)
		{
			MethodInvoker show = delegate
			{
				// The labels and texts are paired by index, so both arrays must have the same
				// length.
				for (int i = 0; i < labels.Length; i++)
					labels[i].Text = texts[i];
			};
			if (this.InvokeRequired)
				this.BeginInvoke(show);
			else
				show();
		}
		#endregion

		#region [Event handlers]

		public override void OnTranslate(object paramSender, EventArgs paramEvent)
		{
			LVThreadSafe.SetText(buttonSchematic, Strings.ShowSchematic);
			LVThreadSafe.SetText(buttonConnections, Strings.ShowConnections);
			LVThreadSafe.SetText(buttonNormal, Strings.ShowNormalView);
			// The title depends on both the language and the mode, so UpdateDiagram rebuilds it
			// here.
			this.UpdateDiagram();
			base.OnTranslate(paramSender, paramEvent);
		}

		private void OnButtonSchematic(object sender, EventArgs e)
		{
			LVStatComModuleForm moduleForm = (LVStatComModuleForm)LVStatCom.GetApp().MainForm;
			// ScadaView is set before Show so the window opens with its SCADA picture.
			moduleForm.SchematicForm.ScadaView = true;
			moduleForm.SchematicForm.Show();
		}

		private void OnButtonConnections(object sender, EventArgs e)
		{
			LVStatComModuleForm moduleForm = (LVStatComModuleForm)LVStatCom.GetApp().MainForm;
			moduleForm.ConnectionsForm.ScadaView = true;
			moduleForm.ConnectionsForm.Show();
		}

		/// <summary>
		/// Back to the normal view: the schematic, which exists only in the SCADA view, hides, and
		/// the connections show their normal picture.
		/// </summary>
		private void OnButtonNormal(object sender, EventArgs e)
		{
			LVStatComModuleForm moduleForm = (LVStatComModuleForm)LVStatCom.GetApp().MainForm;
			moduleForm.SchematicForm.ScadaView = false;
			moduleForm.ConnectionsForm.ScadaView = false;
			// ShowNormal runs only after both windows have left the SCADA view.
			moduleForm.ShowNormal();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// pictureDiagram is added first so it is docked last and fills the space left below the
		/// buttons and right of the values.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonSchematic = new System.Windows.Forms.Button();
			this.buttonConnections = new System.Windows.Forms.Button();
			this.buttonNormal = new System.Windows.Forms.Button();
			this.valuesPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.labelId = new RaltaLia.Windows.Forms.LVLabel();
			this.labelIq = new RaltaLia.Windows.Forms.LVLabel();
			this.labelVdc = new RaltaLia.Windows.Forms.LVLabel();
			this.labelScada1 = new RaltaLia.Windows.Forms.LVLabel();
			this.labelScada2 = new RaltaLia.Windows.Forms.LVLabel();
			this.labelScada3 = new RaltaLia.Windows.Forms.LVLabel();
			this.pictureDiagram = new RaltaLia.Windows.Forms.LVSmoothImage();
			this.SuspendLayout();
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.AutoSize = true;
			this.buttonsPanel.Controls.Add(this.buttonSchematic);
			this.buttonsPanel.Controls.Add(this.buttonConnections);
			this.buttonsPanel.Controls.Add(this.buttonNormal);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			// 
			// buttonSchematic, buttonConnections, buttonNormal
			// 
			this.buttonSchematic.AutoSize = true;
			this.buttonSchematic.Text = "Schematic";
			this.buttonSchematic.Click += new System.EventHandler(this.OnButtonSchematic);
			this.buttonConnections.AutoSize = true;
			this.buttonConnections.Text = "Connections";
			this.buttonConnections.Click += new System.EventHandler(this.OnButtonConnections);
			this.buttonNormal.AutoSize = true;
			this.buttonNormal.Text = "Normal view";
			this.buttonNormal.Click += new System.EventHandler(this.OnButtonNormal);
			// 
			// valuesPanel: the live values
			// 
			this.valuesPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.labelId, this.labelIq, this.labelVdc, this.labelScada1, this.labelScada2, this.labelScada3});
			this.valuesPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.valuesPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.valuesPanel.Width = 160;
			foreach (System.Windows.Forms.Control label in this.valuesPanel.Controls)
			{
				label.AutoSize = true;
				label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			}
			// 
			// pictureDiagram
			// 
			this.pictureDiagram.BackColor = System.Drawing.SystemColors.Window;
			this.pictureDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureDiagram.Name = "pictureDiagram";
			this.pictureDiagram.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureDiagram.TabStop = false;
			// 
			// LVStatComScadaPanel
			// 
			this.ClientSize = new System.Drawing.Size(800, 340);
			this.Controls.Add(this.pictureDiagram);
			this.Controls.Add(this.valuesPanel);
			this.Controls.Add(this.buttonsPanel);
			this.Name = "LVStatComScadaPanel";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private FlowLayoutPanel buttonsPanel;
		private Button buttonSchematic;
		private Button buttonConnections;
		private Button buttonNormal;
		private FlowLayoutPanel valuesPanel;
		private LVLabel labelId;
		private LVLabel labelIq;
		private LVLabel labelVdc;
		private LVLabel labelScada1;
		private LVLabel labelScada2;
		private LVLabel labelScada3;
		private LVSmoothImage pictureDiagram;
	}
}
