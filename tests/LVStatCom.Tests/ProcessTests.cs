using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Xunit;

namespace RaltaLia.Instruments.LVStatCom.Tests
{
	/// <summary>LVStatCom.exe as its own process: started alone, and closed by the host.</summary>
	public class ProcessTests
	{
		private static bool Has(List<string> output, string text)
		{
			lock (output)
				return output.Any(line => line != null && line.Contains(text));
		}

		/// <summary>The host stand-in on a port, once it has connected to the LVStatCom it launched.</summary>
		private static Process StartHost(string port, List<string> output)
		{
			Process host = Instrument.Run("LVDacEmsHost.exe", port, output);
			try
			{
				Instrument.WaitFor(() => Has(output, "connected to LVStatCom"), 60);
			}
			catch
			{
				host.Kill();
				throw;
			}
			return host;
		}

		[Fact]
		public void J02_StartAlone_OpensModule0OfTheHostOn9165And9230()
		{
			List<string> output = new List<string>();
			Process host = Instrument.Run("LVDacEmsHost.exe", "alone", output);
			Process statCom = Instrument.Run("LVStatCom.exe", "", new List<string>());
			try
			{
				Instrument.WaitFor(() =>
				{
					host.StandardInput.WriteLine("state 0");
					System.Threading.Thread.Sleep(500);
					return Has(output, "opened True");
				}, 60);
			}
			finally
			{
				statCom.Kill();
				host.Kill();
			}
		}

		[Fact]
		public void J20_ScadaModuleHandedBeforeAnyScadaViewIsTaken()
		{
			List<string> output = new List<string>();
			Process host = StartHost("9285", output);
			try
			{
				host.StandardInput.WriteLine("scada 1");
				host.StandardInput.WriteLine("state 1");
				Instrument.WaitFor(() => Has(output, "module 1 serial"));
				lock (output)
					Assert.Equal("ok", output[output.FindIndex(line => line != null && line.StartsWith("module 1 serial")) - 1]);
				host.StandardInput.WriteLine("close");
				Assert.True(host.WaitForExit(30000));
			}
			finally
			{
				if (!host.HasExited)
					host.Kill();
			}
		}

		[Fact]
		public void J13_CloseStopsWritesClosesSavesAndEnds()
		{
			List<string> output = new List<string>();
			Process host = StartHost("9265", output);
			try
			{
				host.StandardInput.WriteLine("close");
				Assert.True(host.WaitForExit(30000));
				host.WaitForExit();
				lock (output)
				{
					List<string> lines = output.Where(line => line != null).ToList();
					int saving = lines.FindIndex(line => line.StartsWith("event SavingState StatComType=0 CtrlMode=0"));
					Assert.True(saving >= 0 && lines.FindIndex(line => line.StartsWith("event Closing")) > saving);
					int exit = lines.IndexOf("LVStatCom exited (code 0)");
					Assert.Contains("opened False type StatCom3Ph power off", lines[exit + 1]);
				}
			}
			finally
			{
				if (!host.HasExited)
					host.Kill();
			}
		}
	}
}
