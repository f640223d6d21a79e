/*
 * Sends a one-register request at 0x0002 with function code 0xCF, then judges the reply as text
 * instead of checking a CRC.
 */
using System;
using System.Linq;

namespace 传感器监控软件
{
    class CommandPeizhiOUT : CommandGetSet
    {
        public CommandPeizhiOUT(ushort idizhima)
            : base()
        {
            dizhima = idizhima;

        }

        public override byte[] mingling()
        {
            byte[] data = { (byte)dizhima, 0xcf, 0, 2, 
                          0,1};

            data = DataConvert.dataandCRC16(data, data.Length);
            return data;
        }

        public bool jiexi(byte[] ReceivedData)
        {
            string data = "";
            for (int i = 0; i < ReceivedData.Length; i++)
            {
                // Each byte becomes one character, so the match is a byte-for-byte ASCII
                // comparison. An empty reply gives false.
                data += ((char)ReceivedData[i]).ToString();
            }
            if (data.Contains("con") || data.Contains("out"))
            {
                return true;
            }
            return false;
        }
    }
}
