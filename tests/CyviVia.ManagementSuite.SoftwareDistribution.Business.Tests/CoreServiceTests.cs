/*
 * Checks that the custom script list is fetched from the core's web service over SOAP, once for
 * each user, and filtered by that user's rights. A temporary folder of empty .ini files serves as
 * the scripts folder. The registered handler parses each request body and lists the folder's file
 * names without extensions, sorted. It drops names starting with osd unless the request says the
 * user has those rights.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CyviVia.ManagementSuite.Data;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Through the core's anonymous software distribution web service (its stand-in on 127.0.0.1): the
    /// custom scripts a console user may schedule.
    /// </summary>
    public class CoreServiceTests : CoreDatabase
    {
        [Fact]
        public void ScriptsComeFromTheCoreForTheUserAndTheirRights()
        {
            // The folder's name is unique for each run, and the folder is deleted at the end.
            string scripts = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "swd-scripts-" + System.Guid.NewGuid().ToString("N"))).FullName;
            foreach (string name in new[] { "inventoryscanner.ini", "cleanup.ini", "osd-capture.ini" })
                File.WriteAllText(Path.Combine(scripts, name), "");
            using (CoreServer core = new CoreServer())
            {
                // The core lists its scripts folder; OS deployment scripts only for a user with those rights.
                core.Answer("/cyvivia/managementsuite/core/core.anonymous/softwaredistribution.asmx", (request, body) =>
                {
                    // The rights flag is read from the request itself. So the filtering proves the
                    // client sends the flag for each user.
                    bool osd = XDocument.Parse(body).Descendants().First(e => e.Name.LocalName == "hasOSDRights").Value == "true";
                    string list = string.Concat(Directory.GetFiles(scripts).Select(Path.GetFileNameWithoutExtension)
                        .Where(s => osd || !s.StartsWith("osd")).OrderBy(s => s).Select(s => "<string>" + s + "</string>"));
                    return CoreServer.SoapResponse("ListAvailableScripts", "<ListAvailableScriptsResult>" + list + "</ListAvailableScriptsResult>");
                });

                ArrayList mine = CustomScripts.GetAllScripts(core.Address, DBConsoleUser.CurrentUser.ID);
                // A console user with Rights 0 is inserted. The test expects its request to carry
                // no OS deployment rights, so the osd script is left out for it.
                int clerk = Core.ExecuteInsert("ConsoleUser", new[] { "UserName", "Rights" }, "CORE\\clerk", 0);
                ArrayList theirs = CustomScripts.GetAllScripts(core.Address, clerk);

                Assert.Equal(new[] { "cleanup", "inventoryscanner", "osd-capture" }, mine.Cast<string>().ToArray());
                Assert.Equal(new[] { "cleanup", "inventoryscanner" }, theirs.Cast<string>().ToArray());
                // Requests are recorded in call order. The first is the current user's and carries
                // the quoted SOAPAction. The second carries the new user's id.
                Assert.Contains("\"http://tempuri.org/ListAvailableScripts\"", core.Requests[0]);
                Assert.Contains("<userId>" + clerk + "</userId>", core.Requests[1]);
            }
            Directory.Delete(scripts, true);
        }
    }
}
