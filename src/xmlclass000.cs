using System.Collections.Generic;

namespace xmlclass000
{
    /// <summary>
    /// 功能：传感器的一个测量功能（Gongneng.xml 中的一项）
    /// </summary>
    public class Gongneng
    {
        public string sName;
        public string unit;
        public string cmdaddress;
        public string cmdlength;
        public string shujuwei;
        public string youfuhao;
        public string gongshi;
    }

    /// <summary>
    /// 功能列表，由 XmlSerializer 从 Gongneng.xml 读入
    /// </summary>
    public class INFO
    {
        public List<Gongneng> listGongneng;
    }
}
