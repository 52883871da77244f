using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using RaltaLia.AcqInterfaces;
using RaltaLia.LVDacEms.LVEmsCommon;
using Xunit;

namespace RaltaLia.Instruments.LVStatCom.Tests
{
	/// <summary>LVStatCom.exe as its own process: started alone, and closed by the host.</summary>
	public class ProcessTests
	{
		/// <summary>
		/// Lines arrive on the output handler's thread, and the last one is null when the stream
		/// ends.
		/// </summary>
		private static bool Has(List<string> output, string text)
		{
			lock (output)
				return output.Any(line => line != null && line.Contains(text));
		}

		/// <summary>Asks the host for module 0's state until it prints the text.</summary>
		private static void WaitForState(Process host, List<string> output, string text, int seconds)
		{
			Instrument.WaitFor(() =>
			{
				// The state is asked again on each poll, and the half second lets the answer reach
				// the list before it is searched.
				host.StandardInput.WriteLine("state 0");
				System.Threading.Thread.Sleep(500);
				return Has(output, text);
			}, seconds);
		}

		/// <summary>Ends the processes still running, so that a failure is not hidden.</summary>
		private static void Kill(params Process[] processes)
		{
			// Null covers a process never started because an earlier step failed.
			foreach (Process process in processes)
				if (process != null && !process.HasExited)
					process.Kill();
		}

		/// <summary>What xdotool prints, a line each.</summary>
		private static string[] Xdotool(string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo("xdotool", arguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			// RemoveEmptyEntries drops the empty tail after the last newline, so an empty result
			// means no window was found.
			using (Process xdotool = Process.Start(info))
				return xdotool.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		[Theory]
		[InlineData("")]
		[InlineData("tcp://localhost:9165/LVDacEmsAcq.rem 0 9166")]
		public void J02_StartAlone_OpensModule0OfTheHostOn9165And9230(string arguments)
		{
			List<string> output = new List<string>();
			// Started with "alone", the host prints its ports once it listens, and LVStatCom
			// starts only after that line.
			Process host = Instrument.Run("LVDacEmsHost.exe", "alone", output);
			Process statCom = null;
			try
			{
				Instrument.WaitFor(() => Has(output, "serving on ports 9165 and 9230"), 60);
				statCom = Instrument.Run("LVStatCom.exe", arguments, new List<string>());
				WaitForState(host, output, "opened True", 60);
			}
			finally
			{
				Kill(statCom, host);
			}
		}

		[Fact]
		public void J13_CloseStopsWritesClosesSavesAndEnds()
		{
			string window = "search --onlyvisible --name ^Phase.ajuster$";
			// Windows with that name before the host starts, so the instrument's new window is the
			// single one not in this list.
			string[] before = Xdotool(window);
			List<string> output = new List<string>();
			Process host = Instrument.Run("LVDacEmsHost.exe", "9265", output);
			try
			{
				Instrument.WaitFor(() => Has(output, "connected to LVStatCom") && Xdotool(window).Except(before).Any(), 60);
				// Started as its user starts it: a click on the Start/Stop button of the new window.
				Xdotool("mousemove --window " + Xdotool(window).Except(before).Single() + " 169 499 click 1");
				WaitForState(host, output, "power on", 10);
				// Another client of the host's 9063 changes a value behind the instrument's back.
				ChannelServices.RegisterChannel(new TcpClientChannel("J13", null), false);
				IFactory factory = (IFactory)Activator.GetObject(typeof(IFactory), "tcp://localhost:9265/LVDacEmsAcq.rem");
				((IEmsDaiController)factory.GetMultiInstanceOf(typeof(IEmsDaiController), 0)).SetStatComVdcRefCommand(150f);

				host.StandardInput.WriteLine("close");
				Assert.True(host.WaitForExit(30000));
				// The timed wait bounds the test; the untimed WaitForExit then waits until the
				// redirected output is fully read, so the list is complete.
				host.WaitForExit();
				lock (output)
				{
					List<string> lines = output.Where(line => line != null).ToList();
					// Saving, with type 0 and mode 0, must come before the single Closing event.
					int saving = lines.FindIndex(line => line.StartsWith("event SavingState StatComType=0 CtrlMode=0"));
					Assert.True(saving >= 0 && lines.FindIndex(line => line.StartsWith("event Closing")) > saving);
					Assert.Single(lines, line => line.StartsWith("event Closing"));
					// The two lines after the exit line report the device: closed, StatCom3Ph,
					// powered off, and a Vdc reference of 200 instead of the 150 the other client
					// wrote.
					int exit = lines.IndexOf("LVStatCom exited (code 0)");
					Assert.Contains("opened False type StatCom3Ph power off", lines[exit + 1]);
					Assert.StartsWith("VdcRef 200 ", lines[exit + 2]);
				}
			}
			finally
			{
				Kill(host);
			}
		}
	}
}
