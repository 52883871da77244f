/*
 * Shows the diagram picture and tab title for the control mode read from the main form's StatCom
 * settings, with buttons that open the connections and controller windows or ask the main form for
 * the SCADA view. The diagram is sized from the scrolling panel's client size times a zoom factor,
 * so it is sized again whenever the panel resizes. UpdateDiagram runs at construction and again on
 * each translation, after the button texts are set. The SCADA button starts disabled until
 * DAISlaveAvailable enables it.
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
	/// Diagram of the current control mode, with its zoom, and the buttons that open the
	/// connections and the controller and switch to the SCADA view.
	/// </summary>
	public class LVStatComDiagramPanel : DockContent
	{
		private const float ZoomStep = 1.25f;

		private float zoom = 1.0f;

		#region [Constructor]
		public LVStatComDiagramPanel()
		{
			InitializeComponent();
			this.UpdateDiagram();
		}
		#endregion

		#region [Methodes]

		/// <summary>
		/// Shows the diagram and the title of the current control mode.
		/// </summary>
		public void UpdateDiagram()
		{
			LVStatComSettings settings = ((LVStatComModuleForm)LVStatCom.GetApp().MainForm).SettingsStatCom;

			// A control mode other than DCCO or LGCO leaves the image and tab text as they were,
			// and Text then copies the old TabText.
			switch ((LVEmsStatCom.CtrlMode)settings["CtrlMode"].Value)
			{
				case LVEmsStatCom.CtrlMode.CtrlModeDCCO:
					pictureDiagram.Image = Images.StatCom_Voltage;
					this.TabText = Strings.TitleStatCom + " - " + Strings.TitleStatComVoltage;
					break;

				case LVEmsStatCom.CtrlMode.CtrlModeLGCO:
					pictureDiagram.Image = Images.StatCom_Var;
					this.TabText = Strings.TitleStatCom + " - " + Strings.TitleStatComVar;
					break;
			}
			this.Text = this.TabText;
		}

		public void ZoomIn()
		{
			// There is no upper bound: each call multiplies by 1.25, so three calls give about
			// 1.95 times the panel size.
			zoom *= ZoomStep;
			this.ApplyZoom();
		}

		public void ZoomOut()
		{
			// Below the panel's size there is nothing to gain.
			zoom = Math.Max(1.0f, zoom / ZoomStep);
			this.ApplyZoom();
		}

		/// <summary>
		/// The SCADA view needs a slave module.
		/// </summary>
		public void DAISlaveAvailable(bool value)
		{
			buttonScada.Enabled = value;
		}

		// At zoom 1 the diagram fits the panel; above, the panel scrolls.
		private void ApplyZoom()
		{
			Size size = picturePanel.ClientSize;
			// Sizes truncate to int, so at zoom 1.25 a 400x300 client area gives 500x375, which
			// the AutoScroll panel then scrolls.
			pictureDiagram.Size = new Size((int)(size.Width * zoom), (int)(size.Height * zoom));
		}
		#endregion

		#region [Event handlers]

		public override void OnTranslate(object paramSender, EventArgs paramEvent)
		{
			LVThreadSafe.SetText(buttonConnections, Strings.ShowConnections);
			LVThreadSafe.SetText(buttonController, Strings.ShowController);
			LVThreadSafe.SetText(buttonScada, Strings.ShowScadaView);
			this.UpdateDiagram();
			base.OnTranslate(paramSender, paramEvent);
		}

		private void OnButtonConnections(object sender, EventArgs e)
		{
			((LVStatComModuleForm)LVStatCom.GetApp().MainForm).ConnectionsForm.Show();
		}

		private void OnButtonController(object sender, EventArgs e)
		{
			((LVStatComModuleForm)LVStatCom.GetApp().MainForm).ControllerForm.Show();
		}

		private void OnButtonScada(object sender, EventArgs e)
		{
			((LVStatComModuleForm)LVStatCom.GetApp().MainForm).ShowScada();
		}

		private void OnPicturePanelResize(object sender, EventArgs e)
		{
			this.ApplyZoom();
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonConnections = new System.Windows.Forms.Button();
			this.buttonController = new System.Windows.Forms.Button();
			this.buttonScada = new System.Windows.Forms.Button();
			this.picturePanel = new System.Windows.Forms.Panel();
			this.pictureDiagram = new RaltaLia.Windows.Forms.LVSmoothImage();
			this.SuspendLayout();
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.AutoSize = true;
			this.buttonsPanel.Controls.Add(this.buttonConnections);
			this.buttonsPanel.Controls.Add(this.buttonController);
			this.buttonsPanel.Controls.Add(this.buttonScada);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			// 
			// buttonConnections, buttonController, buttonScada
			// 
			this.buttonConnections.AutoSize = true;
			this.buttonConnections.Text = "Connections";
			this.buttonConnections.Click += new System.EventHandler(this.OnButtonConnections);
			this.buttonController.AutoSize = true;
			this.buttonController.Text = "Controller";
			this.buttonController.Click += new System.EventHandler(this.OnButtonController);
			this.buttonScada.AutoSize = true;
			this.buttonScada.Enabled = false;
			this.buttonScada.Text = "SCADA view";
			this.buttonScada.Click += new System.EventHandler(this.OnButtonScada);
			// 
			// picturePanel
			// 
			this.picturePanel.AutoScroll = true;
			this.picturePanel.BackColor = System.Drawing.SystemColors.Window;
			this.picturePanel.Controls.Add(this.pictureDiagram);
			this.picturePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picturePanel.Resize += new System.EventHandler(this.OnPicturePanelResize);
			// 
			// pictureDiagram
			// 
			this.pictureDiagram.Location = new System.Drawing.Point(0, 0);
			this.pictureDiagram.Name = "pictureDiagram";
			this.pictureDiagram.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureDiagram.TabStop = false;
			// 
			// LVStatComDiagramPanel
			// 
			this.ClientSize = new System.Drawing.Size(400, 340);
			this.Controls.Add(this.picturePanel);
			this.Controls.Add(this.buttonsPanel);
			this.Name = "LVStatComDiagramPanel";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private FlowLayoutPanel buttonsPanel;
		private Button buttonConnections;
		private Button buttonController;
		private Button buttonScada;
		private Panel picturePanel;
		private LVSmoothImage pictureDiagram;
	}
}
