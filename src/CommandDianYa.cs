/*
 * Requests one register at 0x0003 with function code 0xCF from the given address and reads the
 * reply into a CommandAnswer.
 */
namespace 传感器监控软件
{
    class CommandDianYa : CommandGetSet
    {
        public CommandDianYa(ushort idizhima)
            : base()
        {
            dizhima = idizhima;

        }

        public override byte[] mingling()
        {
            byte[] data = { (byte)dizhima, 0xcf, 0, 3,
                              0,1};

            data = DataConvert.dataandCRC16(data, data.Length);
            return data;
        }

        public CommandAnswer jiexi(byte[] ReceivedData)
        {
            CommandAnswer result = new CommandAnswer();

            if (!CRC16Cls.isCRC16(ReceivedData))
                return result;
            if (ReceivedData[0] == (byte)dizhima &&
                ReceivedData[1].ToString("X2") == "CF")
            {
                // Only the number is set, scaled down by 1000, and StrValue keeps "---". A reply
                // from another address or with another function code leaves Youxiao false.
                result.RtnValue = DataConvert.bytetodouble(ReceivedData, 3, true, 2) / 1000;
                result.Youxiao = true;
            }

            return result;

        }




    }
}
