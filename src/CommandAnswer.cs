/*
 * Holds the parsed result of a read request: a validity flag, the scaled number and its display
 * text. The display text stays "---" until a reply parses.
 */
using System;

using xmlclass000;
namespace 传感器监控软件
{
    public class CommandAnswer
    {
        private bool youxiao = false;
        private double rtnValue = 0.0;
        private string strValue="---";
       
        public double RtnValue
        {
            get { return rtnValue; }
            set { rtnValue = value; }
        }

        public bool Youxiao
        {
            get { return youxiao; }
            set { youxiao = value; }
        }

        public string StrValue
        {
            get { return strValue; }
            set { strValue = value; }
        }



        public CommandAnswer()
        {
        }

        public CommandAnswer(byte[] answer, Gongneng gn)
        {
            // A reply must pass the CRC check, carry function code 3 and be at least six bytes
            // long. Otherwise Youxiao stays false and the values keep their defaults.
            if (!CRC16Cls.isCRC16(answer) || (answer[1] != 3) || answer.Length<6)
            {
                Youxiao = false;
                return;
            }
            Youxiao = true;
            RtnValue = DataConvert.bytetodouble(answer, UInt16.Parse(gn.shujuwei), (UInt16.Parse(gn.youfuhao) == 1), answer[2]);
            RtnValue *= Double.Parse(gn.gongshi);
            // gongshi is both the scale factor and the choice of decimals, matched as exact text.
            // A value of 123 with "0.1" becomes 12.3 and "12.3", while any other factor, such as
            // "0.01", gets two decimals.
            if (gn.gongshi=="1")
              StrValue = RtnValue.ToString("f0");
            else if (gn.gongshi == "0.1")
                StrValue = RtnValue.ToString("f1");
            else if (gn.gongshi == "0.001")
                StrValue = RtnValue.ToString("f3");
            else
                 StrValue = RtnValue.ToString("f2");
        }
    }
}
