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

        [Fact]
        public void MoveRenamesToTheDestination()
        {
            Drive.Start();
            Directory.CreateDirectory(Drive.Local("/Documents/Moved"));
            File.WriteAllText(Drive.Local("/Documents/move me.txt"), "m");
            new WebDavClient().Move("/Documents/move me.txt", "/Documents/Moved/moved \u00e9.txt");
            Assert.False(File.Exists(Drive.Local("/Documents/move me.txt")));
            Assert.Equal("m", File.ReadAllText(Drive.Local("/Documents/Moved/moved \u00e9.txt")));
        }

        [Fact]
        public void DropCopiesLocalFoldersIntoTheDrive()
        {
            Drive.Start();
            string local = Path.Combine(Drive.Root, "../album");
            Directory.CreateDirectory(Path.Combine(local, "2024"));
            File.WriteAllText(Path.Combine(local, "2024/photo.txt"), "p");
            Directory.CreateDirectory(Drive.Local("/Documents/Albums"));
            WebDavClient.ScheduleUploadDownload("@:\\Documents\\Albums", new string[] { local });
            Assert.Equal("p", File.ReadAllText(Drive.Local("/Documents/Albums/album/2024/photo.txt")));
        }
    }
}
