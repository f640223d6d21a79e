/*
 * Builds a six-byte read request with function code 0x03 for register 0x020A, count 6, and passes
 * it through DataConvert.dataandCRC16. jiexi needs a passing CRC check, the own address and
 * function 0x03, then returns up to ten bytes after the three-byte header as hex text, or an empty
 * string.
 */
using System.Linq;

namespace 传感器监控软件
{
    class ComandGetID:CommandGetSet
    {

 public ComandGetID(ushort idizhima):base()
        {
            dizhima = idizhima;

        }
        
        public override byte[] mingling()
        {
            byte[] data = { (byte)dizhima, 0x03, 0x02, 0x0a,
                              0x00,0x06};

            data = DataConvert.dataandCRC16(data, data.Length);
            return data;
        }

        public string jiexi(byte[] ReceivedData)
        {
            string result = "";
            if (!CRC16Cls.isCRC16(ReceivedData))
                return result;
            if(ReceivedData[0] ==(byte)dizhima && 
                ReceivedData[1].ToString("X2")=="03" )
            {
                return  DataConvert.byteToHexStr(ReceivedData.Skip(3).Take(10).ToArray());
            }
            return result;

        }

    }
}
