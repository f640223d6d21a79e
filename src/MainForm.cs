/*
 * Runs a Windows Forms window that talks to a sensor through a serial port or a network converter,
 * polls selected measurement functions once a second, and reads or writes the sensor's settings.
 * The constructor places every control at fixed coordinates through Add and Btn, and OnLoad builds
 * the function checkboxes from Gongneng.xml. Opening a port or connecting creates timerFunction,
 * which the polling timer, Read once and Send rely on. The settings buttons instead build a new
 * command object per click through Run, which reads the target address and block index from the
 * form at that moment. Most button actions go through Command, so both results and exceptions end
 * up as lines at the top of the log box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using xmlclass000;
namespace 传感器监控软件
{
    /// <summary>
    /// 主窗口：连接、实时数据和传感器的设置、查询
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Each name must match a public field of RLYProp, because ReadBlock and SetBlock reach
        /// those fields by reflection by name; the order also fixes each box's place in the
        /// three-column grid.
        /// </summary>
        static readonly string[] RlyFields = { "func", "rever", "status", "data_type", "watch_addr", "warning_up", "warning_down", "c_up", "c_down" };

        INFO info;
        internal readonly GroupBox groupBox_GongNeng = new GroupBox { Text = "Functions" };
        internal readonly ComboBox cobx_Port = new ComboBox();
        readonly ComboBox comboBox_GongNengLiebiao = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly TabControl tabControl_Shishi = new TabControl();
        readonly TextBox txt_Log = new TextBox { Multiline = true, WordWrap = false, ScrollBars = ScrollBars.Both };
        internal readonly TextBox txt_Address = new TextBox { Text = "1" };
        readonly TextBox txt_IP = new TextBox { Text = "127.0.0.1" };
        readonly TextBox txt_Port = new TextBox { Text = "5001" };
        internal readonly TextBox txt_AddressNew = new TextBox();
        readonly TextBox txt_Time = new TextBox();
        readonly TextBox txt_K = new TextBox();
        readonly TextBox txt_B = new TextBox();
        readonly TextBox txt_Text = new TextBox();
        readonly ComboBox cobx_Jidianqi = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        readonly Dictionary<string, TextBox> rlyBoxes = new Dictionary<string, TextBox>();
        readonly Timer timer = new Timer { Interval = 1000 };

        SerialPort sp;
        CmdAskandAnswerNet cmdNet;
        TimerFunction timerFunction;
        /// <summary>
        /// Functions polled by Timer_Tick; replaced from the checkboxes each time monitoring
        /// starts.
        /// </summary>
        List<Gongneng> GNSelected = new List<Gongneng>();

        public MainForm()
        {
            Text = "传感器监控软件";
            ClientSize = new Size(1320, 770);
            Add(new Label(), 10, 10, 45, "Port");
            Add(cobx_Port, 60, 10, 170);
            Btn("Open serial port", 235, 10, OpenSerialPort);
            Add(new Label(), 10, 40, 45, "IP");
            Add(txt_IP, 60, 40, 100);
            Add(new Label(), 165, 40, 60, "TCP port");
            Add(txt_Port, 230, 40, 50);
            Btn("Connect network", 285, 40, ConnectNetwork);
            Add(new Label(), 10, 70, 50, "Address");
            Add(txt_Address, 60, 70, 50);
            Add(groupBox_GongNeng, 10, 100, 400);
            Add(comboBox_GongNengLiebiao, 10, 330, 170);
            // Puts the command address of the chosen function into the watch_addr box, so the next
            // Set block sends it; the list only gains items after Read functions.
            comboBox_GongNengLiebiao.SelectedIndexChanged += (s, e) =>
                rlyBoxes["watch_addr"].Text = DataConvert.gn2cmdaddress(comboBox_GongNengLiebiao.Text, info.listGongneng).ToString();
            Btn("Read once", 185, 330, ReadOnce);
            Btn("Monitoring start", 10, 360, StartMonitoring);
            // Stops the ticks and clears the flag Timer_Tick checks; the selected functions and
            // tabs stay as they are.
            Btn("Monitoring stop", 140, 360, () => { timer.Stop(); if (timerFunction != null) timerFunction.IsTimerEnable = false; });
            Add(txt_Text, 10, 390, 270);
            // Before a port is opened or the network connected, timerFunction is null; the
            // resulting exception is logged by Command as a failure.
            Btn("Send", 285, 390, () => Command("Text command", () => timerFunction.WriteandRead(txt_Text.Text)));

            Btn("Read address", 430, 10, () => Command("Read address", () => ReadInto(new IFactoryGetAdd(), txt_Address)));
            Add(new Label(), 565, 10, 80, "New address");
            Add(txt_AddressNew, 645, 10, 55);
            Btn("Set address", 705, 10, () => Command("Set address", SetAddress));
            Btn("Read sampling time", 430, 40, () => Command("Read sampling time", () => ReadInto(new IFactoryGetTime(), txt_Time)));
            Add(new Label(), 565, 40, 70, "Time");
            Add(txt_Time, 640, 40, 60);
            // ushort.Parse rejects empty, non-numeric or above-65535 text before anything is sent.
            Btn("Set sampling time", 705, 40, () => Command("Set sampling time",
                () => Done(Run(new IFactorySetTime(), caijiTime: ushort.Parse(txt_Time.Text)).isSuccess)));
            Btn("Read functions", 430, 70, () => Command("Read functions", ReadFunctions));
            // The function list is built into a fresh list, so GNSelected, which the monitor uses,
            // is left untouched.
            Btn("Set functions", 705, 70, () => Command("Set functions",
                () => Done(Run(new IFactorySetGN(), gongnengs: ShowHelp.updateSelectGN(groupBox_GongNeng, new List<Gongneng>(), info)).isSuccess)));
            Btn("Read ID", 430, 100, () => Command("Read ID", () => Valid(Run(new IFactoryGetID()).strResult)));
            Btn("Read voltage", 705, 100, () => Command("Read voltage", ReadVoltage));
            Btn("Read calibration", 430, 130, () => Command("Read calibration", ReadCalibration));
            Add(new Label(), 565, 130, 15, "k");
            Add(txt_K, 580, 130, 55);
            Add(new Label(), 640, 130, 15, "b");
            Add(txt_B, 655, 130, 45);
            Btn("Set calibration", 705, 130, () => Command("Set calibration",
                () => Done(Run(new IFactorySetJZ(), jzCanshu: new JZCanshu { k = int.Parse(txt_K.Text), b = int.Parse(txt_B.Text) }).isSuccess)));
            Add(new Label(), 430, 160, 40, "Block");
            Add(cobx_Jidianqi, 475, 160, 50);
            cobx_Jidianqi.Items.AddRange(new object[] { "0", "1", "2", "3" });
            cobx_Jidianqi.SelectedIndex = 0;
            Btn("Read block", 565, 160, () => Command("Read block", ReadBlock));
            Btn("Set block", 705, 160, () => Command("Set block", SetBlock));
            for (int i = 0; i < RlyFields.Length; i++)
            {
                // Three columns 140 px apart and rows 30 px apart: index 4, watch_addr, gets
                // column 1, row 1, so its label sits at x 570 and its box at x 655, both at y 220.
                // Nine fields fill rows at y 190, 220 and 250.
                Add(new Label(), 430 + i % 3 * 140, 190 + i / 3 * 30, 85, RlyFields[i]);
                rlyBoxes[RlyFields[i]] = Add(new TextBox(), 515 + i % 3 * 140, 190 + i / 3 * 30, 55, "0");
            }
            Btn("Config mode in", 430, 280, () => Command("Config mode in", () => Done(Run(new IFactoryPeizhiIn()).isSuccess)));
            Btn("Config mode out", 565, 280, () => Command("Config mode out", () => Done(Run(new IFactoryPeizhiOut()).isSuccess)));

            Add(tabControl_Shishi, 10, 430, 890);
            tabControl_Shishi.Height = 330;
            Add(txt_Log, 910, 10, 400);
            txt_Log.Height = 750;
            timer.Tick += Timer_Tick;
            // The null-conditional covers closing the window when no port was ever opened.
            FormClosed += (s, e) => { timer.Stop(); sp?.Close(); };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            info = LoadInfo();
            for (int i = 0; i < info.listGongneng.Count; i++)
                groupBox_GongNeng.Controls.Add(new CheckBox { Text = info.listGongneng[i].sName, Location = new Point(10 + i % 2 * 190, 20 + i / 2 * 24), Width = 180 });
            // Rounds the row count up: five functions give (5 + 1) / 2 = 3 rows, so a height of 30
            // + 72 = 102.
            groupBox_GongNeng.Height = 30 + (info.listGongneng.Count + 1) / 2 * 24;
            // Port names are read once, while the form loads.
            ShowHelp.updateComItem(cobx_Port, SerialPort.GetPortNames());
        }

        /// <summary>读入程序旁的功能列表 Gongneng.xml</summary>
        internal static INFO LoadInfo()
        {
            // The file is looked up in the program's base directory, not the working directory; a
            // read or parse error here is not caught by Command.
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gongneng.xml")))
                return (INFO)new XmlSerializer(typeof(INFO)).Deserialize(file);
        }

        T Add<T>(T control, int x, int y, int width, string text = null) where T : Control
        {
            // Only position and width are set; the control keeps its default height, which is why
            // the tab control and log box get heights afterwards.
            control.SetBounds(x, y, width, control.Height);
            if (text != null)
                control.Text = text;
            Controls.Add(control);
            return control;
        }

        void Btn(string text, int x, int y, Action click)
        {
            // Every button gets the same 130 px width.
            Add(new Button(), x, y, 130, text).Click += (s, e) => click();
        }

        void Log(string text)
        {
            // The newest line goes on top; the whole text is rebuilt on each call.
            txt_Log.Text = DateTime.Now.ToString("HH:mm:ss") + " " + text + "\r\n" + txt_Log.Text;
        }

        /// <summary>运行一个命令，把结果或失败写进日志，程序继续</summary>
        void Command(string name, Func<string> job)
        {
            // Parse errors, port timeouts and failed replies all become log lines, so a bad input
            // does not stop the program.
            try
            {
                Log(name + ": " + job());
            }
            catch (Exception ex)
            {
                Log(name + " failed: " + ex.Message);
            }
        }

        static string Done(bool isSuccess) => isSuccess ? "done" : "failed (no valid reply)";

        /// <summary>
        /// An empty strResult is how a command reports no valid reply.
        /// </summary>
        static string Valid(string result) => result != "" ? result : "failed (no valid reply)";

        CanshuOutput Run(IFactory factory, ushort dizhimaAddNew = 0, ushort caijiTime = 0, List<Gongneng> gongnengs = null,
            RLYProp rlyProp = default(RLYProp), JZCanshu jzCanshu = default(JZCanshu))
        {
            // A new command object per call; it gets the serial port and a fresh input, and jiexi
            // sends and parses, with unused parameters left at their defaults.
            CommandUnion cmd = factory.CreateOpertion();
            cmd.sp = sp;
            // Address and block index are taken from the form at call time; a non-numeric address
            // throws before anything is sent.
            cmd.input = new CanshuInput
            {
                dizhimaAdd = ushort.Parse(txt_Address.Text), dizhimaAddNew = dizhimaAddNew, caijiTime = caijiTime, gongnengs = gongnengs,
                jidianqi = cobx_Jidianqi.SelectedIndex, rlyProp = rlyProp, jzCanshu = jzCanshu
            };
            return cmd.jiexi();
        }

        internal void OpenSerialPort()
        {
            Command("Open serial port", () =>
            {
                // Closing the earlier port first lets the same port name be opened again.
                sp?.Close();
                // 9600 baud, 8 data bits, no parity, one stop bit; a read waits at most 1000 ms.
                sp = new SerialPort(cobx_Port.Text, 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 1000 };
                sp.Open();
                // Polling keeps the address text as it is at this moment.
                timerFunction = new TimerFunctionCom(new CmdAskandAnswerCOM(sp), txt_Address.Text);
                return sp.PortName + " open";
            });
        }

        void ConnectNetwork()
        {
            Command("Connect network", () =>
            {
                // cmdNet is passed by ref, the only place in this form that can set it;
                // serverState is then asked of it, and SetAddress later reads its Ipaddress and
                // Port.
                timerFunction = new TimerFunctionNet(ref cmdNet, txt_IP.Text, int.Parse(txt_Port.Text), txt_Address.Text);
                return cmdNet.serverState() ? "the converter answers" : "failed: the converter does not answer";
            });
        }

        internal void StartMonitoring()
        {
            if (timerFunction == null)
            {
                Log("Monitoring failed: open a serial port or connect the network first");
                return;
            }
            // The selection is taken at start; ticking boxes while running changes nothing until
            // the next start.
            GNSelected = ShowHelp.updateSelectGN(groupBox_GongNeng, GNSelected, info);
            ShowHelp.addGP2TabConroll(tabControl_Shishi, GNSelected);
            timerFunction.IsTimerEnable = true;
            timer.Start();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // Skips the tick while monitoring is off or a previous pass has not yet cleared
            // IsFunctionRun.
            if (!timerFunction.IsTimerEnable || timerFunction.IsFunctionRun)
                return;
            timerFunction.IsFunctionRun = true;
            foreach (Gongneng gn in GNSelected)
            {
                // Functions are asked one after another, in list order, within a single tick.
                CommandAnswer answer = timerFunction.GetAnswerFromCard(gn);
                ShowHelp.updateICON(tabControl_Shishi, answer.Youxiao ? Color.Blue : Color.Red, txt_Log, answer, gn);
                if (answer.Youxiao)
                    WriteLog.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + gn.sName + ":" + answer.StrValue + (gn.unit == "-" ? "" : gn.unit));
            }
            timerFunction.IsFunctionRun = false;
        }

        void ReadOnce()
        {
            Command("Read " + comboBox_GongNengLiebiao.Text, () =>
            {
                // First throws when the combobox text names no loaded function, for example before
                // Read functions has filled the list.
                Gongneng gn = info.listGongneng.First(g => g.sName == comboBox_GongNengLiebiao.Text);
                CommandAnswer answer = timerFunction.GetAnswerFromCard(gn);
                return answer.Youxiao ? answer.StrValue + (gn.unit == "-" ? "" : gn.unit) : "failed (no valid reply)";
            });
        }

        /// <summary>读取一个设置，有效时显示在box中</summary>
        string ReadInto(IFactory factory, TextBox box)
        {
            string result = Run(factory).strResult;
            // An empty reply leaves the box's earlier text in place.
            if (result != "")
                box.Text = result;
            return Valid(result);
        }

        internal string SetAddress()
        {
            bool isSuccess = Run(new IFactorySetAdd(), dizhimaAddNew: ushort.Parse(txt_AddressNew.Text)).isSuccess;
            if (isSuccess)
            {
                // From here on every Run call targets the new address, and the rebuilt polling
                // object takes its enabled state from the timer so running monitoring carries on.
                txt_Address.Text = txt_AddressNew.Text;
                if (timerFunction is TimerFunctionCom)//the polling object asks the address it was made with
                    timerFunction = new TimerFunctionCom(new CmdAskandAnswerCOM(sp), txt_Address.Text) { IsTimerEnable = timer.Enabled };
                else if (timerFunction is TimerFunctionNet)
                    timerFunction = new TimerFunctionNet(ref cmdNet, cmdNet.Ipaddress, cmdNet.Port, txt_Address.Text) { IsTimerEnable = timer.Enabled };
            }
            return Done(isSuccess);
        }

        string ReadFunctions()
        {
            List<int> gnlist = Run(new IFactoryGetGN()).listInt;
            // An empty list counts as failure, which also covers a sensor with no function
            // enabled.
            if (gnlist.Count == 0)
                return "failed (no valid reply or none enabled)";
            ShowHelp.updateShow(groupBox_GongNeng, gnlist, info);
            ShowHelp.updateGNList(comboBox_GongNengLiebiao, gnlist, info);
            // The reply is given as the function names now listed in the combobox.
            return string.Join(", ", comboBox_GongNengLiebiao.Items.Cast<string>());
        }

        string ReadVoltage()
        {
            CommandAnswer answer = Run(new IFactoryGetDianya()).answer;
            // f3 gives three decimals: 3.3 becomes 3.300 V.
            return answer.Youxiao ? answer.RtnValue.ToString("f3") + " V" : "failed (no valid reply)";
        }

        internal string ReadCalibration()
        {
            JZCanshu jz = Run(new IFactoryGetJZ()).jzCanshu;
            // The default value serves as the failure marker, so a real reading of k = 0, b = 0 is
            // also reported as failed and the boxes keep their text.
            if (jz.Equals(default(JZCanshu)))
                return "failed (no valid reply or k = b = 0)";
            txt_K.Text = jz.k.ToString();
            txt_B.Text = jz.b.ToString();
            return "k = " + jz.k + ", b = " + jz.b;
        }

        internal string ReadBlock()
        {
            object rlyProp = Run(new IFactoryGetGNDetails()).rlyProp;
            // As with calibration, an all-default block cannot be told apart from no reply.
            if (rlyProp.Equals(default(RLYProp)))
                return "failed (no valid reply or an all-zero block)";
            foreach (string field in RlyFields)
                rlyBoxes[field].Text = typeof(RLYProp).GetField(field).GetValue(rlyProp).ToString();
            return string.Join(", ", RlyFields.Select(f => f + " = " + rlyBoxes[f].Text));
        }

        string SetBlock()
        {
            // Held as object so every SetValue writes into the same instance that is cast and
            // sent; with a typed local of a value type, each call would box and change a separate
            // copy.
            object rlyProp = new RLYProp();
            foreach (string field in RlyFields)
            {
                var fieldInfo = typeof(RLYProp).GetField(field);
                // Convert.ChangeType turns the box text into the field's own type; letters or an
                // out-of-range number throw here, before anything is sent.
                fieldInfo.SetValue(rlyProp, Convert.ChangeType(rlyBoxes[field].Text, fieldInfo.FieldType));
            }
            return Done(Run(new IFactorySetGNDetails(), rlyProp: (RLYProp)rlyProp).isSuccess);
        }
    }
}
