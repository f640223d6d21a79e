/*
 * Runs each command factory against a device on the serial port named by SENSOR_SERIAL and, in the
 * network test, a TCP server on SENSOR_TCP_PORT. Each test gets a port from the constructor,
 * opened at 9600 baud with 8 data bits, no parity and one stop bit, and Dispose closes it. Run
 * gives a factory-made command that port and an input, then returns the output of jiexi. Tests
 * that write settings read them back to confirm them. The shared collection keeps these tests from
 * running at the same time as the window tests on the same line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using xmlclass000;
using Xunit;
using 传感器监控软件;

namespace SensorMonitor.Tests
{
    /// <summary>The command classes against the sensor stand-in (run under stubs/with-sensor).</summary>
    [Collection("sensor line")]
    public class SensorTests : IDisposable
    {
        /// <summary>
        /// The defaults apply only when the variables are unset, and int.Parse throws if the port
        /// variable is not a number.
        /// </summary>
        internal static readonly string SerialPath = Environment.GetEnvironmentVariable("SENSOR_SERIAL") ?? "/dev/ttyUSB0";
        internal static readonly int TcpPort = int.Parse(Environment.GetEnvironmentVariable("SENSOR_TCP_PORT") ?? "5001");
        readonly SerialPort sp = new SerialPort(SerialPath, 9600, Parity.None, 8, StopBits.One);

        public SensorTests() => sp.Open();

        public void Dispose() => sp.Close();

        /// <summary>
        /// Follows the same steps as CmdAskandAnswerCOM.WriteandRead, but takes any factory and a
        /// complete input.
        /// </summary>
        CanshuOutput Run(IFactory factory, CanshuInput input)
        {
            CommandUnion cmd = factory.CreateOpertion();
            cmd.sp = sp;
            cmd.input = input;
            return cmd.jiexi();
        }

        [Fact]
        public void AddressSetAndReadBack()
        {
            try
            {
                Assert.True(Run(new IFactorySetAdd(), new CanshuInput { dizhimaAdd = 1, dizhimaAddNew = 7 }).isSuccess);
                Assert.Equal("7", Run(new IFactoryGetAdd(), new CanshuInput()).strResult);
            }
            finally
            {
                // This sends from address 7 back to address 1, so later tests, which address
                // device 1, still reach it even when an assertion above failed.
                Run(new IFactorySetAdd(), new CanshuInput { dizhimaAdd = 7, dizhimaAddNew = 1 });
            }
        }

        [Fact]
        public void SamplingTimeSetAndReadBack()
        {
            Assert.True(Run(new IFactorySetTime(), new CanshuInput { dizhimaAdd = 1, caijiTime = 30 }).isSuccess);
            Assert.Equal("30", Run(new IFactoryGetTime(), new CanshuInput()).strResult);
            // 300 is 0x012C, so the set frame carries the time high byte first, at bytes 4 and 5.
            Assert.Equal(new byte[] { 1, 0x2C }, new CommandSetTime(1, 300).mingling().Skip(4).Take(2));
        }

        [Fact]
        public void EnabledFunctionsSetAndReadBack()
        {
            List<Gongneng> chosen = MainForm.LoadInfo().listGongneng.Where(g => g.sName == "Wind Direction" || g.sName == "Rainfall").ToList();
            Assert.True(Run(new IFactorySetGN(), new CanshuInput { dizhimaAdd = 1, gongnengs = chosen }).isSuccess);
            // The lists are compared in sequence, so the read-back order has to equal the order of
            // the two functions in the loaded list.
            Assert.Equal(chosen.Select(g => int.Parse(g.cmdaddress)), Run(new IFactoryGetGN(), new CanshuInput { dizhimaAdd = 1 }).listInt);
        }

        [Fact]
        public void ParameterBlockSetAndReadBack()
        {
            // A negative lower warning and an upper count above 65535 put signed and wide values
            // through the write and the read-back comparison.
            var block = new RLYProp { func = 1, status = 2, data_type = 0x1004, watch_addr = 4, warning_up = 350, warning_down = -100, c_up = 70000, c_down = 1 };
            Assert.True(Run(new IFactorySetGNDetails(), new CanshuInput { dizhimaAdd = 1, jidianqi = 2, rlyProp = block }).isSuccess);
            Assert.Equal(block, Run(new IFactoryGetGNDetails(), new CanshuInput { dizhimaAdd = 1, jidianqi = 2 }).rlyProp);
        }

        [Fact]
        public void CalibrationSetAndReadBack()
        {
            var jz = new JZCanshu { k = 1234, b = -56 };
            Assert.True(Run(new IFactorySetJZ(), new CanshuInput { dizhimaAdd = 1, jzCanshu = jz }).isSuccess);
            Assert.Equal(jz, Run(new IFactoryGetJZ(), new CanshuInput { dizhimaAdd = 1 }).jzCanshu);
        }

        [Fact]
        public void IdAndVoltageRead()
        {
            // 20 upper-case hex digits, which is a 10-byte ID.
            Assert.Matches("^[0-9A-F]{20}$", Run(new IFactoryGetID(), new CanshuInput { dizhimaAdd = 1 }).strResult);
            CommandAnswer volts = Run(new IFactoryGetDianya(), new CanshuInput { dizhimaAdd = 1 }).answer;
            Assert.True(volts.Youxiao);
            Assert.Equal(12.0, volts.RtnValue, 3);
        }

        [Fact]
        public async Task ConfigurationModeInAtPowerOnAndOut()
        {
            Task<CanshuOutput> enter = Task.Run(() => Run(new IFactoryPeizhiIn(), new CanshuInput { dizhimaAdd = 1 }));
            // The pause lets the enter command start waiting for its reply before SIGUSR1 goes to
            // the process in SENSOR_PID, which this test uses as the power-on event.
            Thread.Sleep(300);
            Process.Start("kill", "-USR1 " + Environment.GetEnvironmentVariable("SENSOR_PID")).WaitForExit();
            Assert.True((await enter).isSuccess);
            Assert.True(Run(new IFactoryPeizhiOut(), new CanshuInput { dizhimaAdd = 1 }).isSuccess);
        }

        [Fact]
        public async Task ConfigurationModeWithoutBannerFails()
        {
            Task<CanshuOutput> enter = Task.Run(() => Run(new IFactoryPeizhiIn(), new CanshuInput { dizhimaAdd = 1 }));
            // WhenAny with a 3 s delay checks that entering without the signal ends by itself
            // within that time instead of hanging.
            Assert.Same(enter, await Task.WhenAny(enter, Task.Delay(3000)));
            Assert.False((await enter).isSuccess);
        }

        [Fact]
        public async Task CommandToAbsentAddressFailsCleanly()
        {
            Task<CanshuOutput> read = Task.Run(() => Run(new IFactoryGetID(), new CanshuInput { dizhimaAdd = 9 }));
            Assert.Same(read, await Task.WhenAny(read, Task.Delay(3000)));
            // A silent address gives an empty string result, not an exception.
            Assert.Equal("", (await read).strResult);
        }

        [Fact]
        public void ValueReadOverSerial()
        {
            Gongneng temperature = MainForm.LoadInfo().listGongneng.First(g => g.sName == "Temperature");
            // The timer takes the address as the string "1" and reads through the test's already
            // open port.
            TimerFunction timer = new TimerFunctionCom(new CmdAskandAnswerCOM(sp), "1");
            Assert.Equal("23.5", timer.GetAnswerFromCard(temperature).StrValue);
        }

        [Fact]
        public async Task NetworkConnectReadAndTextCommand()
        {
            CmdAskandAnswerNet net = null;
            // net starts as null and is passed by ref; the serverState call below shows that
            // constructing the timer fills it.
            var timer = new TimerFunctionNet(ref net, "127.0.0.1", TcpPort, "1");
            var absent = new TimerFunctionNet(ref net, "127.0.0.1", TcpPort, "9");
            Assert.True(net.serverState());
            Gongneng temperature = MainForm.LoadInfo().listGongneng.First(g => g.sName == "Temperature");
            Assert.Equal("23.5", timer.GetAnswerFromCard(temperature).StrValue);
            Task<CommandAnswer> silent = Task.Run(() => absent.GetAnswerFromCard(temperature));
            Assert.Same(silent, await Task.WhenAny(silent, Task.Delay(3000)));
            Assert.False((await silent).Youxiao);
            // For this text command, the reply must equal the command text itself.
            Assert.Equal("AT+VER?", timer.WriteandRead("AT+VER?"));

            // Binding to port 0 gets a free port from the OS, and stopping the listener leaves
            // that port with nothing listening, so serverState must report false.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int unused = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Assert.False(new CmdAskandAnswerNet("127.0.0.1", unused).serverState());
        }
    }
}
