/*
 * CommandAsk turns a device address, a register address and a length into the six-byte request
 * laid out in Command, then passes it through DataConvert.dataandCRC16. Command only holds the
 * fields, and its function code stays at its default 3 because neither CommandAsk constructor sets
 * it.
 */
using System;
using System.Text;


namespace 传感器监控软件 {
    class CommandAsk {

        Command cmd = new Command();
        /// <summary>
        /// 帮助类，将参数变为指定的传感器的指令
        /// </summary>
        /// <param name="dizhi">传感器的地址</param>
        /// <param name="changdu"></param>
        /// <param name="cmdaddress">指令的地址</param>
        public CommandAsk(ushort dizhi = 1, ushort changdu = 1, ushort cmdaddress = 0) {
            cmd.DizhiMa = (byte)dizhi;
            // On a little-endian host BitConverter gives the low byte first, so index 1 goes first
            // to send the value high byte first: a length of 0x0102 becomes Changdu1 0x01 and
            // Changdu2 0x02.
            byte[] byteArrayOfint16 = BitConverter.GetBytes(changdu);
            cmd.Changdu1 = byteArrayOfint16[1];
            cmd.Changdu2 = byteArrayOfint16[0];
            byte[] byteArrayOfint16cmd = BitConverter.GetBytes(cmdaddress);
            cmd.Dizhi1 = byteArrayOfint16cmd[1];
            cmd.Dizhi2 = byteArrayOfint16cmd[0];
        }

        /// <summary>
        /// 帮助类，将参数变为指定的传感器的指令
        /// </summary>
        /// <param name="gn">功能类，包括指令的地址和长度</param>
        /// <param name="dizhi">传感器的地址</param>
        public CommandAsk(xmlclass000.Gongneng gn,  ushort dizhi = 1 ) {
            cmd.DizhiMa = (byte)dizhi;
            // gn.cmdlength and gn.cmdaddress are decimal strings, and UInt16.Parse throws on empty
            // or non-numeric text or on values above 65535.
            byte[] byteArrayOfint16 = BitConverter.GetBytes(UInt16.Parse(gn.cmdlength));
            cmd.Changdu1 = byteArrayOfint16[1];
            cmd.Changdu2 = byteArrayOfint16[0];
            byte[] byteArrayOfint16cmd = BitConverter.GetBytes(UInt16.Parse(gn.cmdaddress));
            cmd.Dizhi1 = byteArrayOfint16cmd[1];
            cmd.Dizhi2 = byteArrayOfint16cmd[0];
        }

        public byte[] mingling() {
            // Order on the wire is address, function code, register address high and low, then
            // length high and low. For example, address 1, register 10 and length 2 give 01 03 00
            // 0A 00 02 before dataandCRC16.
            byte[] re = { cmd.DizhiMa, cmd.GongNengMa, cmd.Dizhi1, cmd.Dizhi2, cmd.Changdu1, cmd.Changdu2 };
            re = DataConvert.dataandCRC16(re, re.Length);
            return re;
        }
    }

    class Command
    {
        private byte dizhima = 1;
        private byte gongnengma = 3;
        private byte dizhi1 = 0;
        private byte dizhi2 = 0;
        private byte changdu1 = 0;
        private byte changdu2 = 0;
        private byte[] jiaoyan = new byte[2];

        public byte DizhiMa {
            get {
                return dizhima;
            }
            set {
                dizhima = value;
            }
        }

        public byte GongNengMa {

            get {
                return gongnengma;
            }
            set {
                gongnengma = value;
            }
        }
        public byte Dizhi1 {
            get { return dizhi1; }
            set { dizhi1 = value; }
        }

        public byte Dizhi2 {
            get { return dizhi2; }
            set { dizhi2 = value; }
        }

        public byte Changdu1 {
            get { return changdu1; }
            set { changdu1 = value; }
        }

        public byte Changdu2 {
            get { return changdu2; }
            set { changdu2 = value; }
        }
    }
}
