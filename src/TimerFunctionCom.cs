/*
 * Reads a Gongneng through a CmdAskandAnswerCOM object and parses the stored address text again on
 * each call, so a non-numeric address throws there rather than in the constructor.
 */
using System;
using System.IO.Ports;
namespace 传感器监控软件 {
    public class TimerFunctionCom : TimerFunction {
        CmdAskandAnswerCOM cmdCom;
        string strAdd = "01";

        public TimerFunctionCom(CmdAskandAnswerCOM icmdCom, string istrAdd) {
            cmdCom = icmdCom;
            strAdd = istrAdd;
        }

        public override CommandAnswer GetAnswerFromCard(xmlclass000.Gongneng gn) {
            return cmdCom.WriteandRead(gn, UInt16.Parse(strAdd));
        }
    }
}
