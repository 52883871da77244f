// Stand-in for the LVDacEms host software and its 9063 interfaces: the 9063 modules and the host factory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace LVDacEmsHost
{
	/// <summary>
	/// One 9063 stand-in: keeps every value written to it, and publishes frames computed from
	/// that state to the data providers of its index.
	/// </summary>
	public class Device : MarshalByRefObject, IEmsDaiController
	{
		public readonly int Index;
		public readonly string SerialNumber;

		/// <summary>The modules of the same host; metering reads the one that is running.</summary>
		public Device[] Bench;

		/// <summary>The module's active packages: the StatCom package is not among them.</summary>
		public int[] Packages = { 1, 2, 3, 4 };

		public bool Opened;
		public LVEmsStatCom.FunctionType Type;
		public bool PowerOn;
		public LVEmsStatCom.CtrlMode ControlMode;
		public float VdcRefCommand, VacRefCommand;
		public int PhaseAjuster;
		public float ActiveCurrentKp, ActiveCurrentKi, ReactiveCurrentKp, ReactiveCurrentKi;
		public float DCBusVoltageKp, DCBusVoltageKi, ACBusVoltageKp, ACBusVoltageKi;
		public LVEmsGlobal.ErrorType ErrorType;
		public readonly SortedDictionary<int, LVEmsGlobal.Input[]> MeteringInputs = new SortedDictionary<int, LVEmsGlobal.Input[]>();
		public int NbSamplePerInput, NbCycles;
		public readonly SortedDictionary<int, float> BaseFrequency = new SortedDictionary<int, float>();

		/// <summary>Input ranges E1-E4 and I1-I4, all HIGH at start.</summary>
		public readonly LVEmsGlobal.InputRangeE[] RangeE = new LVEmsGlobal.InputRangeE[4];
		public readonly LVEmsGlobal.InputRangeI[] RangeI = new LVEmsGlobal.InputRangeI[4];

		/// <summary>Told of every error type written to the module (the host answers the view changes).</summary>
		public Action<LVEmsGlobal.ErrorType> ErrorTypeSet;

		/// <summary>How many frames were sent.</summary>
		public int RefreshCount, MeteringCount;

		public Device(int index, string serialNumber)
		{
			Index = index;
			SerialNumber = serialNumber;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public string GetModuleSerialNumber()
		{
			return SerialNumber;
		}

		public void OpenStatCom() { Opened = true; }
		public void CloseStatCom() { Opened = false; }
		public void SetStatComType(LVEmsStatCom.FunctionType type) { Type = type; }
		public void SetStatComPower(bool on) { PowerOn = on; }
		public void SetStatComControlMode(LVEmsStatCom.CtrlMode mode) { ControlMode = mode; }
		public void SetStatComVdcRefCommand(float value) { VdcRefCommand = value; }
		public void SetStatComVacRefCommand(float value) { VacRefCommand = value; }
		public void SetStatComPhaseAjuster(int value) { PhaseAjuster = value; }
		public void SetStatComActiveCurrentKp(float value) { ActiveCurrentKp = value; }
		public void SetStatComActiveCurrentKi(float value) { ActiveCurrentKi = value; }
		public void SetStatComReactiveCurrentKp(float value) { ReactiveCurrentKp = value; }
		public void SetStatComReactiveCurrentKi(float value) { ReactiveCurrentKi = value; }
		public void SetStatComDCBusVoltageKp(float value) { DCBusVoltageKp = value; }
		public void SetStatComDCBusVoltageKi(float value) { DCBusVoltageKi = value; }
		public void SetStatComACBusVoltageKp(float value) { ACBusVoltageKp = value; }
		public void SetStatComACBusVoltageKi(float value) { ACBusVoltageKi = value; }
		public void SetErrorType9063(LVEmsGlobal.ErrorType error)
		{
			ErrorType = error;
			if (ErrorTypeSet != null)
				ErrorTypeSet(error);
		}
		public void SetNbSamplePerInput(int nbSamples) { NbSamplePerInput = nbSamples; }
		public void SetNbCycles(int nbCycles) { NbCycles = nbCycles; }

		public void SetMeteringInputs(int channel, ArrayList inputs)
		{
			// A copy: the caller reuses its list.
			LVEmsGlobal.Input[] copy = new LVEmsGlobal.Input[inputs == null ? 0 : inputs.Count];
			if (inputs != null)
				inputs.CopyTo(copy);
			lock (MeteringInputs)
				MeteringInputs[channel] = copy;
		}

		public void SetBaseFrequency(int input, float frequency)
		{
			lock (BaseFrequency)
				BaseFrequency[input] = frequency;
		}

		public int GetSampleFrequency(int input)
		{
			float frequency;
			lock (BaseFrequency)
				BaseFrequency.TryGetValue(input, out frequency);
			return NbCycles == 0 ? 0 : (int)(NbSamplePerInput * frequency / NbCycles);
		}

		public LVEmsGlobal.InputRangeE GetInputRangeSettingE(int channel)
		{
			return RangeE[channel];
		}

		public LVEmsGlobal.InputRangeI GetInputRangeSettingI(int channel)
		{
			return RangeI[channel];
		}

		/// <summary>The StatCom values of the present state: all 0 when not running.</summary>
		public void GetStatComValues(out float id, out float iq, out float vdc)
		{
			// Unlike a module wired to a real StatCom, nothing here is measured. vdc is the DC
			// reference, and id is vdc/400. iq is (AC reference − 83)/10 in DCCO, or the phase
			// value/10 in any other mode. For example, VdcRef 400 and VacRef 103 in DCCO give vdc
			// 400, iq 2 and id 1.
			id = iq = vdc = 0;
			if (!PowerOn)
				return;
			vdc = VdcRefCommand;
			iq = (ControlMode == LVEmsStatCom.CtrlMode.CtrlModeDCCO ? VacRefCommand - 83 : PhaseAjuster) / 10f;
			id = vdc / 400;
		}

		/// <summary>Sends one StatCom frame, encoded as LVStatComGraphicPanel.SetMeterData decodes it.</summary>
		public void RefreshStatCom()
		{
			float id, iq, vdc;
			GetStatComValues(out id, out iq, out vdc);
			float[] values = { id * 100 + 400, iq * 100 + 400, vdc * 10 + 8000, 0 };
			RefreshCount++;
			LVBasicAcqDataProvider.Publish(Index, LVAcqDataType.BasicLoadMeters, values);
		}

		/// <summary>Sends one metering frame: one value per configured channel, in channel order.</summary>
		public void SetStartMeteringAcq(bool continuous)
		{
			Device running = this;
			foreach (Device device in Bench ?? new Device[0])
			{
				if (device.PowerOn)
				{
					running = device;
					break;
				}
			}
			float id, iq, vdc;
			running.GetStatComValues(out id, out iq, out vdc);
			List<float> values = new List<float>();
			lock (MeteringInputs)
			{
				foreach (LVEmsGlobal.Input[] inputs in MeteringInputs.Values)
				{
					LVEmsGlobal.Input input = inputs.Length > 0 ? inputs[0] : LVEmsGlobal.Input.Input_VS1;
					if (input == LVEmsGlobal.Input.Input_VS1)
						values.Add(running.PowerOn && running.ControlMode == LVEmsStatCom.CtrlMode.CtrlModeDCCO ? running.VacRefCommand : 120);
					else if (input == LVEmsGlobal.Input.Input_IS1)
						values.Add(Math.Abs(iq));
					else
						values.Add(vdc);
				}
			}
			MeteringCount++;
			LVBasicAcqDataProvider.Publish(Index, LVAcqDataType.Metering, values.ToArray());
		}

		/// <summary>Every value of the module, a few lines.</summary>
		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			StringBuilder s = new StringBuilder();
			s.AppendFormat(c, "module {0} serial {1} opened {2} type {3} power {4} mode {5}\n", Index, SerialNumber, Opened, Type, PowerOn ? "on" : "off", ControlMode);
			s.AppendFormat(c, "VdcRef {0} VacRef {1} phase {2} error {3}\n", VdcRefCommand, VacRefCommand, PhaseAjuster, ErrorType);
			s.AppendFormat(c, "ActiveCurrentKp {0} ActiveCurrentKi {1} ReactiveCurrentKp {2} ReactiveCurrentKi {3}\n", ActiveCurrentKp, ActiveCurrentKi, ReactiveCurrentKp, ReactiveCurrentKi);
			s.AppendFormat(c, "DCBusVoltageKp {0} DCBusVoltageKi {1} ACBusVoltageKp {2} ACBusVoltageKi {3}\n", DCBusVoltageKp, DCBusVoltageKi, ACBusVoltageKp, ACBusVoltageKi);
			s.Append("metering inputs");
			lock (MeteringInputs)
				foreach (KeyValuePair<int, LVEmsGlobal.Input[]> channel in MeteringInputs)
					s.AppendFormat(c, " {0}:{1}", channel.Key, string.Join("+", channel.Value));
			s.AppendFormat(c, " samples {0} cycles {1} base frequency", NbSamplePerInput, NbCycles);
			lock (BaseFrequency)
				foreach (KeyValuePair<int, float> input in BaseFrequency)
					s.AppendFormat(c, " {0}:{1}", input.Key, input.Value);
			s.Append("\nranges");
			for (int i = 0; i < 4; i++)
				s.AppendFormat(" E{0} {1}", i + 1, RangeE[i] == LVEmsGlobal.InputRangeE.InputRangeE_HIGH ? "HIGH" : "LOW");
			for (int i = 0; i < 4; i++)
				s.AppendFormat(" I{0} {1}", i + 1, RangeI[i] == LVEmsGlobal.InputRangeI.InputRangeI_HIGH ? "HIGH" : "LOW");
			s.AppendFormat(c, "\nrefreshes {0} metering frames {1}", RefreshCount, MeteringCount);
			return s.ToString();
		}
	}

	/// <summary>The factory the host serves as LVDacEmsAcq.rem.</summary>
	public class HostFactory : MarshalByRefObject, IFactory
	{
		public readonly Device[] Devices = { new Device(0, "9063-1000"), new Device(1, "9063-1001") };

		public HostFactory()
		{
			foreach (Device device in Devices)
				device.Bench = Devices;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public object CreateMultiInstance(Type type, int index, object[] args)
		{
			return type == typeof(LVBasicAcqDataProvider) ? new LVBasicAcqDataProvider(index) : null;
		}

		public object GetMultiInstanceOf(Type type, int index)
		{
			if (type == typeof(IEmsDaiController) && index >= 0 && index < Devices.Length)
				return Devices[index];
			return null;
		}
	}
}
