using System;
using RaltaLia.Acq;
using RaltaLia.Instruments;
using System.Collections;

namespace RaltaLia.Instruments.LVStatCom
{
    /// <summary>
    /// A Node Data class dedicated to the Basic Load Meters.
    /// </summary>
    [Serializable()]
    class LVStatComData : LVAcqData
    {
        private const int NB_BYTES = 16;    // 1 channel * 4 floats * 4 bytes

        /// <summary>
        /// Class constructor.
        /// </summary>
        public LVStatComData()
            : base(LVAcqDataType.BasicLoadMeters, NB_BYTES)
        {
        }

        /// <summary>
        /// Make a deep copy of this object.
        /// </summary>
        /// <returns>A deep copy of this object.</returns>
        public override object Clone()
        {
            LVStatComData newObject = new LVStatComData();   // Create a new data object of the same type.

            // Only the raw byte buffer is carried over to the copy.
            mData.CopyTo(newObject.mData, 0);                // Copy the byte array's data over to the new object.
            return newObject;
        }


        public ArrayList GetAllChannels()
        {
           ArrayList listsChannels = new ArrayList();

           // Only channel 0 exists, so the list always holds a single float[4].
           for (int i = 0; i < 1; i++)
                listsChannels.Add(GetData(i));

            return listsChannels;
        }

        private float[] GetData(int channel)
        {
            float f = 0.0f;
            // 1 channel * 4 floats
            Int16 nbFloatsPerChannel = 4;
            float[] datas = new float[nbFloatsPerChannel];

            // Any channel other than 0 returns four zeros, the array's default values.
            if (channel < 1)
            {
                unsafe
                {
                    int nPos;
                    for (int i = 0; i < nbFloatsPerChannel; i++)
                    {
                        // Floats are 4 bytes each and a channel holds 4 floats. For channel 0, i =
                        // 2 this gives bytes 8 to 11.
                        nPos = (i * 4) + (channel * 4 * 4);

                        // Bytes are copied in buffer order into the float's memory, so they are
                        // read in the machine's byte order.
                        byte* pbyConverter = (byte*)&f;
                        *(pbyConverter + 0) = mData[nPos + 0];
                        *(pbyConverter + 1) = mData[nPos + 1];
                        *(pbyConverter + 2) = mData[nPos + 2];
                        *(pbyConverter + 3) = mData[nPos + 3];
                        datas.SetValue(f, i);
                    }
                }
            }
            return datas;
        }
    }
}
