/*
 * Writes the selected entries as a ten-byte bit mask to registers 0x0200–0x0204 with function code
 * 0x70. It uses the same bit layout that CommandGNGet reads back.
 */
using System.Collections.Generic;
using System.Linq;

using xmlclass000;

namespace 传感器监控软件
{
    class CommandGNSet
    {
       ushort dizhima;
       public CommandGNSet(ushort idizhima)
       {
           dizhima = idizhima;
       }

       public byte[] mingling(List<Gongneng> GNSelected)
       {
           byte[] data = { (byte)dizhima, 0x70,0x02,0x00,
                            0,5,10};
           byte[] sendvalue = new byte[10];
           for (int i = 0; i < GNSelected.Count; i++)
           {
               // Each cmdaddress n sets bit n % 8 of byte 9 - n / 8, so 10 puts 0x04 into
               // sendvalue[8]. Values outside 0–79 index outside the array and throw.
               sendvalue[9- int.Parse(GNSelected[i].cmdaddress) / 8] += (byte)(1<< int.Parse(GNSelected[i].cmdaddress) % 8);
           }
           data = data.Concat<byte>(sendvalue).ToArray();
           data = DataConvert.dataandCRC16(data, data.Length);
           return data;
       }

       public bool jiexi(byte[] ReceivedData)
       {

           if (!CRC16Cls.isCRC16(ReceivedData))
               return false;
           if (ReceivedData[0] == (byte)dizhima &&
               ReceivedData[1] == 0x70)
           {
               return true;
           }
           return false;

       }
    }
}
