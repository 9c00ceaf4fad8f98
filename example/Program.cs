/*
 * Runs an ASP.NET site in-process and replays messages against it. Open hosts a site directory in
 * its own application domain. Get sends a message to Default.aspx as the URL-encoded msg value
 * with a chosen Referer header, and Main does this for each argument before printing the day's
 * log.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
namespace Example
{
    public class Site : MarshalByRefObject
    {
        public static Site Open(String dir)
        {
            // The host object lives in the new domain and is reached through a proxy, which is why
            // Site derives from MarshalByRefObject.
            return (Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", dir);
        }

        public void Get(String msg, String referrer)
        {
            HttpRuntime.ProcessRequest(new Request("msg=" + HttpUtility.UrlEncode(msg), referrer));
        }

        class Request : SimpleWorkerRequest
        {
            String referrer;

            public Request(String query, String referrer) : base("Default.aspx", query, TextWriter.Null)
            {
                this.referrer = referrer;
            }

            public override String GetKnownRequestHeader(int index)
            {
                // A null referrer makes the request report no Referer header.
                return index == HeaderReferer ? referrer : base.GetKnownRequestHeader(index);
            }
        }

        static void Main(String[] args)
        {
            String dir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
            Site site = Open(dir);
            foreach (String msg in args)
            {
                site.Get(msg, "http://localhost/Default.aspx");
            }
            Console.Write(File.ReadAllText(Path.Combine(dir, "Logs", DateTime.Now.ToString("yyyyMMdd") + ".txt")));
        }
    }
}
