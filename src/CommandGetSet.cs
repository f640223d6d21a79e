/*
 * Base for commands that carry an address and build one frame.
 */
namespace 传感器监控软件
{
    class CommandGetSet
    {
        public ushort dizhima;
        public virtual byte[] mingling()
        {
            return new byte[] { 0 };
        }
    }
}
