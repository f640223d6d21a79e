/*
 * Drives the main window through its public controls and methods. The three tests check that
 * starting shows one check box per configured function, that monitoring a checked function puts
 * its value and unit on the first real-time tab, and that reading from an address that never
 * answers reports failure. The test that changes the device address restores address 1 afterwards,
 * because the other tests in the shared collection use address 1.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using 传感器监控软件;

namespace SensorMonitor.Tests
{
    /// <summary>The main window under Xvfb, with the sensor stand-in.</summary>
    [Collection("sensor line")]
    public class MainFormTests
    {
        [Fact]
        public void StartShowsOneCheckBoxPerFunction()
        {
            using (var form = new MainForm())
            {
                form.Show();
                // Names are compared in list order against check box texts in control order, so a
                // missing, extra or reordered box fails.
                Assert.Equal(MainForm.LoadInfo().listGongneng.Select(g => g.sName), form.groupBox_GongNeng.Controls.OfType<CheckBox>().Select(c => c.Text));
                form.Close();
            }
        }

        [Fact]
        public void MonitoringShowsTheValueInRealTimeData()
        {
            using (var form = new MainForm())
            {
                form.Show();
                form.cobx_Port.Text = SensorTests.SerialPath;
                form.OpenSerialPort();
                form.txt_AddressNew.Text = "5";
                Assert.Equal("done", form.SetAddress());
                try
                {
                    form.groupBox_GongNeng.Controls.OfType<CheckBox>().First(c => c.Text == "Temperature").Checked = true;
                    form.StartMonitoring();
                    Label value = form.tabControl_Shishi.TabPages[0].Controls[0].Controls.OfType<Label>().Single();
                    // The label is filled while monitoring runs, so this pumps the message loop
                    // for up to 100 × 50 ms (about 5 s) and stops early once the text starts with
                    // 23.5.
                    for (int i = 0; i < 100 && !value.Text.StartsWith("23.5"); i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                    Assert.Equal("23.5℃", value.Text);
                }
                finally
                {
                    // This runs even when an assertion fails, so the device always goes back to
                    // address 1.
                    form.txt_AddressNew.Text = "1";
                    form.SetAddress();
                }
                form.Close();
            }
        }

        [Fact]
        public void ReadingsWithoutAValidReplySayFailed()
        {
            using (var form = new MainForm())
            {
                form.Show();
                form.cobx_Port.Text = SensorTests.SerialPath;
                form.OpenSerialPort();
                // No test assigns address 9, so both reads below get no valid reply.
                form.txt_Address.Text = "9";
                Assert.StartsWith("failed", form.ReadCalibration());
                Assert.StartsWith("failed", form.ReadBlock());
                form.Close();
            }
        }
    }
}
