using System.Windows.Forms;
using Xunit;

namespace BraviVel.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensOnTheDriveRoot()
        {
            Ui.Run(delegate
            {
                FormMain main = new FormMain();
                main.Show();
                Ui.WaitFor(delegate { return main.oFolder != null && main.oFolder.lvFolder.Items.Count == 3 && main.oFolder.lvFolder.Items[0].Text != "Loading ...."; });
                Assert.Equal("Documents", main.oFolder.lvFolder.Items[0].Text);
                Assert.Equal("S3", main.oFolder.lvFolder.Items[1].Text);
                Assert.Equal("Azure", main.oFolder.lvFolder.Items[2].Text);
                main.Close();
            });
        }
    }
}
