/*
 * Writes a new device address into register 15 with function code 6, sending the frame to the old
 * address. jiexi accepts an eight-byte function-6 reply that passes the CRC check.
 */
using System.Windows.Forms;

namespace 传感器监控软件
{
    class CommandSetAdd
    {
        public byte NewDizhi { get; set; } = 1;

        public byte OldDizhi { get; set; } = 1;


        public CommandSetAdd(ushort ioldDizhi = 1, ushort inewDizhi = 1)
        {
            // The casts keep only the low byte, so 300 becomes 44.
            OldDizhi = (byte)ioldDizhi;
            NewDizhi=(byte)inewDizhi;
        }

        public byte[] mingling()
        {
            byte[] data ={OldDizhi,6,0,0x0f,0, NewDizhi};
                            
            data = DataConvert.dataandCRC16(data, data.Length);
            return data;
        }

        public bool jiexi(byte[] ReceivedData)
        {

            if (!CRC16Cls.isCRC16(ReceivedData))
                return false;
            if (ReceivedData[1].ToString("X2")=="06" && ReceivedData.Length==8)
            {
 
                return true;
            }
            return false;
       
        }


    }
}
