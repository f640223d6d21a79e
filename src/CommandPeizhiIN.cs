/*
 * Sends a one-register request at 0x0001 with function code 0xCF. jiexi accepts any reply whose
 * CRC check passes, without looking at the address or function code.
 */
namespace 传感器监控软件
{
    class CommandPeizhiIN : CommandGetSet
    {
        public CommandPeizhiIN(ushort idizhima)
            : base()
        {
            dizhima = idizhima;

        }
        
        public override byte[] mingling()
        {
            byte[] data = { (byte)dizhima, 0xcf, 0, 1,
                              0,1};

            data = DataConvert.dataandCRC16(data, data.Length);
            return data;
        }

        public bool jiexi(byte[] ReceivedData)
        {
            if (CRC16Cls.isCRC16(ReceivedData))
                return true;
            return false;
        }
    }
}
