using System;
using System.Drawing;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.LVStatCom
{
    /// <summary>
    /// State of the instrument that the host keeps between sessions: the StatCom type and control
    /// mode (stored as numbers), the references, the phase and the window's place and size.
    /// </summary>
    [Serializable()]
    public class LVStatComSerializable : IEmsSerializable
    {
        public int StatComType;
        public int CtrlMode;
        public int PhaseAjuster;
        public float VdcRefCommand;
        public float VacRefCommand;
        public Point WindowLocation;
        public Size WindowSize;
    }
}
