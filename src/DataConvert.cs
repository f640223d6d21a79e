/*
 * Converts between the high-byte-first order of device frames and .NET numbers, and formats bytes
 * as hex and dotted text. It also appends CRC-16 to outgoing frames and looks up limits and
 * register addresses in xmlclass000.Gongneng definitions. The read helpers return 0 when too few
 * bytes remain after the index. The write helpers produce the matching layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace 传感器监控软件
{
    class DataConvert
    {

        /// <summary>
        /// 从byte字节数组里的某个位置字节转换成short
        /// </summary>
        /// <param name="byteFrom">byte字节数组</param>
        /// <param name="index">开始字节位置</param>
        public static short bytetoshort(byte[] byteFrom, int index)
        {
            short result1 = 0;
            //---单片机的shorta与win32的shorta是不一样的，是反过来的
            if (byteFrom.Length > index + 1)
            {
                // The frame sends the high byte first, so swapping the pair lets BitConverter on a
                // little-endian machine read it correctly: 0xFF,0xFE gives -2.
                byte[] a = new byte[2];
                a[0] = byteFrom[index + 1];
                a[1] = byteFrom[index];
                result1 = BitConverter.ToInt16(a, 0);
            }
            return result1;
        }

        /// <summary>
        /// 从byte字节数组里的某个位置字节转换成ushort
        /// </summary>
        /// <param name="byteFrom">byte字节数组</param>
        /// <param name="index">开始字节位置</param>
        public static ushort bytetoushort(byte[] byteFrom, int index)
        {
            ushort result = 0;

           
         
            if (byteFrom.Length > index + 1)
            {
                // Same swap as bytetoshort: bytes 0x01,0x02 give 258.
                byte[] a = new byte[2];
                a[0] = byteFrom[index + 1];
                a[1] = byteFrom[index];
                result = BitConverter.ToUInt16(a, 0);
            }
            //---单片机的shorta与win32的shorta是不一样的，是反过来的
            

            return result;
        }

        /// <summary>
        /// 从byte字节数组里的某个位置字节转换成int
        /// </summary>
        /// <param name="byteFrom">byte字节数组</param>
        /// <param name="index">开始字节位置</param>
        public static int bytetoint(byte[] byteFrom, int index)
        {
            int result1 = 0;
            //---单片机的shorta与win32的shorta是不一样的，是反过来的
            if (byteFrom.Length > index + 3)
            {
                // All four bytes are reversed: 0x00,0x00,0x01,0x00 gives 256.
                byte[] a = new byte[4];
                a[0] = byteFrom[index + 3];
                a[1] = byteFrom[index + 2];
                a[2] = byteFrom[index + 1];
                a[3] = byteFrom[index];
                //数据帧中的低地址对应高高字节，
                result1 = BitConverter.ToInt32(a, 0);
            }
            return result1;
        }

        /// <summary>
        /// 从byte字节数组里的某个位置字节转换成uint
        /// </summary>
        /// <param name="byteFrom">byte字节数组</param>
        /// <param name="index">开始字节位置</param>
        public static uint bytetouint(byte[] byteFrom, int index)
        {
            uint result = 0;



            if (byteFrom.Length > index + 3)
            {
                // Reversed like bytetoint, but 0xFF,0xFF,0xFF,0xFF gives 4294967295 instead of -1.
                byte[] a = new byte[4];
                a[0] = byteFrom[index + 3];
                a[1] = byteFrom[index + 2];
                a[2] = byteFrom[index + 1];
                a[3] = byteFrom[index];
                //数据帧中的低地址对应高高字节，
                result = BitConverter.ToUInt32(a, 0);
            }
            //---单片机的shorta与win32的shorta是不一样的，是反过来的
            

            return result;
        }


        /// <summary>
        /// 将byte字节数组中某个位置的数据转换为double，但未转换工程信息
        /// </summary>
        public static double bytetodouble(byte[] byteFrom, int index, bool youfuhao, int quzhiLenth = 2)
        {
            // quzhiLenth selects a 2- or 4-byte read and youfuhao the signed form; any other
            // length, or any exception, leaves 0.
            double n = 0;
            try
            {
                if (quzhiLenth == 2)
                {
                    if (youfuhao)
                        n = bytetoshort(byteFrom, index);
                    else
                        n = bytetoushort(byteFrom, index);
                }
                else if (quzhiLenth == 4)
                {
                    if (youfuhao)
                        n = bytetoint(byteFrom, index);
                    else
                        n = bytetouint(byteFrom, index);
                }
            }
            catch
            {

            }
            return n;
        }

        public static string byteToHexStr(byte[] bytes)
        {
            // Each byte becomes two uppercase hex digits with no separator, so {0x0A,0xFF} gives
            // "0AFF"; null gives an empty string.
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    returnStr += bytes[i].ToString("X2");
                }
            }
            return returnStr;
        }

        /// <summary>
        /// 数据和CRC校验码联合
        /// </summary>
        public static byte[] dataandCRC16(byte[] data, int len)
        {
            // The checksum covers only the first len bytes but is appended after the whole array;
            // callers pass the full length, which yields a frame two bytes longer.
            return data.Concat(CRC16Cls.CRC16(data, len)).ToArray();
        }


        //将十六进制字符串转化为正常IP
        public static string strToIPDNSGWSN(string str)
        {
            // The first eight characters are read as four hex pairs, each printed in decimal, so
            // "FF" becomes 255. Short or non-hex text makes a parse throw, and an empty string is
            // returned.
            string str1 = "";
            try
            {
                str1 = Convert.ToInt32(str.Substring(0, 2), 16).ToString() + "." + Convert.ToInt32(str.Substring(2, 2), 16).ToString() + "." +
                       Convert.ToInt32(str.Substring(4, 2), 16).ToString() + "." + Convert.ToInt32(str.Substring(6, 2), 16).ToString();
            }
            catch { }

            return str1;
        }

        /// <summary>
        /// 将32位整数转换成四个字节
        /// </summary>
        public static byte[] intToBytes(int value)
        {
            // High byte first, the inverse of bytetoint: 258 gives 00 00 01 02.
            byte[] src = new byte[4];
            src[0] = (byte)((value >> 24) & 0xFF);
            src[1] = (byte)((value >> 16) & 0xFF);
            src[2] = (byte)((value >> 8) & 0xFF);
            src[3] = (byte)(value & 0xFF);
            return src;
        }
        public static byte[] ushortToBytes(ushort value)
        {
            // 0x0220 gives {0x02, 0x20}, which is how register addresses go into request frames.
            byte[] src = new byte[2];
            src[0] = (byte)((value >> 8) & 0xFF);
            src[1] = (byte)(value & 0xFF);
            return src;
        }
        public static byte[] shortToBytes(short value)
        {
            byte[] src = new byte[2];
            src[0] = (byte)((value >> 8) & 0xFF);
            src[1] = (byte)(value & 0xFF);
            return src;
        }
      
        /// <summary>
        /// Returns {min, max}: the raw integer range scaled by the gongshi factor.
        /// </summary>
        public static double[] setNumMaxMin(xmlclass000.Gongneng gnCanshu)
        {
            // These values stay when cmdlength is neither "1" nor "2".
            double maxNum=0xFFFF;
            double minNum = 0;

            // "1" selects the 16-bit range and "2" the 32-bit one; youfuhao "1" selects signed.
            if (gnCanshu.cmdlength == "1")
            {
                if (gnCanshu.youfuhao == "1")
                {
                    maxNum = 32767;
                    minNum = -32767;
                }
                else
                {
                    maxNum = 65535;
                    minNum = 0;
                }
            }
            else if (gnCanshu.cmdlength == "2")
            {
                if (gnCanshu.youfuhao == "1")
                {
                    maxNum = 2147483647;
                    minNum = -2147483647;
                }
                else
                {
                    maxNum = 4294967295;
                    minNum = 0;
                }
            }

            // double.Parse throws if gongshi is not numeric. With cmdlength "1", youfuhao "0" and
            // gongshi "0.1", the result is {0, 6553.5}.
            return new double[2] { minNum * double.Parse(gnCanshu.gongshi), maxNum * double.Parse(gnCanshu.gongshi) };
        }

        //通过功能名称找地址
        public static ushort gn2cmdaddress(string ignname, List<xmlclass000.Gongneng> gnlist)
        {
            // The first entry whose sName matches wins, and its cmdaddress is parsed as decimal; a
            // missing name gives 0, the same as address 0.
            for (int i = 0; i < gnlist.Count; i++)
            {
                if (gnlist[i].sName == ignname)
                {
                   return  ushort.Parse(gnlist[i].cmdaddress);
                }
            }
            return 0;

        }
    }
}
