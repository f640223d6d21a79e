/*
 * Reads four registers at 0x0004 with function code 0xCF and converts them into a JZCanshu holding
 * k and b, the values CommandJZSet writes.
 */
namespace 传感器监控软件
{
    class CommandJZGet : CommandGetSet
    {
 public CommandJZGet(ushort idizhima):base()
        {
            dizhima = idizhima;

        }
        
        public override byte[] mingling()
        {
            byte[] data = { (byte)dizhima, 0xcf, 0, 4,
                              0,4};

            data = DataConvert.dataandCRC16(data, data.Length);
            return data;
        }

        public JZCanshu jiexi(byte[] ReceivedData)
        {
            JZCanshu result = new JZCanshu();

            if (!CRC16Cls.isCRC16(ReceivedData))
                return result;
            if(ReceivedData[0] ==(byte)dizhima && 
                ReceivedData[1].ToString("X2")=="CF" )
            {
                // k starts right after the three-byte header and b starts four bytes later. A
                // failed check returns the JZCanshu as first constructed.
                result.k = DataConvert.bytetoint(ReceivedData, 3);
                result.b = DataConvert.bytetoint(ReceivedData, 7);           
            }

            return result;

        }
    }
}
