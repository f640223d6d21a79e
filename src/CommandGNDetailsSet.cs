/*
 * Builds a frame that writes one block of function parameters from an RLYProp to a node, then
 * checks the node's answer. Block addresses, field order and field widths match what
 * CommandGNDetailsGet.jiexi reads, so values read there can be edited and written back. jiexi here
 * accepts any reply whose CRC holds and whose address and function byte echo the request.
 */
using System.Linq;
namespace 传感器监控软件
{
    //设置节点的功能参数
    class CommandGNDetailsSet : CommandGetSet
    {
        /// <summary>
        /// Values to send; the constructor stores the block index on it, and mingling reads that
        /// index back.
        /// </summary>
        private RLYProp rlyProp;
        public CommandGNDetailsSet(ushort idizhima, int ijidianji, RLYProp irlyProp)
        {
            dizhima = idizhima;
            rlyProp = irlyProp;
            rlyProp.jidianqi = ijidianji;
        }
        public override byte[] mingling()
        {
            // An index outside 0–3 leaves the address 0x0000.
            byte[] byteaddressID = new byte[2];

            //0 告警信息及继电器控制功能
            //1 EEPROM存储器写保护状态
            //2 看门狗功能
            //3 采样方式设置
            switch (rlyProp.jidianqi)
            {
                case 0:
                    byteaddressID = DataConvert.ushortToBytes(0x0220);
                    break;
                case 1:
                    byteaddressID = DataConvert.ushortToBytes(0x0240);
                    break;
                case 2:
                    byteaddressID = DataConvert.ushortToBytes(0x0260);
                    break;
                case 3:
                    byteaddressID = DataConvert.ushortToBytes(0x0280);
                    break;

            }


            // Header: address, function 0x70, register address, register count 13 and byte count
            // 0x1A (26).
            byte[] data = { (byte)dizhima, 0x70, byteaddressID[0], byteaddressID[1], 0x00, 0x0D,0x1A};
            
            // Five 16-bit and four 32-bit fields, all high byte first, make up the 26 data bytes;
            // the finished frame is 7 + 26 + 2 = 35 bytes.
            data = data.Concat(DataConvert.ushortToBytes(rlyProp.func)).ToArray();
            data = data.Concat(DataConvert.ushortToBytes(rlyProp.rever)).ToArray();
            data = data.Concat(DataConvert.ushortToBytes(rlyProp.status)).ToArray();
            data = data.Concat(DataConvert.ushortToBytes(rlyProp.data_type)).ToArray();
            data = data.Concat(DataConvert.ushortToBytes(rlyProp.watch_addr)).ToArray();
            data = data.Concat(DataConvert.intToBytes(rlyProp.warning_up)).ToArray();
            data = data.Concat(DataConvert.intToBytes(rlyProp.warning_down)).ToArray();
            data = data.Concat(DataConvert.intToBytes(rlyProp.c_up)).ToArray();
            data = data.Concat(DataConvert.intToBytes(rlyProp.c_down)).ToArray();
            

            data = DataConvert.dataandCRC16(data, data.Length);

            return data;
        }

        public bool jiexi(byte[] ReceivedData)
        {
            if (!CRC16Cls.isCRC16(ReceivedData)) return false;
            
            // The reply carries no data to parse; only the echoed address and function code are
            // checked.
            if (ReceivedData[0] == (byte)dizhima && ReceivedData[1] == 0x70)
            {
                
                return true;
            }
            else
                return false;
        }
    }
}
