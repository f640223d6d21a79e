/*
 * Reads one measurement over a shared serial port: WriteandRead makes a command from
 * IFactoryGetData, gives it the port, the function and the device address, runs jiexi and returns
 * only the parsed answer.
 */
using System.IO.Ports;

using xmlclass000;
namespace 传感器监控软件
{
    public class CmdAskandAnswerCOM
    {
        SerialPort sp;

        public CmdAskandAnswerCOM(SerialPort isp)
        {
            sp = isp;
        }

        /// <summary>
        /// 通过串口读取指定gongneng的值
        /// </summary>
        public CommandAnswer WriteandRead(Gongneng gn, ushort dizhima)
        {
            CommandUnion cmd = new IFactoryGetData().CreateOpertion();
            cmd.sp = sp;
            cmd.input.gongneng = gn;
            cmd.input.dizhimaAdd = dizhima;
            return cmd.jiexi().answer;
        }
    }
}
