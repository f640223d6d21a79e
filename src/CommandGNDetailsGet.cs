/*
 * Builds a request to read one block of a node's function parameters and parses the reply into an
 * RLYProp. mingling picks the register start address from the block index, asks for 13 registers
 * with function 0x03 and appends the CRC-16. jiexi checks the CRC, the function and the byte
 * count, then reads the fields at fixed high-byte-first offsets.
 */
using System.Collections.Generic;

namespace 传感器监控软件
{
    //获取节点的功能参数
    class CommandGNDetailsGet : CommandGetSet
    {
        /// <summary>
        /// Block index 0–3 from the caller; mingling turns it into the register address.
        /// </summary>
        private int jidianqi=0;
        public CommandGNDetailsGet(ushort idizhima, int ijidianji)
        {
            dizhima = idizhima;
            jidianqi = ijidianji;
        }
        public override byte[] mingling()
        {
            // An index outside 0–3 leaves this zeroed, so the request targets register 0x0000.
            byte[] byteaddressID = new byte[2];

            //0 告警信息及继电器控制功能
            //1 EEPROM存储器写保护状态
            //2 看门狗功能
            //3 采样方式设置
            switch (jidianqi)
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


            // 0x000D registers are 26 bytes, which matches the 0x1A byte count jiexi expects.
            byte[] data = { (byte)dizhima, 0x03, byteaddressID[0], byteaddressID[1], 0x00, 0x0D };
            data = DataConvert.dataandCRC16(data, data.Length);

            return data;
        }

        public RLYProp jiexi(byte[] ReceivedData)
        {


            // A failed check or a wrong shape yields a default RLYProp, not null.
            if (!CRC16Cls.isCRC16(ReceivedData)) return new RLYProp();
            // 31 bytes are needed: address, function, count, 26 data bytes and 2 CRC bytes.
            if (ReceivedData[1] == 0x03 && ReceivedData[2] == 0x1A&&ReceivedData.Length>30)
            {
                RLYProp rP = new RLYProp();
                rP.func = DataConvert.bytetoushort(ReceivedData, 3);
                rP.rever = DataConvert.bytetoushort(ReceivedData, 5);
                rP.status = DataConvert.bytetoushort(ReceivedData, 7);
                rP.data_type = DataConvert.bytetoushort(ReceivedData, 9);
                rP.watch_addr = DataConvert.bytetoushort(ReceivedData, 11);
                // The four 32-bit values follow the five 16-bit ones and end at byte 28, just
                // before the CRC.
                rP.warning_up = DataConvert.bytetoint(ReceivedData, 13);
                rP.warning_down = DataConvert.bytetoint(ReceivedData, 17);
                rP.c_up = DataConvert.bytetoint(ReceivedData, 21);
                rP.c_down = DataConvert.bytetoint(ReceivedData, 25);
                
                return rP;
            }
            else
                return new RLYProp();
        }
    }
}
