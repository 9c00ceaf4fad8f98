/*
 * Appends a timestamped entry to a per-day text file in the web app's /Logs folder, resolving
 * paths through the current HTTP request. An existing day file gets the entry plus the request URL
 * and referrer; otherwise the folder and file are created first. Any failure is swallowed, so
 * callers never see an exception.
 */
using System;
using System.Text;
using System.Web;
using System.IO;
namespace Log
{
    public class Txt
    {
        static readonly Object locker = new Object();

        public static void add(String logInfo)
        {
            // The name comes from the local date, so entries move to a new file at local midnight.
            string logName = DateTime.Now.ToString("yyyyMMdd") + ".txt";
            logName = "/Logs/" + logName;
            StreamWriter sw;
            // One writer at a time, so a day's first entries don't truncate each other and appends don't collide.
            lock (locker)
            try
            {
                // MapPath needs HttpContext.Current; outside a request this throws and the outer
                // catch drops the entry.
                if (File.Exists(HttpContext.Current.Server.MapPath(logName)))
                {
                    sw = new StreamWriter(HttpContext.Current.Server.MapPath(logName), true, Encoding.GetEncoding("utf-8"));
                    try
                    {
                        // With no referrer, UrlReferrer is null and ToString throws before the
                        // assignment, so logInfo stays unchanged.
                        logInfo = logInfo + "\nURL:" + HttpContext.Current.Request.RawUrl
                                 + "\nURL2" + HttpContext.Current.Request.UrlReferrer.ToString();

                    }
                    catch
                    {
                    }
                    sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[" + logInfo + "]");
                    sw.Flush();
                    sw.Close();
                    sw.Dispose();

                }
                else
                {
                    if (!Directory.Exists(HttpContext.Current.Server.MapPath("/Logs")))
                    {
                        // 不存在，新建资源位置
                        Directory.CreateDirectory(HttpContext.Current.Server.MapPath("/Logs"));
                    }
                    // The day's first entry is written here, without the URL details.
                    using (FileStream stream = File.Create(HttpContext.Current.Server.MapPath(logName)))
                    {
                        //新建文件成功，创建写入流
                        sw = new StreamWriter(stream, Encoding.GetEncoding("utf-8"));
                        //将提交的参数写入文件
                        sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "[" + logInfo + "]");
                        sw.Flush();
                        sw.Close();
                        sw.Dispose();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
