using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace 传感器监控软件
{
    /// <summary>
    /// JZCanshuType,JZCanShu 传入RLY，JZ命令的参数
    /// </summary>
    internal struct CanshuInput
    {
        /// <summary>
        /// RLY,dizhimaAdd 传入RLY命令的参数
        /// </summary>
        public ushort dizhimaAdd;// 设备地址后台
        /// <summary>
        /// RLY,dizhimaAddNew 传入RLY命令的参数
        /// </summary>
        public ushort dizhimaAddNew;//设备地址界面显示
        /// <summary>
        /// RLY,gongnengs 传入RLY命令的参数
        /// </summary>
        public List<xmlclass000.Gongneng> gongnengs;
        /// <summary>
        /// RLY,gongneng 传入RLY命令的参数
        /// </summary>
        public xmlclass000.Gongneng gongneng;
        /// <summary>
        /// RLY,rlyProp 传入RLY命令的参数
        /// </summary>
        public RLYProp rlyProp;
        /// <summary>
        /// RLY,jidianqi 传入RLY命令的参数
        /// </summary>
        public int jidianqi;
        /// <summary>
        /// JZ,jzCanshu 传JZ命令的参数
        /// </summary>
        public JZCanshu jzCanshu;
        public ushort caijiTime;
        public ushort turangleixing;
        public ushort wenduxishu;
        public ushort botelv;
        /// <summary>
        /// 传入TR命令的参数
        /// </summary>
        public TuRangJZCanshu TurangjzCanshu;
        /// <summary>
        /// 传入TR命令的参数
        /// </summary>
        public ushort jiaozhunTongdao;
    }
    /// <summary>
    /// Struct copies get their own field values, but listInt is a reference, so all copies share
    /// one list.
    /// </summary>
    internal struct CanshuOutput
    {
        /// <summary>
        /// A default instance holds null here, not an empty string.
        /// </summary>
        public string strResult;
        /// <summary>
        /// Defaults to false, so an output whose flag was never set reads as failure.
        /// </summary>
        public bool isSuccess;
        public List<int> listInt;
        public CommandAnswer answer;
        public RLYProp rlyProp;
        public JZCanshu jzCanshu;
        public TuRangJZCanshu TurangjzCanshu;
    }
    //命令工厂接口
    internal interface IFactory
    {
        CommandUnion CreateOpertion();
    }

    /// <summary>
    /// 开启停止
    /// </summary>
    public struct RLYProp
    {
        /// <summary>
        /// 0:报警继电器模式;1:断点报警模式;2:手动报警模式
        /// </summary>
        public int jidianqi;
        /// <summary>
        /// 功能码 01读写
        /// </summary>
        public ushort func;
        /// <summary>
        /// 不用(0)
        /// </summary>
        public ushort rever;
        /// <summary>
        /// 0关断开;1开 解除报警 ;2 启动报警输出
        /// </summary>
        public ushort status;
        /// <summary>
        /// 高5位:报警类型  01:断点报警 02:范围报警;03:期值报警;07:超限报警。低11位:传感器通道
        /// </summary>
        public ushort data_type;
        /// <summary>
        /// 低11位:传感器通道
        /// </summary>
        public ushort watch_addr;
        /// <summary>
        /// These four are signed int, unlike the ushort fields, so they can hold negative values.
        /// </summary>
        public int warning_up;
        public int warning_down;
        public int c_up;
        public int c_down;
    }
    /// <summary>
    /// 校准系数
    /// </summary>
    public struct JZCanshu
    {
        /// <summary>
        /// Signed, so negative coefficients are representable; a default instance gives 0 and 0.
        /// </summary>
        public int k;
        public int b;
    }

    public struct NetInfo
    {
        public string mac;
        public string ip;
        public string sn;
        public string gw;
        public string dns;
        public string dhcp_mode;
        public string cpuid;
        /// <summary>
        /// Copying NetInfo copies only this reference, so copies share the array; it is null by
        /// default.
        /// </summary>
        public byte[] buffer;
    }
}
