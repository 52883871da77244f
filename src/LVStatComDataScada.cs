using System;
using RaltaLia.Acq;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.LVStatCom
{
    /// <summary>
    /// A metering frame of the slave 9063 for the SCADA view: one float per metering channel, in
    /// the order RefreshScadaMeters configures them (VS1, IS1, VDC3).
    /// </summary>
    [Serializable()]
    class LVStatComDataScada : LVAcqData
    {
        private const int NB_BYTES = 12;    // 3 channels * 1 float * 4 bytes

        public LVStatComDataScada()
            : base(LVAcqDataType.Metering, NB_BYTES)
        {
        }

        public override object Clone()
        {
            LVStatComDataScada newObject = new LVStatComDataScada();
            mData.CopyTo(newObject.mData, 0);
            return newObject;
        }

        /// <summary>
        /// The values the SCADA diagram shows for the control mode: the AC voltage in voltage
        /// control (DCCO), the reactive power (AC voltage times AC current) in var control
        /// (LGCO); then the AC current and the DC bus voltage.
        /// </summary>
        public float[] GetAllData(int dualIndex, LVEmsStatCom.CtrlMode ctrlMode)
        {
            float voltage = BitConverter.ToSingle(mData, 0);
            float current = BitConverter.ToSingle(mData, 4);
            float dcVoltage = BitConverter.ToSingle(mData, 8);

            if (ctrlMode == LVEmsStatCom.CtrlMode.CtrlModeLGCO)
                return new float[] { voltage * current, current, dcVoltage };
            return new float[] { voltage, current, dcVoltage };
        }
    }
}
