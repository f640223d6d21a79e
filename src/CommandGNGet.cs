/*
 * Reads five registers from 0x0200 and turns the ten returned data bytes into the list of bit
 * numbers that are set.
 */
using System.Collections.Generic;

namespace 传感器监控软件
{
    class CommandGNGet : CommandGetSet
    {
        public CommandGNGet(ushort idizhima)
            : base()
        {
            dizhima = idizhima;
        }

        public override byte[] mingling()
        {
            byte[] data = { (byte)dizhima, 0x03,0x02,0x00,
                          0,5};

            data = DataConvert.dataandCRC16(data, data.Length);
            return data;
        }

        public List<int>  jiexi(byte[] ReceivedData)
        {
            List<int> result = new List<int>();
            if (!CRC16Cls.isCRC16(ReceivedData))
                return result;
            // Five registers give a byte count of 10, so a full reply runs past index 12. The
            // address byte is not compared.
            if (ReceivedData[1] == 0x03 &&
                ReceivedData[2]==10 && ReceivedData.Length >12)
            {
                return byteTolist(ReceivedData);
            }
            return result;

        }

        public static List<int> byteTolist(byte[] ReceivedData)
        {
            List<int> result = new List<int>();
            // Walks data bytes 12 down to 3, so byte 12 holds numbers 0–7 and byte 3 holds 72–79.
            // For example, byte 12 = 0x05 and byte 11 = 0x01 give 0, 2 and 8, in ascending order.
            for (int i = 12; i > 2; i--)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (((ReceivedData[i] & (1 << j)) != 0))
                        result.Add((12 - i) * 8 + j);
                }
            }
            return result;
        } 

    }
}
