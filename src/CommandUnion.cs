/*
 * Each CommandUnion subclass runs one device command over a serial port. jiexi builds the matching
 * command object from input, sends its frame through CommandSendandReceive and stores the parsed
 * reply in one field of a new CanshuOutput. The caller must set input and an open sp first,
 * because both are public fields and nothing here sets them. Every exchange waits a fixed time
 * instead of reading until a frame is complete. Send or read failures become a one-byte reply,
 * which the parsers then judge like any other.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;

using xmlclass000;
namespace 传感器监控软件
{
    class CommandUnion
    {
        /// <summary>
        /// Supplies the address, parameters and selections each subclass reads, and which fields
        /// matter depends on the subclass.
        /// </summary>
        public CanshuInput input;
        public SerialPort sp;


        /// <summary>
        /// The base version sends nothing and returns an empty CanshuOutput.
        /// </summary>
        public virtual CanshuOutput jiexi()  {

            return new CanshuOutput();
        }

        public byte[] CommandSendandReceive(byte[] send1, int sleeptime = 500)
        {
            try
            {
                // The receive buffer is not cleared first, so leftover bytes are read together
                // with this reply.
                sp.Write(send1, 0, send1.Length);

                // The reply is taken as complete after sleeptime, and bytes that arrive later stay
                // in the buffer for the next exchange.
                Thread.Sleep(sleeptime);

                byte[] buffer = new byte[sp.BytesToRead];
                if (buffer.Length > 0) sp.Read(buffer, 0, buffer.Length);//Mono: a read of 0 bytes waits for data
                // Logs the raw reply to the console as Encoding.Default text.
                Console.WriteLine(Encoding.Default.GetString(buffer));

                return buffer;
            }
            catch (Exception)
            {
                // Any exception, such as a closed port or a null sp, becomes a one-byte zero array
                // that each parser then judges like a short reply.
                return new byte[1];
            }
        }

    }

    class CommandUnionSetAdd : CommandUnion
    {
        public override CanshuOutput jiexi()
        {
            CanshuOutput result=new CanshuOutput();
            // input.dizhimaAdd is the address the frame is sent to, and dizhimaAddNew is the one
            // written.
            CommandSetAdd cmd = new CommandSetAdd(input.dizhimaAdd, input.dizhimaAddNew);

            byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
            result.isSuccess = cmd.jiexi(bufferAnswer);

            return result;
        }
    }

    class CommandUnionGetAdd : CommandUnion
    {
        public override CanshuOutput jiexi()
        {
            CanshuOutput result = new CanshuOutput();

            // Needs no input because the frame is fixed and sent to 0xFF.
            CommandGetAdd cmd = new CommandGetAdd();

            byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
            result.strResult = cmd.jiexi(bufferAnswer);

            return result;
        }
    }

    class CommandUnionSetTime : CommandUnion
    {
        public override CanshuOutput jiexi()
        {
            CanshuOutput result = new CanshuOutput();

            CommandSetTime cmd = new CommandSetTime(input.dizhimaAdd, input.caijiTime);
                byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
                result.isSuccess = cmd.jiexi(bufferAnswer);
         

            return result;
        }
    }

    class CommandUnionGetTime : CommandUnion
    {
        public override CanshuOutput jiexi()
        {

            CanshuOutput result = new CanshuOutput();
            CommandGetTime cmd = new CommandGetTime();

                byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
                 result.strResult= cmd.jiexi(bufferAnswer);
           
            return result;
        }
    }

    class CommandUnionGetData : CommandUnion { 
        public override CanshuOutput jiexi()
        {

             CanshuOutput result = new CanshuOutput();
            // input.gongneng supplies the register, length and scaling, and the same object is
            // then used to parse the reply.
            CommandAsk cmd=new CommandAsk(input.gongneng,input.dizhimaAdd);
                        
                byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
                result.answer =new CommandAnswer( bufferAnswer,input.gongneng);
            
            return result;
        }

    }

    class CommandUnionSetGN : CommandUnion
    {
        public override CanshuOutput jiexi()
        {
            CanshuOutput result = new CanshuOutput();
            CommandGNSet cmd = new CommandGNSet(input.dizhimaAdd);

            // input.gongnengs lists the entries whose bits are set, so an empty list sends ten
            // zero bytes.
            byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(input.gongnengs), 500);
            result.isSuccess = cmd.jiexi(bufferAnswer);

            return result;
        }
    }

    class CommandUnionGetGN : CommandUnion
    {
        public override CanshuOutput jiexi()
        {

            CanshuOutput result = new CanshuOutput();
            CommandGNGet cmd = new CommandGNGet(input.dizhimaAdd);

            byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
            result.listInt = cmd.jiexi(bufferAnswer);

            return result;
        }
    }

    class CommandUnionGetGNDetails : CommandUnion
    {
        public override CanshuOutput jiexi()
        {

            CanshuOutput result = new CanshuOutput();
            // Passes the address and input.jidianqi to CommandGNDetailsGet, and the parsed result
            // goes to rlyProp.
            CommandGNDetailsGet cmd = new CommandGNDetailsGet(input.dizhimaAdd, input.jidianqi);

            byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
            result.rlyProp = cmd.jiexi(bufferAnswer);

            return result;
        }
    }

    class CommandUnionSetGNDetails : CommandUnion
    {
        public override CanshuOutput jiexi()
        {

            CanshuOutput result = new CanshuOutput();
            // Passes the address, input.jidianqi and input.rlyProp to CommandGNDetailsSet, and
            // only success or failure comes back.
            CommandGNDetailsSet cmd = new CommandGNDetailsSet(input.dizhimaAdd, input.jidianqi, input.rlyProp);
            
            byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
            result.isSuccess = cmd.jiexi(bufferAnswer);

            return result;
        }
    }

    class CommandUnionGetID : CommandUnion
    {
        public override CanshuOutput jiexi()
        {

            CanshuOutput result = new CanshuOutput();
            ComandGetID cmd = new ComandGetID(input.dizhimaAdd);

            byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
            result.strResult = cmd.jiexi(bufferAnswer);

            return result;
        }
    }

    class CommandUnionSetJZ : CommandUnion
    {
        public override CanshuOutput jiexi()
        {

            CanshuOutput result = new CanshuOutput();
            CommandJZSet cmd = new CommandJZSet(input.dizhimaAdd, input.jzCanshu);
                byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
                    result.isSuccess = cmd.jiexi(bufferAnswer);
 
            return result;
        }
    }

    class CommandUnionGetJZ : CommandUnion
    {
        public override CanshuOutput jiexi()
        {

            CanshuOutput result = new CanshuOutput();
            CommandJZGet cmd = new CommandJZGet(input.dizhimaAdd);

            byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
            result.jzCanshu = cmd.jiexi(bufferAnswer);
            
            return result;
        }
    }

    class CommandUnionGetDianYa : CommandUnion
    {
        public override CanshuOutput jiexi()
        {
            CanshuOutput result = new CanshuOutput();
            CommandDianYa cmd = new CommandDianYa(input.dizhimaAdd);

            byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
            // On success StrValue still reads "---", since CommandDianYa sets only RtnValue and
            // Youxiao.
            result.answer = cmd.jiexi(bufferAnswer);

            return result;
        }
    }

    class CommandUnionSetPeizhi : CommandUnion
    {

        /// <summary>
        /// Waits, without sending anything, for the device to send text containing "sta" or "up".
        /// It polls every 100 ms and gives up after about one second or on any exception.
        /// </summary>
        public bool CommandReceiveStartup()
        {

            DateTime dt1 = DateTime.Now;
            while (true)
            {
                try
                {
                    if (DateTime.Now.Subtract(dt1).TotalMilliseconds > 1000)
                        return false;
                    Thread.Sleep(100);
                    // Each poll looks only at the bytes read in that poll, so text split across
                    // two polls does not match.
                    byte[] buffer = new byte[sp.BytesToRead];
                    if (buffer.Length > 0) sp.Read(buffer, 0, buffer.Length);//Mono: a read of 0 bytes waits for data

                    Console.WriteLine(Encoding.Default.GetString(buffer));
                    if (buffer.Length != 0)
                    {
                        if (Encoding.Default.GetString(buffer).Contains("sta") || Encoding.Default.GetString(buffer).Contains("up"))
                        {
                            return true;
                        }    
                    }
                }
                catch (Exception)
                {
                    {
                        return false;
                    }
                }
            }
            }

            public override CanshuOutput jiexi()
            {
                CanshuOutput result = new CanshuOutput();
                CommandPeizhiIN cmd = new CommandPeizhiIN(input.dizhimaAdd);

                // The configuration request is sent only after that startup text is seen.
                if (!CommandReceiveStartup())
                {
                    result.isSuccess = false;
                    return result;
                }
                // Waits, then drains whatever else the device sent after its startup text so those
                // bytes are not read as the reply.
                Thread.Sleep(100);
                byte[] buffer = new byte[sp.BytesToRead];
                if (buffer.Length > 0) sp.Read(buffer, 0, buffer.Length);//Mono: a read of 0 bytes waits for data

                Console.WriteLine(Encoding.Default.GetString(buffer));

                byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
                result.isSuccess = cmd.jiexi(bufferAnswer);


            
            return result;
        }
    }

    class CommandUnionGetPeizhi : CommandUnion
        {
            public override CanshuOutput jiexi()
            {
                CanshuOutput result = new CanshuOutput();

                CommandPeizhiOUT cmd = new CommandPeizhiOUT(input.dizhimaAdd);
                byte[] bufferAnswer = CommandSendandReceive(cmd.mingling(), 500);
                // Success means the reply text contains "con" or "out", and no CRC is checked.
                result.isSuccess = cmd.jiexi(bufferAnswer);
                
                return result;
            }
        }


    }
