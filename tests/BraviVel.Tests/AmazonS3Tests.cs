/*
 * Drives the S3 access-control dialog, the folder-wide ACL task, the cloud-object factories and
 * the key store against a sample bucket on the test drive. Open and Loaded show the dialog and
 * wait until it has either loaded its grant rows or shown a notification. Grants then flattens the
 * rows into one string, so each test can compare a whole ACL at once. Private click handlers are
 * invoked by name through Ui.Call. Where an action opens a dialog, the test registers a Ui.Answer
 * handler for it first and then triggers the context-menu action.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Amazon.S3;
using Amazon.S3.Model;
using BraviVel.AmazonS3;
using BraviVel.Azure;
using BraviVel.SdkLib;
using Xunit;

namespace BraviVel.Tests
{
    public class AmazonS3Tests
    {
        private static AmazonObject Item(string path, bool isFolder)
        {
            // The bucket factory is tried first, and the general object factory is used only when
            // it returns null. This is the order FactoriesClaimInTheirOrder checks, and the cast
            // holds because a bucket object is also an AmazonObject.
            CloudObject o = AmazonBucketObject.CreateAmazonBucketObjectFunc(path, isFolder);
            return (AmazonObject)(o != null ? o : AmazonObject.CreateAmazonObjectFunc(path, isFolder));
        }

        private static AmazonAccessControl Loaded(Form form)
        {
            AmazonAccessControl dlg = (AmazonAccessControl)form;
            // A loaded ACL shows at least three rows here: the owner, AuthenticatedUsers and
            // AllUsers, as in the expected strings. A non-empty notification means loading failed,
            // so either condition ends the wait.
            Ui.WaitFor(delegate { return Rows(dlg).Items.Count >= 3 || Notification(dlg).Length != 0; });
            return dlg;
        }

        private static AmazonAccessControl Open(AmazonObject o, AmazonKey key)
        {
            AmazonAccessControl dlg = new AmazonAccessControl(o, key);
            dlg.Show();
            return Loaded(dlg);
        }

        private static string GrantsAndClose(AmazonAccessControl dlg)
        {
            string grants = Grants(dlg);
            dlg.Close();
            return grants;
        }

        private static ListView Rows(AmazonAccessControl dlg)
        {
            return ((AccessListView)Ui.Field(dlg, "access")).listView;
        }

        private static string Notification(AmazonAccessControl dlg)
        {
            return ((Label)Ui.Field(dlg, "lblNotification")).Text;
        }

        /// <summary>
        /// Each row as its grantee and an X or - per permission: read, write, read and write ACL,
        /// full control.
        /// </summary>
        private static string Grants(AmazonAccessControl dlg)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ListViewItem row in Rows(dlg).Items)
            {
                sb.Append(row.Text + "[");
                for (int i = 1; i < row.SubItems.Count; i++)
                {
                    // An empty permission cell becomes "-". A row whose only permission is full
                    // control therefore reads SAMPLEACCESSKEYID[----X].
                    sb.Append(row.SubItems[i].Text == "" ? "-" : row.SubItems[i].Text);
                }
                sb.Append("] ");
            }
            // Trim removes the space left after the last row's "] ".
            return sb.ToString().Trim();
        }

        private static void Press(AmazonAccessControl dlg, string handler)
        {
            // The dialog is passed as sender, as the designer's event wiring would pass it.
            Ui.Call(dlg, handler, dlg, EventArgs.Empty);
        }

        [Fact]
        public void AccessControlShowsEditsAndStoresTheAcl()
        {
            Ui.Run(delegate
            {
                AmazonKey key = AmazonKeyStore.GetKey("s3-card");
                // A bucket and a folder inside it both open with the key owner holding only full
                // control, the fifth flag.
                Assert.StartsWith("SAMPLEACCESSKEYID[----X]", GrantsAndClose(Open(Item("/S3/sample-bucket", true), key)));
                Assert.StartsWith("SAMPLEACCESSKEYID[----X]", GrantsAndClose(Open(Item("/S3/sample-bucket/reports", true), key)));

                // Registered before the context-menu call at the end of this block, which is what
                // brings this dialog up.
                Ui.Answer("AmazonAccessControl", delegate(Form form)
                {
                    AmazonAccessControl dlg = Loaded(form);
                    Assert.Equal("SAMPLEACCESSKEYID[----X] AuthenticatedUsers[-----] AllUsers[-----]", Grants(dlg));
                    // Two users are added, one by email form and one by a bare ID.
                    Ui.Answer("Add User", delegate(Form f) { ((DlgS3AddUser)f).txtUser.Text = "friend@example.com"; f.DialogResult = DialogResult.OK; });
                    Press(dlg, "btnAdd_Click");
                    Ui.Answer("Add User", delegate(Form f) { ((DlgS3AddUser)f).txtUser.Text = "0123abcd"; f.DialogResult = DialogResult.OK; });
                    Press(dlg, "btnAdd_Click");
                    Views.Select(Rows(dlg), "SAMPLEACCESSKEYID");
                    Ui.Answer("Message", delegate(Form f) { f.DialogResult = DialogResult.OK; });
                    // Deleting the owner row brings up a message, which is accepted. The later
                    // expected strings still list the owner, so that row stays.
                    Press(dlg, "btnDelete_Click");
                    Views.Select(Rows(dlg), "Canonical ID");
                    Press(dlg, "btnDelete_Click");
                    Press(dlg, "aWSUserReadWriteToolStripMenuItem_Click");
                    Press(dlg, "btnPublic_Click");
                    // After the authenticated-users read/write item and Public, authenticated
                    // users hold read and write, all users hold read, and the new user has no
                    // flags yet.
                    Assert.Equal("SAMPLEACCESSKEYID[----X] AuthenticatedUsers[XX---] AllUsers[X----] friend@example.com[-----]", Grants(dlg));
                    // Private clears both group rows but keeps the owner and the added user.
                    Press(dlg, "btnPrivate_Click");
                    Assert.Equal("SAMPLEACCESSKEYID[----X] AuthenticatedUsers[-----] AllUsers[-----] friend@example.com[-----]", Grants(dlg));
                    // Anonymous read-write is the last choice before OK, so it is what the
                    // reopened dialog below shows for AllUsers.
                    Press(dlg, "anonymousReadWriteToolStripMenuItem_Click");
                    dlg.DialogResult = DialogResult.OK;
                });
                // The context-menu action shows the dialog answered above and returns once that
                // handler has set its result.
                Item("/S3/sample-bucket/index.txt", false).HandleAccessControlContextMenu(null);

                Assert.Equal("SAMPLEACCESSKEYID[----X] AuthenticatedUsers[-----] AllUsers[XX---]", GrantsAndClose(Open(Item("/S3/sample-bucket/index.txt", false), key)));
            });
        }

        [Fact]
        public void ApplyingToAFolderSetsEveryObjectBelowItAsATask()
        {
            Ui.Run(delegate
            {
                // The tree holds 1,002 files in all, more than one S3 listing page of 1,000 keys.
                // The deep/f999.txt file, last of the generated names, is read back at the end.
                Directory.CreateDirectory(Drive.Local("/S3/tree-bucket/deep"));
                File.WriteAllText(Drive.Local("/S3/tree-bucket/a.txt"), "");
                File.WriteAllText(Drive.Local("/S3/tree-bucket/deep/b.txt"), "");
                for (int i = 0; i < 1000; i++)
                {
                    File.WriteAllText(Drive.Local("/S3/tree-bucket/deep/f" + i.ToString("000") + ".txt"), "");
                }
                // A fresh task list means percent and row 0 below belong to this run only.
                FormMain.Global_TaskList = new QdwTaskList();
                int percent = 0;
                FormMain.Global_TaskList.PercentageChanged += delegate(int p) { percent = p; };
                Ui.Answer("AmazonAccessControl", delegate(Form form)
                {
                    AmazonAccessControl dlg = Loaded(form);
                    Press(dlg, "btnPublic_Click");
                    // Checking cbAllFolder makes OK apply the chosen ACL to every object below the
                    // folder, run as a task on the global task list.
                    dlg.cbAllFolder.Checked = true;
                    dlg.DialogResult = DialogResult.OK;
                });
                Item("/S3/tree-bucket", true).HandleAccessControlContextMenu(null);
                // Waits for the task list to stop reporting a running task before inspecting it.
                Ui.WaitFor(delegate { return !FormMain.Global_TaskList.hadRunningTask(); });

                ListView rows = (ListView)Ui.Field(FormMain.Global_TaskList, "lvTasks");
                Assert.Equal(100, percent);
                Assert.Equal("Done", rows.Items[0].SubItems[2].Text);
                // The ACLs are read back with the SDK directly, using the same credentials as the
                // stored card.
                AmazonS3Client client = new AmazonS3Client("SAMPLEACCESSKEYID", "sample-secret-key", new AmazonS3Config());
                // A null key reads the bucket's own ACL, and "deep/" is the folder's slash key. In
                // each list the public read grant is expected last.
                foreach (string objectKey in new string[] { null, "a.txt", "deep/", "deep/b.txt", "deep/f999.txt" })
                {
                    S3AccessControlList acl = client.GetACL(new GetACLRequest().WithBucketName("tree-bucket").WithKey(objectKey)).AccessControlList;
                    Assert.Equal(S3Permission.READ, acl.Grants[acl.Grants.Count - 1].Permission);
                }
            });
        }

        [Fact]
        public void ErrorsShowInTheNotificationAndDisableTheButtons()
        {
            Ui.Run(delegate
            {
                AmazonAccessControl dlg = Open(Item("/S3/sample-bucket/missing.txt", false), AmazonKeyStore.GetKey("s3-card"));
                // The service's message is followed by the object key in parentheses, and the
                // dialog disables Add once loading fails.
                Assert.Equal("The specified key does not exist.(missing.txt)", Notification(dlg));
                Assert.False(((Button)Ui.Field(dlg, "btnAdd")).Enabled);
                dlg.Close();

                // Adds an AmazonS3 virtual folder with no keys. It is removed in finally so the
                // shared table is unchanged for other tests.
                DataRow vdir = WebDavClient.VdirsTable.Rows.Add("NoKeys", "AmazonS3", "none");
                try
                {
                    bool told = false;
                    // Instead of the dialog, a message titled "Access Control" is expected, and
                    // the flag records that it appeared.
                    Ui.Answer("Access Control", delegate(Form f) { told = true; f.DialogResult = DialogResult.OK; });
                    Item("/NoKeys/bucket/file.txt", false).HandleAccessControlContextMenu(null);
                    Assert.True(told);
                }
                finally
                {
                    WebDavClient.VdirsTable.Rows.Remove(vdir);
                }
            });
        }

        [Fact]
        public void FactoriesClaimInTheirOrder()
        {
            Ui.Run(delegate
            {
                FormFolderView view = Views.Open("/");
                // CreateCloudObjectByPath is private on the folder view. A bucket path yields a
                // bucket object, and a path inside it yields a plain AmazonObject whose key is
                // relative to the bucket.
                Assert.IsType<AmazonBucketObject>(Ui.Call(view, "CreateCloudObjectByPath", "/S3/sample-bucket", true));
                AmazonObject o = (AmazonObject)Ui.Call(view, "CreateCloudObjectByPath", "/S3/sample-bucket/reports/q1.txt", false);
                Assert.False(o is AmazonBucketObject);
                Assert.Equal("reports/q1.txt", o.AmazonObjectKey);
                // S3 objects offer Access Control but not Share With.
                Assert.True(o.ShowAccessControlContextMenu());
                Assert.False(o.ShowShareWithContextMenu());
                Assert.IsType<AzureObject>(Ui.Call(view, "CreateCloudObjectByPath", "/Azure/public", true));
                // The S3 root and local drive paths are claimed by no factory, so the view gets
                // null.
                Assert.Null(Ui.Call(view, "CreateCloudObjectByPath", "/S3", true));
                Assert.Null(Ui.Call(view, "CreateCloudObjectByPath", "/Documents/readme.txt", false));
                view.Close();
            });
        }

        [Fact]
        public void KeyStoreKeepsCardsSavesLoadsAndClears()
        {
            // SafeCardDS is shared static state, so it is saved here and restored in finally.
            DataSet cards = WebDavClient.SafeCardDS;
            try
            {
                // The first clear does not lose the key, because SafeCardDS still holds the card
                // that GetKey finds.
                AmazonKeyStore.ClearKeys();
                Assert.Equal("sample-secret-key", AmazonKeyStore.GetKey("s3-card").SecretKey);
                AmazonKeyStore.SaveKeys();
                // With SafeCardDS gone, LoadKeys still finds the key, so it must come from what
                // SaveKeys wrote.
                WebDavClient.SafeCardDS = null;
                AmazonKeyStore.LoadKeys();
                Assert.Equal("SAMPLEACCESSKEYID", AmazonKeyStore.GetKey("s3-card").AccessKeyId);
                AmazonKeyStore.ClearKeys();
                // With the cards gone and the keys cleared, nothing is left to find.
                Assert.Null(AmazonKeyStore.GetKey("s3-card"));
            }
            finally
            {
                WebDavClient.SafeCardDS = cards;
            }
        }

        private static object RequestKey(AmazonObject o, AmazonKey key)
        {
            AmazonAccessControl dlg = Open(o, key);
            dlg.Close();
            // requestKey is the private field holding the key the dialog used for its ACL request,
            // read after loading.
            return Ui.Field(dlg, "requestKey");
        }

        [Fact]
        public void FolderAclFallsBackFromTheMarkerToTheSlashKey()
        {
            Ui.Run(delegate
            {
                AmazonKey key = AmazonKeyStore.GetKey("s3-card");
                Directory.CreateDirectory(Drive.Local("/S3/sample-bucket/marked"));
                File.WriteAllText(Drive.Local("/S3/sample-bucket/marked_$folder$"), "");
                // A folder with a "_$folder$" marker object uses the marker as its key. An
                // existing folder such as reports uses its slash key.
                Assert.Equal("marked_$folder$", RequestKey(Item("/S3/sample-bucket/marked", true), key));
                Assert.Equal("reports/", RequestKey(Item("/S3/sample-bucket/reports", true), key));
                // A folder with neither falls back to the slash key, and afterwards the ghost
                // folder exists on the drive.
                Assert.Equal("ghost/", RequestKey(Item("/S3/sample-bucket/ghost", true), key));
                Assert.True(Directory.Exists(Drive.Local("/S3/sample-bucket/ghost")));
            });
        }
    }
}
