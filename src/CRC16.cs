/*
 * Computes and checks the 16-bit frame checksum: CRC16 starts from 0xFFFF and folds each byte in
 * bit by bit with the reflected polynomial 0xA001, the Modbus CRC-16, returning the low byte
 * first. isCRC16 recomputes it over all but the last two bytes of a frame and compares.
 */
namespace 传感器监控软件
{
    /// <summary>
    /// CRC-16校验生成和检验类
    /// </summary>
    class CRC16Cls
    {

       
        /// <summary>
        /// CRC-16的校验
        /// </summary>
        public static bool isCRC16(byte[] data)
        {
            // Two bytes or fewer cannot hold both a payload and a checksum.
            if (data.Length <= 2) return false;

            try
            {
                // For an 8-byte frame the CRC covers bytes 0–5 and is compared with bytes 6 and 7.
                byte[] a = CRC16(data, data.Length - 2);
                if (a[0] == data[data.Length - 2] && a[1] == data[data.Length - 1])
                {
                    return true;
                }

            }
            catch
            {



            }
            return false;
        }

        public static byte[] CRC16(byte[] data, int len)
        {
            if (len > 0)
            {
                ushort crc = 0xFFFF;
                for (int i = 0; i < len; i++)
                {
                    crc = (ushort)(crc ^ (data[i]));
                    for (int j = 0; j < 8; j++)
                    {
                        crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                    }
                }

                byte hi = (byte)((crc & 0xFF00) >> 8);  //高位置
                byte lo = (byte)(crc & 0x00FF);         //低位置
                return new byte[] { lo, hi };
            }

            // With nothing to checksum, two zero bytes come back.
            return new byte[2];
        }
    }
}
