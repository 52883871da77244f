/*
 * Singleton the host calls through remoting to get objects by interface. IInstrument yields the
 * running LVStatCom, IWindowsFormProxy a proxy on its main form or null when there is none, and
 * any other interface throws.
 */
using System;
using System.Windows.Forms;
using RaltaLia.Acq;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.LVStatCom
{
	/// <summary>
	/// Description résumée de LVStatComFactory.
	/// </summary>
	public class LVStatComFactory : LVAppFactory
	{
		public LVStatComFactory()
		{
		}

		public override object CreateInstance(Type interfaceType, object[] args)
		{
			string name = interfaceType.Name;
			object result = null;
			// Matches on the short type name only, so namespaces are ignored.
			switch (name)
			{
				case "IInstrument":
					result = LVApp.GetApp(typeof(LVStatCom));
					break;
				case "IWindowsFormProxy":
					Form mainForm = LVStatCom.GetApp().MainForm;
					if (mainForm != null)
					{
						result = new LVStatComFormProxy(mainForm);
					}
					break;
				default:
					throw new Exception("Le type " + interfaceType.FullName + " n'est pas connu de " + base.GetType().FullName);
			}
			return result;
		}
	}
}
