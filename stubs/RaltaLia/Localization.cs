// Stand-in for the maker's RaltaLia.Localization library: the current language, and the
// translation of every window that has registered its language provider; and for its
// RaltaLia.Net library: the port of a remoting URI.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using RaltaLia.Windows.Forms;

namespace RaltaLia.Localization
{
	public class LVLanguage
	{
		private static string language = "en";

		/// <summary>Each translatable container, with its LVLanguagePropertyProvider.</summary>
		public static readonly Hashtable LanguagePropertyProviderHashtable = Hashtable.Synchronized(new Hashtable());

		/// <summary>Makes the language the UI culture of every thread that sets none of its own.</summary>
		public static void InitializeResourceManager()
		{
			CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CreateSpecificCulture(language);
		}

		public static string GetLanguage()
		{
			return language;
		}

		/// <summary>Sets the UI culture, then translates every open window.</summary>
		public static void SetLanguage(string newLanguage)
		{
			language = newLanguage;
			InitializeResourceManager();
			Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture;
			foreach (LVForm form in LVForm.OpenForms)
			{
				form.OnTranslate(null, System.EventArgs.Empty);
			}
		}

		/// <summary>The manager of the assembly's Strings table.</summary>
		public static ResourceManager GetTranslateResManager(Assembly assembly)
		{
			foreach (string name in assembly.GetManifestResourceNames())
			{
				if (name.EndsWith(".Strings.resources"))
					return new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
			}
			return null;
		}
	}
}

namespace RaltaLia.Net
{
	public class LVTcpBase
	{
		/// <summary>The port of a URI such as tcp://localhost:9165/LVDacEmsAcq.rem.</summary>
		public static int ParseURIPort(string uri)
		{
			return new System.Uri(uri).Port;
		}
	}
}
