/*
 * Checks that folder names needing escaping in a URL survive a create-then-list round trip through
 * the WebDAV client. These include spaces, percent signs, a name that already looks escaped,
 * non-ASCII letters and markup characters. List collects names from the client's FoundProperty
 * events during a PropFind and adds a trailing slash to folders, so the expected list is each
 * created name plus "/".
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace BraviVel.Tests
{
    public class AgentTests
    {
        private static List<string> List(string folder)
        {
            List<string> names = new List<string>();
            WebDavClient client = new WebDavClient();
            client.FoundProperty += delegate(WebDavFile file) { names.Add(file.Name + (file.isFolder ? "/" : "")); };
            client.PropFind(folder);
            return names;
        }

        [Fact]
        public void EncodedNamesRoundTripThroughPropFind()
        {
            Drive.Start();
            WebDavClient client = new WebDavClient();
            string[] names = new string[] { "a b", "100%", "%2525", "na\u00efve \u00fc", "R&D <x>" };
            foreach (string name in names)
            {
                client.MkCol("/Documents/Names/" + name);
            }
            // A file inside the folder whose name holds a percent sign checks that listing into
            // that escaped path also resolves, not just listing its parent.
            File.WriteAllText(Drive.Local("/Documents/Names/100%/in.txt"), "");

            List<string> listed = List("/Documents/Names");
            listed.Sort();
            List<string> expected = new List<string>();
            foreach (string name in names)
            {
                expected.Add(name + "/");
            }
            expected.Sort();
            Assert.Equal(expected, listed);
            Assert.Equal(new string[] { "in.txt" }, List("/Documents/Names/100%").ToArray());
        }
    }
}
