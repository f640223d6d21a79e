/*
 * Writes caijiTime into register 16 at the given address with function code 6, the register
 * CommandGetTime reads. jiexi accepts an eight-byte function-6 reply that passes the CRC check.
 */
using System.Linq;
using System.Windows.Forms;

namespace 传感器监控软件 {
    class CommandSetTime {

        public ushort caijiTime { get; set; } = 1;
        public byte OldDizhi { get; set; } = 1;
        public CommandSetTime(ushort ioldDizhi = 1, uint icaijiTime = 1) {
            OldDizhi = (byte)ioldDizhi;
            // The cast keeps the low 16 bits, so 70000 becomes 4464.
            caijiTime = (ushort)icaijiTime;
        }

        public byte[] mingling() {
            byte[] data = { OldDizhi, 6, 0, 0x10 };

            data = data.Concat<byte>(DataConvert.ushortToBytes(caijiTime)).ToArray();
            data = DataConvert.dataandCRC16(data, data.Length);
            return data;
        }

        public bool jiexi(byte[] ReceivedData) {

            if (!CRC16Cls.isCRC16(ReceivedData))
                return false;
            if (ReceivedData[1].ToString("X2") == "06" && ReceivedData.Length == 8) {
                return true;
            }
            return false;
        }
    }
}
