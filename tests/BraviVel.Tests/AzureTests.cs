/*
 * Drives the Azure Share With dialog: named access policies stored on a container or a blob, the
 * signed URLs built from them, the errors it reports, and which paths the Azure factory claims.
 * ShareWith registers an answer for the PolicyDialog that runs the caller's checks and then closes
 * it, and only after that triggers the context-menu action. Tests that need a value from inside
 * the dialog write it to a captured local and assert on it after ShareWith returns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BraviVel.Azure;
using BraviVel.SdkLib;
using Xunit;

namespace BraviVel.Tests
{
    public class AzureTests
    {
        private static ListView Policies(PolicyDialog dlg)
        {
            return (ListView)Ui.Field(dlg, "lvPolicies");
        }

        private static void Add(PolicyDialog dlg, string name, bool write)
        {
            // The write flag decides the permission column: a policy added with write shows "rw"
            // when the dialog is reopened.
            dlg.txtName.Text = name;
            dlg.cbWrite.Checked = write;
            Ui.Call(dlg, "btnAdd_Click", dlg, EventArgs.Empty);
        }

        private static string UrlOf(PolicyDialog dlg, string name)
        {
            // Selecting a policy row fills txtUrl with that policy's signed address.
            Views.Select(Policies(dlg), name);
            return dlg.txtUrl.Text;
        }

        /// <summary>
        /// Opens Share With on the path and hands its dialog to the handler.
        /// </summary>
        private static void ShareWith(string path, bool isFolder, FormHandler handler)
        {
            Ui.Answer("PolicyDialog", delegate(Form f)
            {
                // The dialog is closed after the checks so that the context-menu call can return.
                handler(f);
                f.Close();
            });
            AzureObject.CreateAzureObjectFunc(path, isFolder).HandleShareWithContextMenu(null);
        }

        [Fact]
        public void ContainerPoliciesAreStoredAndSignTheContainersAddress()
        {
            Ui.Run(delegate
            {
                // The container must exist as a folder on the test drive before its policies can
                // be shown.
                System.IO.Directory.CreateDirectory(Drive.Local("/Azure/team"));
                ShareWith("/Azure/team", true, delegate(Form f)
                {
                    PolicyDialog dlg = (PolicyDialog)f;
                    Add(dlg, "readers", false);
                    Add(dlg, "writers", true);
                    Assert.Equal("readers,writers", Views.Names(Policies(dlg)));
                    Views.Select(Policies(dlg), "readers");
                    // Only "readers" is removed. The second opening below lists just "writers", so
                    // the policies persist between openings.
                    Ui.Call(dlg, "btnRemove_Click", dlg, EventArgs.Empty);
                });
                string url = null;
                ShareWith("/Azure/team", true, delegate(Form f)
                {
                    PolicyDialog dlg = (PolicyDialog)f;
                    Assert.Equal("writers", Views.Names(Policies(dlg)));
                    Assert.Equal("rw", Policies(dlg).Items[0].SubItems[1].Text);
                    url = UrlOf(dlg, "writers");
                });
                // For a container the URL is the container address with sr=c and si set to the
                // policy name. Only the part before the signature value is compared.
                Assert.StartsWith("https://sampleaccount.blob.core.windows.net/team?sr=c&si=writers&sig=", url);
            });
        }

        [Fact]
        public void BlobPolicyGivesTheBlobsAddress()
        {
            Ui.Run(delegate
            {
                string url = null;
                ShareWith("/Azure/public/hello.txt", false, delegate(Form f)
                {
                    Add((PolicyDialog)f, "blob-readers", false);
                    url = UrlOf((PolicyDialog)f, "blob-readers");
                });
                // For a blob the URL includes the blob path and uses sr=b.
                Assert.StartsWith("https://sampleaccount.blob.core.windows.net/public/hello.txt?sr=b&si=blob-readers&sig=", url);
            });
        }

        [Fact]
        public void MissingCredentialsOrContainerShowTheirError()
        {
            Ui.Run(delegate
            {
                string error = null;
                // A container missing on the drive shows the service's error in lblError rather
                // than a policy list.
                ShareWith("/Azure/nosuch", true, delegate(Form f) { error = ((PolicyDialog)f).lblError.Text; });
                Assert.Equal("The specified container does not exist.", error);

                // Same temporary key-less virtual folder as in the S3 tests, removed in finally.
                DataRow vdir = WebDavClient.VdirsTable.Rows.Add("NoKeys", "Azure", "none");
                try
                {
                    bool told = false;
                    // The "Share With" message replaces the dialog when no keys are found.
                    Ui.Answer("Share With", delegate(Form f) { told = true; f.DialogResult = DialogResult.OK; });
                    AzureObject.CreateAzureObjectFunc("/NoKeys/container", true).HandleShareWithContextMenu(null);
                    Assert.True(told);
                }
                finally
                {
                    WebDavClient.VdirsTable.Rows.Remove(vdir);
                }
            });
        }

        [Fact]
        public void ClaimsContainersAndBlobsButNotVirtualFolders()
        {
            Drive.Start();
            CloudObject container = AzureObject.CreateAzureObjectFunc("/Azure/public", true);
            // A container offers Share With but not Access Control.
            Assert.True(container.ShowShareWithContextMenu());
            Assert.False(container.ShowAccessControlContextMenu());
            Assert.NotNull(AzureObject.CreateAzureObjectFunc("/Azure/public/sub/hello.txt", false));
            // A folder inside a container, the Azure root and an S3 bucket are not claimed, so the
            // factory returns null.
            Assert.Null(AzureObject.CreateAzureObjectFunc("/Azure/public/sub", true));
            Assert.Null(AzureObject.CreateAzureObjectFunc("/Azure", true));
            Assert.Null(AzureObject.CreateAzureObjectFunc("/S3/sample-bucket", true));
        }
    }
}
