/*
 * Tests the logging that Default.aspx triggers by hosting a throwaway copy of the site and reading
 * back the day's log, and also tests logging outside any request.
 */
using System;
using System.IO;
using Xunit;
namespace Tests
{
    public class TxtTests
    {
        [Fact]
        public void AddWritesTheDaysLog()
        {
            String dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            String built = AppDomain.CurrentDomain.BaseDirectory;
            // The page goes at the site root and the assemblies go in bin, where the hosted domain
            // loads them from.
            Directory.CreateDirectory(Path.Combine(dir, "bin"));
            File.Copy(Path.Combine(built, "Default.aspx"), Path.Combine(dir, "Default.aspx"));
            foreach (String file in new[] { "Example.exe", "Log.dll" })
            {
                File.Copy(Path.Combine(built, file), Path.Combine(dir, "bin", file));
            }
            Example.Site site = Example.Site.Open(dir);
            // Twenty concurrent requests write to one log at once, and the third request is sent
            // without a Referer.
            System.Threading.Tasks.Parallel.For(0, 20, i => site.Get("first", "http://localhost/x"));
            site.Get("second", "http://localhost/x");
            site.Get("third", null);
            String time = @"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d";
            // Exactly 22 timestamped entries must appear in order, with the first and last lacking
            // URL and referrer lines, and \z allows nothing after them.
            Assert.Matches("^" + time + @"\[first\]\n(" + time + @"\[first\nURL:/Default\.aspx\?msg=first\nURL2http://localhost/x\]\n){19}"
                           + time + @"\[second\nURL:/Default\.aspx\?msg=second\nURL2http://localhost/x\]\n"
                           + time + @"\[third\]\n\z", File.ReadAllText(Path.Combine(dir, "Logs", DateTime.Now.ToString("yyyyMMdd") + ".txt")));
        }

        [Fact]
        public void AddOutsideARequestThrowsNothing()
        {
            // The test passes as long as this call returns without an exception.
            Log.Txt.add("none");
        }
    }
}
