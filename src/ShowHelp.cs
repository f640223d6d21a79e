/*
 * Static WinForms helpers for a sensor monitoring screen. They build real-time value panels in a
 * TabControl from the selected function list, keep check boxes and a combo box in step with
 * function lists keyed by command address, and push each reading into its panel label and a
 * newest-first log text box. They also refill a serial port combo box. addGP2TabConroll hooks
 * Lb_TextChanged onto every value label, so each later label write in updateICON re-fits that
 * label's font. Functions are matched to controls by comparing sName with the control's Text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using 传感器监控软件;
namespace 传感器监控软件
{
    ///<summary>
    /// 文件名：ShowHelp
    /// 功能：显示辅助
    /// </summary>
    public static class ShowHelp
    {
        #region Label数字陡降问题
        /// <summary>
        /// Re-fits the font in 0.25 steps around a width of 130. With AutoSize on, each new Font
        /// makes Width recompute, and the loops rely on that. The first loop shrinks the font while
        /// the label is wider than 130. The second loop grows it while narrower, stopping once
        /// Height exceeds 40. At exactly 130 neither loop runs. k starts at the label's Y and moves
        /// 0.25 against each size step, so shrinking text is pushed down and growing text pulled
        /// up.
        /// </summary>
        public static void Lb_TextChanged(object sender, EventArgs e)
        {
            Label lb = (Label)sender;
            lb.AutoSize = true;
            float size = lb.Font.Size;
            double k = lb.Location.Y;
            FontFamily f = new FontFamily(lb.Font.Name);
            while (lb.Width > 130)
            {
                size -= 0.25F;
                k += 0.25;
                lb.Font = new Font(f, size, FontStyle.Regular, GraphicsUnit.World);
            }
            while (lb.Width < 130)
            {
                if (lb.Height > 40)
                { break; }
                k -= 0.25;
                size += 0.25F;
                lb.Font = new Font(f, size, FontStyle.Regular, GraphicsUnit.World);
            }
            // The label moves only half of k's drift. Example: Y=60 and 8 shrink steps give k=62,
            // so the new Y is (62+60)/2=61.
            lb.Location = new System.Drawing.Point(lb.Location.X, ((int)k + lb.Location.Y) / 2);
            lb.AutoSize = false;
        }
        #endregion
        #region 实时数据功能绘制
        /// <summary>
        /// Lays the group boxes out 4 columns by 2 rows, 8 per tab page. For index num, p = num % 8
        /// gives x = 5 + (p % 4) * 215 and y = 20 + (p / 4) * 140, on page num / 8. Example: num=6
        /// lands on page 0 at (435, 160), and num=9 on page 1 at (220, 20).
        /// </summary>
        public static void addGP2TabConroll(object sender, List<xmlclass000.Gongneng> GNSelected)
        {            
            TabControl tabcontrol = (TabControl)sender;
            int num = 0;
            int j = 2;    //行数
            int k = 4;    //列数
            // Removes all existing pages, so the panels are rebuilt from scratch on every call.
            tabcontrol.Controls.Clear();
            for (int i = 0; i < GNSelected.Count; i++)
            {                
                GroupBox gp = new GroupBox();
                gp.Text = GNSelected[i].sName;
                gp.Location = new Point(5 + (num % (k * j)) % k * 215, 20 + (num % (k * j)) / k * 140);
                gp.Size = new System.Drawing.Size(210, 130);
                gp.Font = new Font("宋体", 15);
                gp.ForeColor = Color.Black;
                Label lb = new Label();
                lb.Text = "---" + GNSelected[i].unit;
                lb.Location = new Point(45, 60);
                lb.Size = new System.Drawing.Size(140, 50);
                lb.Font = new Font("宋体", 20);
                lb.ForeColor = Color.Blue;
                // The handler is attached after the placeholder text is set, so only later value
                // writes trigger resizing.
                lb.TextChanged += new EventHandler(Lb_TextChanged);
                gp.Controls.Add(lb);
                // num grows by one each pass, so pages are created in order and at most one page
                // is added per box.
                if (tabcontrol.TabPages.Count < num / (k * j) + 1)
                {
                    tabcontrol.TabPages.Add("Real-time Data " + (num / (k * j) + 1).ToString());
                    tabcontrol.TabPages[num / (k * j)].BackColor = Color.FromArgb(210, 233, 247);//实时数据背景色
                }
                tabcontrol.TabPages[num / (k * j)].Controls.Add(gp);
                num++;
            }
        }
        #endregion
        #region 关于仪器的设置、查询
        /// <summary>
        /// Clears the passed list and refills that same instance, which is also returned. Each
        /// checked box adds the first function with the same sName, and checked boxes with no match
        /// add nothing. The order follows gb.Controls.
        /// </summary>
        public static List<xmlclass000.Gongneng> updateSelectGN(object sender, List<xmlclass000.Gongneng> ioGN, xmlclass000.INFO ifo)
        {
            ioGN.Clear();
            GroupBox gb = (GroupBox)sender;
            foreach (Control ctrol in gb.Controls)
            {
                if (ctrol is CheckBox)
                {
                    CheckBox ckb = (CheckBox)ctrol;
                    if (ckb.Checked)
                    {
                        for (int i = 0; i < ifo.listGongneng.Count; i++)
                        {
                            if (ckb.Text == ifo.listGongneng[i].sName)
                            {
                                ioGN.Add(ifo.listGongneng[i]);
                                break;
                            }
                        }
                    }
                }
            }
            return ioGN;
        }
        /// <summary>
        /// Checks each box when some function with its name has a cmdaddress, parsed as an int,
        /// that is in gnlist; otherwise unchecks it. cmdaddress must be numeric, or int.Parse
        /// throws.
        /// </summary>
        public static void updateShow(object sender, List<int> gnlist, xmlclass000.INFO ifo)
        {
            GroupBox gb = (GroupBox)sender;
            foreach (Control ctrol in gb.Controls)
            {
                if (ctrol is CheckBox)
                {
                    CheckBox ckb = (CheckBox)ctrol;
                    bool isHas = false;
                    for (int i = 0; i < ifo.listGongneng.Count; i++)    //本控件遍历所有功能
                    {
                        if (ckb.Text == ifo.listGongneng[i].sName && gnlist.Contains(int.Parse(ifo.listGongneng[i].cmdaddress)))
                        {
                            ckb.Checked = true;
                            isHas = true;
                            break;
                        }
                    }
                    if (!isHas)
                        ckb.Checked = false;
                }
            }
        }
        /// <summary>
        /// Lists the names of functions whose parsed cmdaddress is in gnlist, in listGongneng
        /// order. Selects the first one when the list is not empty.
        /// </summary>
        public static void updateGNList(object sender, List<int> gnlist, xmlclass000.INFO ifo)
        {
            ComboBox comboBox_GongNengLiebiao = (ComboBox)sender;
            comboBox_GongNengLiebiao.Items.Clear();
            for (int i = 0; i < ifo.listGongneng.Count; i++)
            {
                if (gnlist.Contains(int.Parse(ifo.listGongneng[i].cmdaddress)))
                {
                    comboBox_GongNengLiebiao.Items.Add(ifo.listGongneng[i].sName);
                }
            }
            if (comboBox_GongNengLiebiao.Items.Count > 0)
                comboBox_GongNengLiebiao.SelectedIndex = 0;
        }
        #endregion
        #region 状态管理
        /// <summary>
        /// Wind direction readings are first turned into a compass word. Then every Label inside
        /// each page control whose Text equals sName gets the value, or "---" when the answer is
        /// not valid, and the given color. A unit of "-" is shown as a space. Only valid answers
        /// are added to the top of the log.
        /// </summary>
        public static void updateICON(object tabcontrol, System.Drawing.Color lablecolor, object txt, CommandAnswer cmdAnswer, xmlclass000.Gongneng gn)
        {
            if (gn.sName == "Wind Direction")
                cmdAnswer = fengxiang(cmdAnswer, gn);
            #region updateICOn
            TabControl tabs = (TabControl)tabcontrol;
            TextBox textbox = (TextBox)txt;
            foreach (Control item1 in tabs.Controls)
            {
                if (item1 is TabPage)
                {
                    foreach (Control ctrol in item1.Controls)
                    {
                        if (ctrol.Text == gn.sName)
                        {
                            foreach (Control item2 in ctrol.Controls)
                            {
                                if (item2 is Label)
                                {
                                    item2.Text = (cmdAnswer.Youxiao ? cmdAnswer.StrValue : "---") + (gn.unit == "-" ? " " : gn.unit);
                                    item2.ForeColor = lablecolor;
                                }
                            }
                        }
                    }
                }
            }
            // Lines.GetUpperBound(0) is the line count minus one, so trimming runs while there are
            // more than 51 lines. Each pass deletes a selection that starts at the second-to-last
            // line.
            while (textbox.Lines.GetUpperBound(0) > 50)//超过50行时删除末尾行
            {
                int one = textbox.GetFirstCharIndexFromLine(textbox.Lines.GetUpperBound(0) - 1);
                int two = textbox.GetFirstCharIndexFromLine(textbox.Lines.GetUpperBound(0));
                textbox.Select(0, 0);//Mono: once Text has been set, the next Select selects nothing without this
                textbox.Select(one, two);
                textbox.SelectedText = "";
            }
            if (cmdAnswer.Youxiao)
                textbox.Text = DateTime.Now.ToString("HH:mm:ss") + gn.sName + ":" + cmdAnswer.StrValue + (gn.unit == "-" ? " " : gn.unit) + "\r\n" + textbox.Text;//实时数据增加
            #endregion
        }
        #region 函数：格式转换 
        /// <summary>
        /// Sets StrValue on the answer and returns it, which updateICON then uses. RtnValue 0 to 7
        /// maps to eight compass points clockwise from North; any other value gives "---".
        /// </summary>
        private static CommandAnswer fengxiang(CommandAnswer cmdAnswer, xmlclass000.Gongneng gn)
        {
            switch (cmdAnswer.RtnValue)
            {
                case 0:
                    cmdAnswer.StrValue = "North";
                    break;
                case 1:
                    cmdAnswer.StrValue = "Northeast";
                    break;
                case 2:
                    cmdAnswer.StrValue = "East";
                    break;
                case 3:
                    cmdAnswer.StrValue = "Southeast";
                    break;
                case 4:
                    cmdAnswer.StrValue = "South";
                    break;
                case 5:
                    cmdAnswer.StrValue = "Southwest";
                    break;
                case 6:
                    cmdAnswer.StrValue = "West";
                    break;
                case 7:
                    cmdAnswer.StrValue = "Northwest";
                    break;
                default:
                    cmdAnswer.StrValue = "---";
                    break;
            }
            return cmdAnswer;
        }
        #endregion
        public static void updateComItem(object sender, string[] ports)//把串口列表更新在控件中
        {
            ComboBox cobx_Port = (ComboBox)sender;
            cobx_Port.Items.Clear();
            for (int c = 0; c < ports.Length; c++)
            {
                cobx_Port.Items.Add(ports[c]);
            }
            // An empty port array leaves the box empty with no selection.
            if (ports.Length > 0)
            {
                cobx_Port.SelectedIndex = 0;
            }
        }
        #endregion  
    }
}
