/*
 * Sends a fixed frame to address 0xFF asking for register 15, the register CommandSetAdd writes.
 * The frame is sent as is, without dataandCRC16.
 */
using System;
using System.Windows.Forms;

namespace 传感器监控软件
{
    class CommandGetAdd
    {

        public byte[] mingling()
        {
            byte[] data = { 0xff, 3, 0, 15  ,0,1,0xa1,0xd7};
            return data;
        }

        public string jiexi(byte[] ReceivedData)
        {
          string result="";
            if (!CRC16Cls.isCRC16(ReceivedData))
                return result;
            if (ReceivedData[0].ToString("X2")=="FF" &&
                ReceivedData[1].ToString("X2")=="03" &&
                ReceivedData[2].ToString("X2") == "01" &&
                ReceivedData.Length == 6)
            {
                // A six-byte reply with one data byte gives that byte as decimal text, so 0x05
                // gives "5".
                return ReceivedData[3].ToString();
            }
            return result;

        }


    }
}
