// Stand-in for the maker's RaltaLia.Windows.GuiComponents library: the module form and the
// connections form of an instrument.
using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>The main form of a module, whose LVModuleMenu sends it the menu commands.</summary>
	public abstract class LVModuleForm : LVForm
	{
		/// <summary>Gives the menus and controls their texts in the current language.</summary>
		protected virtual void Initialize()
		{
			base.OnTranslate(this, EventArgs.Empty);
		}

		protected internal abstract void OnMenuItemClick(object sender, EventArgs e);

		protected internal abstract void OnMenuPopUp(object sender, EventArgs e);
	}

	/// <summary>A window that shows a connection diagram.</summary>
	public class LVConnectionsForm : LVForm
	{
		private readonly LVSmoothImage pictureDiagram = new LVSmoothImage();

		public LVConnectionsForm()
		{
			pictureDiagram.BackColor = SystemColors.Window;
			pictureDiagram.Dock = DockStyle.Fill;
			pictureDiagram.SizeMode = PictureBoxSizeMode.Zoom;
			Controls.Add(pictureDiagram);
		}

		public LVSmoothImage PictureDiagram
		{
			get { return pictureDiagram; }
		}

		public Image Picture
		{
			get { return pictureDiagram.Image; }
			set { pictureDiagram.Image = value; }
		}
	}
}
