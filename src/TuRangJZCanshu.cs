/*
 * Holds thirteen ushort values that any code can read but only code in the same assembly can set.
 * As a struct it is copied on assignment, so a change to a copy does not reach the original.
 */
namespace 传感器监控软件
{
    public struct TuRangJZCanshu
    {
        public ushort iData1 { get; internal set; }
        public ushort iData2 { get; internal set; }
        public ushort iData3 { get; internal set; }
        public ushort iData4 { get; internal set; }
        public ushort iData5 { get; internal set; }
        public ushort iData6 { get; internal set; }
        public ushort iData7 { get; internal set; }
        public ushort iData8 { get; internal set; }
        public ushort iData9 { get; internal set; }
        public ushort iData10 { get; internal set; }
        public ushort iData11 { get; internal set; }
        public ushort iData12 { get; internal set; }
        public ushort iData13 { get; internal set; }
    }
}
