/*
 * Writes k and b with function code 0xCE to the same four registers that CommandJZGet reads. jiexi
 * accepts a reply that passes the CRC check and comes from the same address with that function
 * code.
 */
using System.Linq;

namespace 传感器监控软件
{
    class CommandJZSet : CommandGetSet
    {
        JZCanshu jZCanshu;
        public CommandJZSet(ushort idizhima,JZCanshu ijZCanshu)
            : base()
        {
            dizhima = idizhima;
            jZCanshu=ijZCanshu;

        }
        
        public override byte[] mingling()
        {
            // The 8 is a byte count placed before the two values that intToBytes appends, k first
            // and then b.
            byte[] data = { (byte)dizhima, 0xce, 0, 4,
                              0,4,8};
            data = data.Concat( DataConvert.intToBytes(jZCanshu.k)).ToArray();
            data = data.Concat( DataConvert.intToBytes(jZCanshu.b)).ToArray();
            data = DataConvert.dataandCRC16(data, data.Length);
            return data;
        }

        public bool jiexi(byte[] ReceivedData)
        {
            if (!CRC16Cls.isCRC16(ReceivedData))
                return false;
            if (ReceivedData[0] == (byte)dizhima &&
                ReceivedData[1].ToString("X2") == "CE")
            {
                return true;
            }
            return false;
        }

    }
}
