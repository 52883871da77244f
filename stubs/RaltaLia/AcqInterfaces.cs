// Stand-in for the maker's RaltaLia.AcqInterfaces library: the remoting interfaces between the
// host and its instruments.
using System;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.AcqInterfaces
{
	/// <summary>Served by the host (LVDacEmsAcq.rem) and by each instrument (its factory).</summary>
	public interface IFactory
	{
		object CreateMultiInstance(Type type, int index, object[] args);

		object GetMultiInstanceOf(Type type, int index);
	}

	/// <summary>What the host sees of an instrument.</summary>
	public interface IInstrument
	{
		event InstrumentClosingHandler Closing;

		event InstrumentLoadedHandler Loaded;

		event InstrumentAskingHandler AskingData;

		void AskData();
	}
}
