/*
 * Reads a Gongneng over TCP through a CmdAskandAnswerNet, which several instances share when they
 * use the same IP and port.
 */
using System;
using System.Net.Sockets;
namespace 传感器监控软件 {
    public class TimerFunctionNet : TimerFunction {

        public CmdAskandAnswerNet Cmdnet { get; set; }
        ushort dizhima;//the connection may be shared with other instances, each keeps its own device address


        public TimerFunctionNet(ref CmdAskandAnswerNet icmdnet, string strIP, int intPort, string strAdd) {
                dizhima = UInt16.Parse(strAdd);

                // If the caller's object is missing or points elsewhere, a new one is created and
                // written back through ref, so the next instance built with the same variable and
                // endpoint reuses it.
                if (icmdnet == null || icmdnet.Ipaddress != strIP || icmdnet.Port != intPort)
                {
                    Cmdnet = new CmdAskandAnswerNet(strIP, intPort);
                    Cmdnet.Dizhima = dizhima;
                    icmdnet = Cmdnet;
                }
                else
                {
                    Cmdnet = icmdnet;
                    Cmdnet.Dizhima = dizhima;
                }
       
        }

        /// <summary>
        /// 获取指定gongneng的值
        /// </summary>
        /// <param name="gn">功能类，包括获取指令的方式等</param>
        /// <returns></returns>
        public override CommandAnswer GetAnswerFromCard(xmlclass000.Gongneng gn)
        {
            // Both are set right before the call because another instance sharing Cmdnet may have
            // changed them.
            Cmdnet.Gn = gn;
            Cmdnet.Dizhima = dizhima;
            return Cmdnet.WriteandRead();//省去判断是否有应答的值
        }

        public override string WriteandRead(string inputStr) {
            // Sends raw text without touching Gn or Dizhima.
            return Cmdnet.WriteandRead(inputStr);
        }
    }
}
