/*
 * Drives the folder view window against the test drive. It covers browsing by double-click,
 * breadcrumb and history, folder create, rename and delete through dialogs, web URLs, column
 * sorting, editing a file and uploading it back, drag-and-drop upload, and shell change
 * notifications. Handlers are called by name through Ui.Call with the view as sender, and every
 * dialog is answered by a handler registered before the click that shows it. After each change the
 * tests read the drive directly, and where the list updates later they poll it with Ui.WaitFor.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SOTE;
using Xunit;

namespace BraviVel.Tests
{
    public class FolderViewTests
    {
        private static void Click(FormFolderView view, string handler)
        {
            Ui.Call(view, handler, view, EventArgs.Empty);
        }

        [Fact]
        public void BrowsesWithDoubleClickBreadCrumbAndToolBar()
        {
            Ui.Run(delegate
            {
                FormFolderView view = Views.Open("/");
                // The root lists its three top folders in this order.
                Assert.Equal("Documents,S3,Azure", Views.Names(view.lvFolder));

                Views.Select(view.lvFolder, "Documents");
                Click(view, "lvFolder_DoubleClick");
                Views.Select(view.lvFolder, "Projects");
                Click(view, "lvFolder_DoubleClick");
                Assert.Equal("/Documents/Projects", view.currentFolder);
                // Subfolders list ".." first.
                Assert.StartsWith("..,plan.txt", Views.Names(view.lvFolder));

                Control breadCrumb = (Control)Ui.Field(view, "breadCrumb1");
                string crumbs = "";
                foreach (Control crumb in breadCrumb.Controls)
                {
                    crumbs += crumb.Text + ",";
                }
                // Breadcrumb controls alternate between links and ">" separators, starting with
                // the drive's own label. That puts the Documents link at index 2.
                Assert.Equal("My Tallanor Drive,>,Documents,>,Projects,", crumbs);
                // OnLinkClicked is protected, so it is called directly with the label's first
                // link.
                Ui.Call(breadCrumb.Controls[2], "OnLinkClicked", new LinkLabelLinkClickedEventArgs(((LinkLabel)breadCrumb.Controls[2]).Links[0]));
                Assert.Equal("/Documents", view.currentFolder);

                Views.Select(view.lvFolder, "..");
                Click(view, "lvFolder_DoubleClick");
                Assert.Equal("Documents,S3,Azure", Views.Names(view.lvFolder));

                // History so far is /, /Documents, /Documents/Projects, /Documents and /. Back
                // gives /Documents, back again /Documents/Projects, and forward /Documents.
                view.BrowseBack();
                Assert.Equal("/Documents", view.currentFolder);
                view.BrowseBack();
                Assert.Equal("/Documents/Projects", view.currentFolder);
                view.BrowseForward();
                Assert.Equal("/Documents", view.currentFolder);

                // late.txt exists before currentFolder is set, while later.txt is written
                // afterwards. Only the F5 refresh can therefore make later.txt show.
                File.WriteAllText(Drive.Local("/Documents/Projects/late.txt"), "x");
                view.currentFolder = "/Documents/Projects";
                File.WriteAllText(Drive.Local("/Documents/Projects/later.txt"), "x");
                Ui.Call(view, "lvFolder_KeyUp", view, new KeyEventArgs(Keys.F5));
                Assert.Contains("later.txt", Views.Names(view.lvFolder));
                view.GoHome();
                Assert.Equal("/", view.currentFolder);
                view.Close();
            });
        }

        [Fact]
        public void NewFolderRenameAndDeleteChangeTheDrive()
        {
            Ui.Run(delegate
            {
                FormFolderView view = Views.Open("/Documents");
                // The dialog is answered with the new name before the menu click that opens it.
                Ui.Answer("DlgNewFolder", delegate(Form f) { ((DlgNewFolder)f).txtName.Text = "New One"; f.DialogResult = DialogResult.OK; });
                Click(view, "folderToolStripMenuItem_Click");
                Assert.True(Directory.Exists(Drive.Local("/Documents/New One")));
                Ui.WaitFor(delegate { return Views.Names(view.lvFolder).Contains("New One"); });

                Views.Select(view.lvFolder, "New One");
                // An empty name, then the dialog's default text left as it is, both leave the
                // folder named "New One". The rename dialog's title carries the current name.
                Ui.Answer("Rename New One", delegate(Form f) { ((DlgNewFolder)f).txtName.Text = ""; f.DialogResult = DialogResult.OK; });
                Click(view, "renameToolStripMenuItem_Click");
                Ui.Answer("Rename New One", delegate(Form f) { f.DialogResult = DialogResult.OK; });
                Click(view, "renameToolStripMenuItem_Click");
                Assert.True(Directory.Exists(Drive.Local("/Documents/New One")));
                Ui.Answer("Rename New One", delegate(Form f) { ((DlgNewFolder)f).txtName.Text = "Old One"; f.DialogResult = DialogResult.OK; });
                Click(view, "renameToolStripMenuItem_Click");
                Assert.True(Directory.Exists(Drive.Local("/Documents/Old One")));
                Ui.WaitFor(delegate { return Views.Names(view.lvFolder).Contains("Old One"); });

                Views.Select(view.lvFolder, "Old One");
                // No keeps the folder and Yes deletes it, checked on the drive each time.
                Ui.Answer("Confirm Delete", delegate(Form f) { f.DialogResult = DialogResult.No; });
                Click(view, "deleteToolStripMenuItem_Click");
                Assert.True(Directory.Exists(Drive.Local("/Documents/Old One")));
                Ui.Answer("Confirm Delete", delegate(Form f) { f.DialogResult = DialogResult.Yes; });
                Click(view, "deleteToolStripMenuItem_Click");
                Assert.False(Directory.Exists(Drive.Local("/Documents/Old One")));
                Ui.WaitFor(delegate { return !Views.Names(view.lvFolder).Contains("Old One"); });
                view.Close();
            });
        }

        [Fact]
        public void WebUrlShowsTheAgentsAddressOrNA()
        {
            Ui.Run(delegate
            {
                FormFolderView view = Views.Open("/Documents");
                string shown = null;
                Views.Select(view.lvFolder, "readme.txt");
                Ui.Answer("DlgWebUrl", delegate(Form f) { shown = ((DlgWebUrl)f).txtUrl.Text; f.Close(); });
                Click(view, "webUrlToolStripMenuItem_Click");
                // A file's web URL is the agent's local address with /resources/ and the drive
                // path appended.
                Assert.Equal("http://localhost:9678/resources/Documents/readme.txt", shown);

                // gone.txt is still listed after the refresh but is gone from the drive, so its
                // URL shows N/A.
                File.WriteAllText(Drive.Local("/Documents/gone.txt"), "x");
                view.GoRefresh();
                File.Delete(Drive.Local("/Documents/gone.txt"));
                Views.Select(view.lvFolder, "gone.txt");
                Ui.Answer("DlgWebUrl", delegate(Form f) { shown = ((DlgWebUrl)f).txtUrl.Text; f.Close(); });
                Click(view, "webUrlToolStripMenuItem_Click");
                Assert.Equal("N/A", shown);
                view.Close();
            });
        }

        [Fact]
        public void ColumnClickSortsAndReversesKeepingUpFirst()
        {
            Ui.Run(delegate
            {
                Directory.CreateDirectory(Drive.Local("/Documents/Sorted"));
                // Sizes are 200000 bytes for a.txt, 5000 for b.txt and 1 for c.txt, so ordering by
                // column 1 reads c, b, a. The second click reverses that, and ".." stays first
                // both times.
                File.WriteAllText(Drive.Local("/Documents/Sorted/b.txt"), new string('x', 5000));
                File.WriteAllText(Drive.Local("/Documents/Sorted/a.txt"), new string('x', 200000));
                File.WriteAllText(Drive.Local("/Documents/Sorted/c.txt"), "x");
                FormFolderView view = Views.Open("/Documents/Sorted");
                Ui.Call(view, "lvFolder_ColumnClick", view, new ColumnClickEventArgs(1));
                Assert.Equal("..,c.txt,b.txt,a.txt", Views.Names(view.lvFolder));
                Ui.Call(view, "lvFolder_ColumnClick", view, new ColumnClickEventArgs(1));
                Assert.Equal("..,a.txt,b.txt,c.txt", Views.Names(view.lvFolder));
                view.Close();
            });
        }

        [Fact]
        public void OpeningAFileDownloadsOpensAndPutsItBack()
        {
            Ui.Run(delegate
            {
                // The opener appends "changed" to the file, then waits until a .release file
                // appears next to it, keeping the file in use until then.
                Drive.Opener("echo changed >> \"$1\"\nwhile [ ! -f \"$1.release\" ]; do sleep 0.1; done");
                FormFolderView view = Views.Open("/Documents");
                string status = null;
                view.StatusChange += delegate(string s) { status = s; };
                string local = Path.Combine(Downloader.GetWorkingDir(), "notes.txt");
                // Removes a .release file left in the working folder, which would otherwise end
                // the opener at once.
                File.Delete(local + ".release");
                Views.Select(view.lvFolder, "notes.txt");
                Click(view, "lvFolder_DoubleClick");
                // Waits until the downloaded copy carries the opener's edit. By then the status
                // has reached 100%.
                Ui.WaitFor(delegate { return Drive.Text(local).EndsWith("changed\n"); });
                Assert.Equal("Downloading ... (100%)", status);

                string pending = null;
                // Closing while the file is still in use lists it in DlgConfirmQuit, and answering
                // No keeps the view open.
                Ui.Answer("DlgConfirmQuit", delegate(Form f) { pending = ((DlgConfirmQuit)f).lvOpenFile.Items[0].SubItems[1].Text; f.DialogResult = DialogResult.No; });
                view.Close();
                Assert.Equal("notes.txt", pending);
                Assert.True(view.Visible);

                // Releasing the opener lets the edited text be uploaded back to the drive.
                File.WriteAllText(local + ".release", "");
                Ui.WaitFor(delegate { return Drive.Text(Drive.Local("/Documents/notes.txt")).EndsWith("changed\n"); });
                // Once UDAsyncWorkers is empty, no transfer is pending, so the second Close hides
                // the view without asking.
                Ui.WaitFor(delegate { return ((System.Collections.Hashtable)Ui.Field(view, "UDAsyncWorkers")).Count == 0; });
                view.Close();
                Assert.False(view.Visible);
            });
        }

        [Fact]
        public void DroppingLocalFilesUploadsAndOwnItemsAreRefused()
        {
            Ui.Run(delegate
            {
                // The source file sits outside the drive root, so the drop is a real upload.
                string local = Path.Combine(Drive.Root, "../upload.txt");
                File.WriteAllText(local, "up");
                Directory.CreateDirectory(Drive.Local("/Documents/Drops"));
                FormFolderView view = Views.Open("/Documents/Drops");
                string status = null;
                view.StatusChange += delegate(string s) { status = s; };

                // DragEnter and DragDrop get the same arguments, in the order a real drag delivers
                // them.
                DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { local }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                Ui.Call(view, "lvFolder_DragEnter", view, drop);
                Ui.Call(view, "lvFolder_DragDrop", view, drop);
                Ui.WaitFor(delegate { return File.Exists(Drive.Local("/Documents/Drops/upload.txt")); });

                // A drop whose path points into the drive itself is refused with the same-location
                // status and copies nothing.
                drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { "@:\\Documents\\readme.txt" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                Ui.Call(view, "lvFolder_DragEnter", view, drop);
                Ui.Call(view, "lvFolder_DragDrop", view, drop);
                Assert.Equal("Drag and Drop in the same location", status);
                Assert.False(File.Exists(Drive.Local("/Documents/Drops/readme.txt")));
                view.Close();
            });
        }

        /// <summary>
        /// Refreshed when a file made on the drive since the last listing shows.
        /// </summary>
        private static bool Refreshes(FormFolderView view, ShellNotifications.SHCNE notification, string item)
        {
            // A fresh name ensures the file cannot already be in an earlier listing. If it shows,
            // the view was re-listed.
            string name = Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllText(Drive.Local(view.currentFolder + "/" + name), "");
            NotifyInfos info = new NotifyInfos();
            info.Notification = notification;
            info.Item1 = item;
            // ProcessShellNotification decides from the event kind and item path whether to
            // re-list the current folder.
            view.ProcessShellNotification(info);
            return Views.Names(view.lvFolder).Contains(name);
        }

        [Fact]
        public void ShellNotificationForTheCurrentFolderRefreshes()
        {
            Ui.Run(delegate
            {
                FormFolderView view = Views.Open("/Documents");
                // An update-folder event for /Documents under the drive's local path re-lists the
                // view.
                Assert.True(Refreshes(view, ShellNotifications.SHCNE.SHCNE_UPDATEDIR, "C:\\_tallanor__\\Documents\\"));
                view.Close();
            });
        }

        [Fact]
        public void ShellNotificationRulesMatchOnlyTheCurrentFolderOfTheDrive()
        {
            Ui.Run(delegate
            {
                FormFolderView view = Views.Open("/Documents");
                // A subfolder, another event kind and another drive's path each leave the list as
                // it was.
                Assert.False(Refreshes(view, ShellNotifications.SHCNE.SHCNE_UPDATEDIR, "C:\\_tallanor__\\Documents\\Projects"));
                Assert.False(Refreshes(view, (ShellNotifications.SHCNE)0x2, "C:\\_tallanor__\\Documents"));
                Assert.False(Refreshes(view, ShellNotifications.SHCNE.SHCNE_UPDATEDIR, "D:\\Documents"));
                // With siDriveLetter set, paths under that letter match, while a misspelt folder
                // and the local path no longer match. The letter is reset in finally.
                WebDavClient.siDriveLetter = "X:";
                try
                {
                    Assert.True(Refreshes(view, ShellNotifications.SHCNE.SHCNE_UPDATEDIR, "X:\\Documents\\"));
                    Assert.False(Refreshes(view, ShellNotifications.SHCNE.SHCNE_UPDATEDIR, "X:\\Documentz"));
                    Assert.False(Refreshes(view, ShellNotifications.SHCNE.SHCNE_UPDATEDIR, "C:\\_tallanor__\\Documents"));
                }
                finally
                {
                    WebDavClient.siDriveLetter = null;
                }
                view.Close();
            });
        }
    }
}
