/*
 * Appends one line to a per-day text file on drive D named with the current date; Append creates
 * the file if it is missing, and failures are swallowed so callers never see them.
 */
using System;
using System.Linq;
using System.IO;
namespace 传感器监控软件
{
   static public class WriteLog
    {
        
       static public void Write(string str)
       {
           
           try
           {
               FileStream fileStream = new FileStream("D:\\监测数据用" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt", FileMode.Append);

               StreamWriter streamWriter = new StreamWriter(fileStream);
               streamWriter.WriteLine(str);
               streamWriter.Flush();
               streamWriter.Close();
               fileStream.Close();
           }
           catch (Exception)
           {
           }

       }
    }  
}
