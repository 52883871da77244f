// Stand-in for the maker's fork of the WeifenLuo docking library: a plain dock panel whose
// contents fill it (Document), dock on its right side (DockRight), or collapse to a tab on its
// right edge that slides them out (DockRightAutoHide). The skin classes only hold their values.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
	public enum DockState
	{
		Unknown,
		DockRightAutoHide,
		Document,
		DockBottom,
		DockRight
	}

	[Flags]
	public enum DockAreas
	{
		Float = 1,
		DockLeft = 2,
		DockRight = 4,
		DockTop = 8,
		DockBottom = 16,
		Document = 32
	}

	public enum DocumentStyle
	{
		DockingSdi
	}

	public class DockPanel : Panel
	{
		/// <summary>The auto-hidden content that is slid out, if any.</summary>
		public DockContent ActiveAutoHideContent { get; set; }
		public bool DockTabStatusDocument { get; set; }
		public bool DockTabStatusToolWindow { get; set; }
		public DocumentStyle DocumentStyle { get; set; }
		public DockPanelSkin Skin { get; set; }

		private double dockRightPortion = 0.25;

		/// <summary>Width of the right side: a share of the panel up to 1, else pixels.</summary>
		public double DockRightPortion
		{
			get { return dockRightPortion; }
			// No range check is made here; the docking library throws ArgumentOutOfRangeException
			// for a portion of zero or less.
			set
			{
				dockRightPortion = value;
				foreach (Control control in Controls)
				{
					if (control is DockContent)
						((DockContent)control).Place();
				}
			}
		}

		public Color DockBackColor
		{
			get { return BackColor; }
			set { BackColor = value; }
		}

		internal int RightWidth
		{
			get { return (int)(dockRightPortion <= 1 ? dockRightPortion * ClientSize.Width : dockRightPortion); }
		}
	}

	/// <summary>A form that is shown docked in a DockPanel.</summary>
	public class DockContent : LVForm
	{
		private DockPanel dockPanel;
		private DockState dockState = DockState.Unknown;
		private string tabText;
		private bool isHidden = true, placing;
		private Button autoHideTab;
		public DockAreas DockAreas { get; set; }
		public DockState ShowHint { get; set; }
		public bool AllowEndUserDocking { get; set; }
		public bool CloseButton { get; set; }
		public string TabText
		{
			get { return tabText ?? Text; }
			set
			{
				tabText = value;
				if (autoHideTab != null)
					autoHideTab.Invalidate();
			}
		}

		public bool IsHidden
		{
			get { return isHidden; }
		}

		public DockState DockState
		{
			get { return dockState; }
			// Any state is taken here, whatever DockAreas allows; the docking library throws
			// InvalidOperationException for a state outside the content's DockAreas.
			set
			{
				dockState = value;
				Place();
			}
		}

		public void Show(DockPanel panel, DockState state)
		{
			if (dockPanel != panel)
			{
				dockPanel = panel;
				TopLevel = false;
				FormBorderStyle = FormBorderStyle.None;
				panel.Controls.Add(this);
			}
			dockState = state;
			isHidden = false;
			Place();
		}

		/// <summary>Show and Hide of a docked content show and hide it in its panel.</summary>
		protected override void SetVisibleCore(bool value)
		{
			if (placing || dockPanel == null)
			{
				base.SetVisibleCore(value);
				return;
			}
			isHidden = !value;
			Place();
		}

		internal void Place()
		{
			if (dockPanel == null)
				return;
			placing = true;
			bool autoHide = dockState == DockState.DockRightAutoHide;
			if (autoHide && autoHideTab == null)
			{
				autoHideTab = new Button();
				autoHideTab.Dock = DockStyle.Right;
				autoHideTab.Width = 22;
				autoHideTab.Click += OnAutoHideTabClick;
				autoHideTab.Paint += OnAutoHideTabPaint;
				dockPanel.Controls.Add(autoHideTab);
			}
			if (autoHideTab != null)
			{
				autoHideTab.Visible = autoHide && !isHidden;
				autoHideTab.SendToBack();
			}
			// DockBottom and Unknown have no case here, so such a content keeps whatever Dock it
			// had; the docking library lays a DockBottom content along the bottom of the panel.
			switch (dockState)
			{
				case DockState.Document:
					Dock = DockStyle.Fill;
					BringToFront();
					break;
				case DockState.DockRight:
					Dock = DockStyle.Right;
					Width = dockPanel.RightWidth;
					SendToBack();
					break;
				case DockState.DockRightAutoHide:
					Dock = DockStyle.None;
					break;
			}
			Visible = !isHidden && (!autoHide || dockPanel.ActiveAutoHideContent == this);
			if (autoHide)
			{
				// Slid out over the other contents, beside its tab.
				Bounds = new Rectangle(dockPanel.ClientSize.Width - autoHideTab.Width - dockPanel.RightWidth, 0, dockPanel.RightWidth, dockPanel.ClientSize.Height);
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
				BringToFront();
			}
			placing = false;
		}

		private void OnAutoHideTabClick(object sender, EventArgs e)
		{
			dockPanel.ActiveAutoHideContent = dockPanel.ActiveAutoHideContent == this ? null : this;
			Place();
		}

		private void OnAutoHideTabPaint(object sender, PaintEventArgs e)
		{
			e.Graphics.TranslateTransform(autoHideTab.Width - 4, 6);
			e.Graphics.RotateTransform(90);
			e.Graphics.DrawString(TabText, autoHideTab.Font, SystemBrushes.ControlText, 0, 0);
		}
	}

	public class DockPanelGradient
	{
		public Color StartColor { get; set; }
		public Color EndColor { get; set; }
	}

	public class TabGradient : DockPanelGradient
	{
		public Color TextColor { get; set; }
		public LinearGradientMode LinearGradientMode { get; set; }
	}

	public class AutoHideStripSkin
	{
		public DockPanelGradient DockStripGradient { get; set; }
		public TabGradient TabGradient { get; set; }
	}

	public class DockPaneStripGradient
	{
		public TabGradient ActiveTabGradient { get; set; }
		public TabGradient InactiveTabGradient { get; set; }
		public DockPanelGradient DockStripGradient { get; set; }
	}

	public class DockPaneStripToolWindowGradient : DockPaneStripGradient
	{
		public TabGradient ActiveCaptionGradient { get; set; }
		public TabGradient InactiveCaptionGradient { get; set; }
	}

	public class DockPaneStripSkin
	{
		public DockPaneStripGradient DocumentGradient { get; set; }
		public DockPaneStripToolWindowGradient ToolWindowGradient { get; set; }
	}

	public class DockPanelSkin
	{
		public AutoHideStripSkin AutoHideStripSkin { get; set; }
		public DockPaneStripSkin DockPaneStripSkin { get; set; }
	}
}
