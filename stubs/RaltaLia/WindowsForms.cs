// Stand-in for the maker's RaltaLia.Windows.Forms library: the translated form, thread-safe
// setters, the menu and property providers, and plain WinForms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using RaltaLia.Localization;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Windows.Forms
{
	public interface ITranslatableContainer
	{
		void OnTranslate(object sender, EventArgs e);

		ResourceManager GetRessMgr();
	}

	/// <summary>A form that is translated when it loads and whenever the language changes.</summary>
	public class LVForm : Form
	{
		internal static readonly List<LVForm> OpenForms = new List<LVForm>();
		public HelpProvider mHelpProvider = new HelpProvider();

		public LVForm()
		{
			lock (OpenForms)
			{
				OpenForms.Add(this);
			}
		}

		/// <summary>Sets the texts that the form's language provider names, from its Strings.</summary>
		public virtual void OnTranslate(object sender, EventArgs e)
		{
			LVLanguagePropertyProvider provider = (LVLanguagePropertyProvider)LVLanguage.LanguagePropertyProviderHashtable[this];
			if (provider != null && this is ITranslatableContainer)
				provider.Translate(((ITranslatableContainer)this).GetRessMgr());
		}

		public void SetPropertyFromResKey(Type resources, string key, string property)
		{
			LVThreadSafe.SetPropertyFromResKey(this, resources, key, property, null);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			OnTranslate(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			lock (OpenForms)
			{
				OpenForms.Remove(this);
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>Changes controls from any thread, on the thread that owns them.</summary>
	public class LVThreadSafe
	{
		public static void SetText(Control control, string text)
		{
			Run(control, delegate { control.Text = text; });
		}

		public static void Refresh(Control control)
		{
			if (control.InvokeRequired)
				control.BeginInvoke((MethodInvoker)control.Refresh);
			else
				control.Refresh();
		}

		/// <summary>Sets a string property of the target to the text of a key of a Strings class.</summary>
		public static void SetPropertyFromResKey(object target, Type resources, string key, string property, CultureInfo culture)
		{
			BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			ResourceManager manager = (ResourceManager)resources.GetProperty("ResourceManager", flags).GetValue(null, null);
			string text = manager.GetString(key, culture ?? (CultureInfo)resources.GetProperty("Culture", flags).GetValue(null, null));
			Run(target as Control, delegate { target.GetType().GetProperty(property).SetValue(target, text, null); });
		}

		private static void Run(Control control, MethodInvoker action)
		{
			if (control != null && control.InvokeRequired)
				control.Invoke(action);
			else
				action();
		}
	}

	public class LVGroupBox : GroupBox
	{
	}

	public class LVCheckBox : CheckBox
	{
	}

	public class LVLabel : Label
	{
	}

	public class LVSmoothImage : PictureBox
	{
	}

	/// <summary>A property grid whose MouseWheel event is raised once for a wheel over its rows.</summary>
	public class LVPropertyGrid : PropertyGrid
	{
		private const int WM_MOUSEWHEEL = 0x020A;

		/// <summary>
		/// Mono passes the wheel message of the rows on to the grid, then to its parents: the grid
		/// raises MouseWheel and keeps the message, as the rows' own grid does under Windows.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg != WM_MOUSEWHEEL)
			{
				base.WndProc(ref m);
				return;
			}
			long wParam = m.WParam.ToInt64(), lParam = m.LParam.ToInt64();
			OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, (short)lParam, (short)(lParam >> 16), (short)(wParam >> 16)));
		}

		/// <summary>Draws the rows again and keeps the selected one (Mono's grid selects its first row).</summary>
		public override void Refresh()
		{
			GridItem selected = SelectedGridItem;
			base.Refresh();
			GridItem root = SelectedGridItem;
			while (root != null && root.Parent != null)
				root = root.Parent;
			if (root != null && selected != null && selected.PropertyDescriptor != null)
				Select(root.GridItems, selected.PropertyDescriptor.Name);
		}

		private void Select(GridItemCollection items, string name)
		{
			foreach (GridItem item in items)
			{
				if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == name)
					SelectedGridItem = item;
				else
					Select(item.GridItems, name);
			}
		}

		/// <summary>Puts the splitter between names and values at the given x, also after a resize.</summary>
		public void SetSpitterTo(int position)
		{
			// Mono's grid view keeps the splitter as a share of its width.
			Control view = (Control)typeof(PropertyGrid).GetField("property_grid_view", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
			EventHandler place = delegate
			{
				view.GetType().GetProperty("SplitterPercent", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(view, Math.Min(0.9, (double)position / Math.Max(1, view.Width)), null);
				view.Invalidate();
			};
			view.SizeChanged += place;
			place(view, EventArgs.Empty);
		}
	}

	/// <summary>Gives components a key of the Strings table, whose text they take on translation.</summary>
	[ProvideProperty("TranslationID", typeof(object))]
	public class LVLanguagePropertyProvider : Component, IExtenderProvider
	{
		private readonly Dictionary<object, string> keys = new Dictionary<object, string>();

		public LVLanguagePropertyProvider(IContainer container)
		{
			container.Add(this);
		}

		public bool CanExtend(object extendee)
		{
			return extendee.GetType().GetProperty("Text") != null;
		}

		public string GetTranslationID(object component)
		{
			string key;
			return keys.TryGetValue(component, out key) ? key : null;
		}

		public void SetTranslationID(object component, string key)
		{
			keys[component] = key;
		}

		internal void Translate(ResourceManager resources)
		{
			foreach (KeyValuePair<object, string> pair in keys)
			{
				string text = resources.GetString(pair.Value);
				if (text != null)
					pair.Key.GetType().GetProperty("Text").SetValue(pair.Key, text, null);
			}
		}
	}

	/// <summary>Gives menu items the command id that the form's menu handlers receive.</summary>
	[ProvideProperty("Id", typeof(object))]
	public class LVIdPropertyProvider : Component, IExtenderProvider
	{
		private readonly Dictionary<object, string> ids = new Dictionary<object, string>();

		public LVIdPropertyProvider(IContainer container)
		{
			container.Add(this);
		}

		public bool CanExtend(object extendee)
		{
			return extendee is MenuItem;
		}

		public string GetId(object component)
		{
			string id;
			return ids.TryGetValue(component, out id) ? id : null;
		}

		public void SetId(object component, string id)
		{
			ids[component] = id;
		}
	}

	public class LVModuleMenuEventArgs : EventArgs
	{
		public readonly string Id;

		public LVModuleMenuEventArgs(string id)
		{
			Id = id;
		}
	}

	/// <summary>The main menu of a module form.</summary>
	public class LVModuleMenu : MainMenu
	{
		private LVIdPropertyProvider idProvider;

		public LVIdPropertyProvider IdProvider
		{
			get { return idProvider; }
			set { idProvider = value; }
		}

		/// <summary>
		/// Sends each item's Click, and each submenu's Popup, to the form's OnMenuItemClick and
		/// OnMenuPopUp with the item's id.
		/// </summary>
		public void EnableItemEvents()
		{
			Hook(MenuItems);
		}

		private void Hook(Menu.MenuItemCollection items)
		{
			foreach (MenuItem item in items)
			{
				if (item.MenuItems.Count > 0)
				{
					item.Popup += delegate(object sender, EventArgs e) { ((LVModuleForm)GetForm()).OnMenuPopUp(sender, new LVModuleMenuEventArgs(idProvider.GetId(sender))); };
					Hook(item.MenuItems);
				}
				else
				{
					item.Click += delegate(object sender, EventArgs e) { ((LVModuleForm)GetForm()).OnMenuItemClick(sender, new LVModuleMenuEventArgs(idProvider.GetId(sender))); };
				}
			}
		}
	}

	/// <summary>
	/// The user32 calls the forms make, done with WinForms: the owner of a window, topmost, the
	/// active window and the focus. A handle that is not a form of this process is left alone.
	/// </summary>
	public class Win32
	{
		public const int GWW_HWNDPARENT = -8;
		public const int HWND_TOPMOST = -1;
		public const int HWND_NOTOPMOST = -2;
		public const uint SWP_NOSIZE = 0x0001;
		public const uint SWP_NOMOVE = 0x0002;
		public const uint SWP_SHOWWINDOW = 0x0040;

		public static void SetWindowLong(IntPtr hWnd, int index, IntPtr newLong)
		{
			Form form = Control.FromHandle(hWnd) as Form;
			if (form != null && index == GWW_HWNDPARENT)
				form.Owner = Control.FromHandle(newLong) as Form;
		}

		public static void SetWindowPos(uint hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
		{
			Form form = Control.FromHandle((IntPtr)hWnd) as Form;
			if (form != null)
				form.TopMost = hWndInsertAfter == HWND_TOPMOST;
		}

		public static void SetActiveWindow(int hWnd)
		{
			Form form = Control.FromHandle((IntPtr)hWnd) as Form;
			if (form != null)
				form.Activate();
		}

		public static void SetFocus(int hWnd)
		{
			Control control = Control.FromHandle((IntPtr)hWnd);
			if (control != null)
				control.Focus();
		}
	}
}
