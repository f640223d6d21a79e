/*
 * Base whose two virtual methods return an empty CommandAnswer and an empty string.
 * TimerFunctionNet overrides both, and TimerFunctionCom overrides only GetAnswerFromCard.
 */
using System.IO.Ports;
namespace 传感器监控软件
{
    public class TimerFunction
    {
        public bool IsTimerEnable { get; set; } = false;
        public bool IsFunctionRun { get; set; } = false;//当前函数是否正在运行

        /// <summary>
        /// 获取采集卡传送过来的数据
        /// </summary>
        /// <returns></returns>
        public virtual CommandAnswer GetAnswerFromCard(xmlclass000.Gongneng gn)
        {
            return new CommandAnswer();
        }

        public virtual string WriteandRead(string text)
        {
            return "";
        }
    }
}
