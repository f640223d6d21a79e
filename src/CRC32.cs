/*
 * Computes the standard CRC-32 of a byte array through a 256-entry lookup table. It uses the
 * reflected polynomial 0xEDB88320, an all-ones start and a final inversion. GetCRC32Str rebuilds
 * the table itself, so no earlier call is needed. For ASCII "123456789" the result is 0xCBF43926.
 */
using System;

namespace 传感器监控软件
{
    /// <summary>
    /// CRC-32校验生成和检验类
    /// </summary>
    class CRC32Cls
    {
        #region CRC32 私有属性分量
        /// <summary>
        /// CRC32的数据地址表长度
        /// </summary>
        protected UInt64[] Crc32Table;
        #endregion

        /// <summary>
        /// CRC-32的数值生成
        /// </summary>
        public void GetCRC32Table()
        {
            Crc32Table = new UInt64[256];
            UInt64 tmpCRC;
            // 256个值初始化 
            for (int i = 0; i < 256; i++)
            {
                tmpCRC = (UInt64)i;
                for (int j = 8; j > 0; j--)
                {
                    //CRC32
                    if ((tmpCRC & 1) == 1) tmpCRC = (tmpCRC >> 1) ^ 0xEDB88320;
                    else tmpCRC >>= 1;
                }
                Crc32Table[i] = tmpCRC;
            }
        }

        /// <summary>
        /// CRC-32的值获取
        /// </summary>
        /// <param name="buffer">码流数组</param>
        public UInt64 GetCRC32Str(byte[] buffer)
        {
            //计算CRC的数值表
            GetCRC32Table();
            //置所有位为1
            UInt64 value = 0xffffffff;
            int len = buffer.Length;
            for (int i = 0; i < len; i++)
            {
                // The low byte of the register XOR the input byte picks the table entry, which is
                // mixed into the register shifted right by one byte.
                value = (value >> 8) ^ Crc32Table[(value & 0xFF) ^ buffer[i]];
            }
            //生成CRC32数静值
            return value ^ 0xffffffff;
        }
    }
}
