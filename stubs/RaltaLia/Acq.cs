// Stand-in for the maker's RaltaLia.Acq library: acquisition frames, the providers that the
// host serves them from, and the client thread that pulls them into the instrument.
using System;
using System.Collections.Generic;
using System.Threading;

namespace RaltaLia.Acq
{
	/// <summary>Kinds of frames: the StatCom values, and the metering values of a module.</summary>
	public enum LVAcqDataType
	{
		BasicLoadMeters,
		Metering
	}

	/// <summary>A frame of raw bytes, sent by value from the host to the instrument.</summary>
	[Serializable]
	public abstract class LVAcqData : ICloneable
	{
		protected internal byte[] mData;
		private LVAcqDataType dataType;

		protected LVAcqData(LVAcqDataType dataType, int nbBytes)
		{
			this.dataType = dataType;
			mData = new byte[nbBytes];
		}

		public LVAcqDataType DataType
		{
			get { return dataType; }
		}

		public abstract object Clone();
	}

	public interface IAcqDataProvider
	{
		/// <summary>Waits up to timeout ms for frames; returns those received, or null.</summary>
		LVAcqData[] GetData(int timeout);
	}

	public interface IAcqClient
	{
	}

	public delegate IAcqDataProvider InitializeAcq();

	public delegate void UpdateData(LVAcqData[] aData);

	/// <summary>
	/// Served by the host for one module: frames of the type given to InitDataReception that the
	/// module publishes are queued here until the instrument pulls them.
	/// </summary>
	public class LVBasicAcqDataProvider : MarshalByRefObject, IAcqDataProvider
	{
		private static readonly List<LVBasicAcqDataProvider> providers = new List<LVBasicAcqDataProvider>();
		private readonly Queue<LVAcqData> frames = new Queue<LVAcqData>();
		private Type dataType;
		private int index;

		public LVBasicAcqDataProvider(int index)
		{
			this.index = index;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void InitDataReception(Type dataType, int index, int nbBuffers)
		{
			this.dataType = dataType;
			this.index = index;
			lock (providers)
			{
				providers.Add(this);
			}
		}

		/// <summary>
		/// Sends one frame of the given kind, holding values as 4-byte floats, to every provider of
		/// the module whose data type is of that kind.
		/// </summary>
		public static void Publish(int index, LVAcqDataType kind, float[] values)
		{
			lock (providers)
			{
				foreach (LVBasicAcqDataProvider provider in providers)
				{
					if (provider.index != index)
						continue;
					LVAcqData frame = (LVAcqData)Activator.CreateInstance(provider.dataType, true);
					if (frame.DataType != kind)
						continue;
					Buffer.BlockCopy(values, 0, frame.mData, 0, Math.Min(frame.mData.Length, values.Length * 4));
					lock (provider.frames)
					{
						provider.frames.Enqueue(frame);
						Monitor.PulseAll(provider.frames);
					}
				}
			}
		}

		public LVAcqData[] GetData(int timeout)
		{
			lock (frames)
			{
				if (frames.Count == 0)
					Monitor.Wait(frames, timeout);
				if (frames.Count == 0)
					return null;
				LVAcqData[] result = frames.ToArray();
				frames.Clear();
				return result;
			}
		}
	}

	/// <summary>
	/// Thread that gets its provider from the InitializeAcq delegate, then hands every batch of
	/// frames from it to the UpdateData delegate until StopThread.
	/// </summary>
	public class LVAcqClient : IAcqClient
	{
		private readonly InitializeAcq initialize;
		private readonly UpdateData update;
		private readonly Thread thread;
		private volatile bool running = true;

		public LVAcqClient(InitializeAcq initialize, UpdateData update)
		{
			this.initialize = initialize;
			this.update = update;
			thread = new Thread(Run);
			thread.IsBackground = true;
		}

		public void ResumeThread()
		{
			thread.Start();
		}

		public void StopThread()
		{
			running = false;
			if (thread.IsAlive && thread != Thread.CurrentThread)
				thread.Join();
		}

		private void Run()
		{
			IAcqDataProvider provider = null;
			while (running)
			{
				try
				{
					if (provider == null)
						provider = initialize();
					LVAcqData[] data = provider.GetData(200);
					if (data != null && running)
						update(data);
				}
				catch (Exception e)
				{
					// The host may not answer yet: try again shortly.
					System.Diagnostics.Trace.WriteLine("LVAcqClient: " + e.Message);
					provider = null;
					Thread.Sleep(500);
				}
			}
		}
	}
}
