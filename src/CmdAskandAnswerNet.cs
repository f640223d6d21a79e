/*
 * Talks to a device over TCP, opening a new connection for every call and closing it afterwards.
 * serverState only checks that a connection can be made and one byte written. WriteandRead()
 * builds a request from the Gn and Dizhima properties through CommandAsk, sends it, reads a single
 * reply of up to 100 bytes and hands it to CommandAnswer for parsing. The string overload does the
 * same exchange with plain text. Gn and Dizhima belong to the object, so callers that share one
 * object must set both right before each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;

using xmlclass000;
namespace 传感器监控软件
{
    public class CmdAskandAnswerNet
    {
        public string Ipaddress
        {
            get { return ipaddress; }
            set { ipaddress = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        string ipaddress;
        /// <summary>
        /// Only a default; the constructor always overwrites it with the given port.
        /// </summary>
        int port = 5001;
        /// <summary>
        /// Holds the sent frame during a call and the 100-byte receive buffer after it, so its
        /// length is not the reply length.
        /// </summary>
        byte[] cmdBuffer;

        ushort dizhima = 1;
        Gongneng gn;

        public byte[] CmdBuffer
        {
            get { return cmdBuffer; }
            set { cmdBuffer = value; }
        }
        public ushort Dizhima
        {
            get { return dizhima; }
            set { dizhima = value; }
        }

        public Gongneng Gn
        {
            get { return gn; }
            set { gn = value; }
        }

        public CmdAskandAnswerNet(string ipaddress, int port)
        {
            this.Ipaddress = ipaddress;
            this.Port = port;
        }


        /// <summary>
        /// 测试服务器是否开启
        /// </summary>
        /// <value>TRUE:正常；FLASE:启动不了</value>
        public bool serverState()
        {
            try
            {
                TcpClient tcpClient = new TcpClient();
                tcpClient.SendTimeout = 1000;
                tcpClient.ReceiveTimeout = 1000;
                tcpClient.Connect(ipaddress, port);

                NetworkStream networkStream = tcpClient.GetStream();

                if (networkStream.CanWrite)
                {
                    // Success means only that the connect and a one-byte write of zero went
                    // through, and the device receives that byte. Any exception, such as a refused
                    // connection, gives false.
                    byte[] bufferOfData = new byte[1];
                    networkStream.Write(bufferOfData, 0, bufferOfData.Length);
                    networkStream.Close();
                    networkStream.Dispose();
                    tcpClient.Close();
                    return true;
                }
                else
                {
                    networkStream.Close();
                    networkStream.Dispose();
                    tcpClient.Close();
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public CommandAnswer WriteandRead()
        {
            try
            {
                TcpClient tcpClient = new TcpClient();
                tcpClient.ReceiveTimeout = 1000;
                tcpClient.Connect(ipaddress, port);
                NetworkStream networkStream = tcpClient.GetStream();

                if (networkStream.CanWrite)
                {
                    int bufferSize = 0;

                    // CommandAsk reads gn's string fields, so a null or unparsable Gn throws here
                    // and the catch below turns it into an empty CommandAnswer.
                    CommandAsk cmd = new CommandAsk(gn, dizhima);
                    CmdBuffer = cmd.mingling();
                    networkStream.Write(CmdBuffer, 0, CmdBuffer.Length);

                    CmdBuffer = new byte[100];
                    // Only the bytes delivered by this one Read are parsed, so a reply that
                    // arrives in several pieces is cut short. With no data within 1000 ms the read
                    // throws and the call returns an empty answer.
                    bufferSize = networkStream.Read(CmdBuffer, 0, CmdBuffer.Length);
                    CommandAnswer cmdrecver = new CommandAnswer(CmdBuffer.Take(bufferSize).ToArray(), gn);

                    networkStream.Close();
                    tcpClient.Close();

                    return cmdrecver;

                }
                else
                {
                    networkStream.Close();
                    tcpClient.Close();
                    return new CommandAnswer();
                }
            }
            catch (Exception)
            {
            }
            // An answer built with no data keeps Youxiao false and StrValue "---".
            return new CommandAnswer();
        }

        public string WriteandRead(string inputStr)
        {
            try
            {
                TcpClient tcpClient = new TcpClient();
                tcpClient.ReceiveTimeout = 500;
                tcpClient.SendTimeout = 500;
                tcpClient.Connect(ipaddress, port);
                NetworkStream networkStream = tcpClient.GetStream();

                if (networkStream.CanWrite)
                {
                    int bufferSize = 0;
                    // Encoding.Default is used in both directions, so the request and the reply
                    // text use the same code page.
                    CmdBuffer = Encoding.Default.GetBytes(inputStr);
                    networkStream.Write(CmdBuffer, 0, CmdBuffer.Length);
                    CmdBuffer = new byte[100];
                    bufferSize = networkStream.Read(CmdBuffer, 0, CmdBuffer.Length);
                    string str = Encoding.Default.GetString(CmdBuffer, 0, bufferSize);

                    networkStream.Close();
                    tcpClient.Close();

                    return str;

                }
                else
                {
                    networkStream.Close();
                    tcpClient.Close();
                    return "";
                }
            }
            catch (Exception)
            {
            }
            return "";

        }
    }
}
