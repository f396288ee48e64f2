/*
 * Tests FormMain from start-up through its menus and tool bars, each test body running inside
 * Ui.Run on the shared UI thread. Open shows the window and waits until its folder view has
 * reached "/", so every test starts from the same place. Choose clicks items the way the user
 * would, searching submenus depth-first. Status and the other private controls are reached by
 * field name through Ui.Field. Tests share the copied drive and the process-wide environment,
 * which is why they run one at a time.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Xunit;

namespace BraviVel.Tests
{
    public class MainWindowTests
    {
        internal static FormMain Open()
        {
            FormMain main = new FormMain();
            main.Show();
            // The folder view is created and pointed at "/" after Show, so the test waits for both
            // steps.
            Ui.WaitFor(delegate { return main.oFolder != null && main.oFolder.currentFolder == "/"; });
            return main;
        }

        /// <summary>
        /// Clicks the menu or tool bar item with that title, as the user does.
        /// </summary>
        internal static void Choose(ToolStrip strip, string title)
        {
            ToolStripItem item = Find(strip.Items, title);
            Assert.NotNull(item);
            item.PerformClick();
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string title)
        {
            // The search is depth-first: an item's own text is checked before its dropdown, and
            // the first match in strip order wins.
            foreach (ToolStripItem item in items)
            {
                if (item.Text == title)
                {
                    return item;
                }
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                ToolStripItem found = menuItem == null ? null : Find(menuItem.DropDownItems, title);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static string Status(FormMain main, string panel)
        {
            // The panel is looked up by its private field name.
            return ((QStatusBarPanel)Ui.Field(main, panel)).Text;
        }

        [Fact]
        public void StartShowsStatusVersionAndTheLocalTreeBesideTheFolderView()
        {
            Ui.Run(delegate
            {
                FormMain main = Open();
                // Waits for both the three entries and the replacement of the "Loading ...."
                // placeholder before the names are compared.
                Ui.WaitFor(delegate { return main.oFolder.lvFolder.Items.Count == 3 && main.oFolder.lvFolder.Items[0].Text != "Loading ...."; });
                Assert.Equal("Documents,S3,Azure", Views.Names(main.oFolder.lvFolder));
                Assert.StartsWith("Tallanor Cloud Explorer", main.Text);
                Assert.Equal("Welcome", Status(main, "qspStatus"));
                Assert.Equal("2.4.1", Status(main, "qspVersion"));
                // At start-up the local tree sits in the left dock bar and is attached, while the
                // explorer bar is slid.
                Assert.Same(Ui.Field(main, "qDockBarLeft"), main.oLocalTree.Parent);
                Assert.Equal(QDockControl.QWindowDockStyle.Attached, main.oLocalTree.WindowDockStyle);
                Assert.Equal(QDockControl.QWindowDockStyle.Slid, main.oExplorerBar.WindowDockStyle);
                Assert.Same(main, main.oFolder.MdiParent);
                Assert.Equal(FormWindowState.Maximized, main.oFolder.WindowState);
                main.Close();
            });
        }

        [Fact]
        public void LocalTreeBrowsesThroughTheToolBarOnceItHasTheFocus()
        {
            Ui.Run(delegate
            {
                FormMain main = Open();
                ToolStrip navigation = (ToolStrip)Ui.Field(main, "qToolBarMain");
                ToolStrip folders = (ToolStrip)Ui.Field(main, "qToolBar1");
                QdwLocalTree tree = main.oLocalTree;
                // These folders lie beside the drive copy in the run's temp folder, outside the
                // copied drive.
                string a = Path.Combine(Drive.Root, "../tree");
                string b = Path.Combine(a, "Projects");
                Directory.CreateDirectory(b);
                File.WriteAllText(Path.Combine(b, "plan.txt"), "");
                // Two assignments in a row build the history that Back and Forward then walk.
                tree.currentFolder = a;
                tree.currentFolder = b;
                Assert.Equal(b, Status(main, "qspStatus"));
                // Invokes the tree's Enter handler directly, so the navigation buttons act on the
                // tree rather than on the folder view.
                Ui.Call(tree, "tvLocal_Enter", tree, EventArgs.Empty);

                Choose(navigation, "Back");
                Assert.Equal(a, tree.currentFolder);
                Choose(navigation, "Forward");
                Assert.Equal(b, tree.currentFolder);
                File.WriteAllText(Path.Combine(b, "new.txt"), "");
                // new.txt was written after the listing, so it appears only if Refresh reloads the
                // folder.
                Choose(navigation, "Refresh");
                TreeView view = (TreeView)Ui.Field(tree, "tvLocal");
                Assert.Equal("plan.txt,new.txt", view.Nodes[0].Nodes[0].Text + "," + view.Nodes[0].Nodes[1].Text);
                Choose(navigation, "Home");
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), tree.currentFolder);
                // Home moves only the tree; the folder view stays at the root.
                Assert.Equal("/", main.oFolder.currentFolder);

                Choose(folders, "Working Directory");
                // The second tool bar jumps the tree to fixed folders, checked here against their
                // special-folder paths.
                Assert.Equal(Downloader.GetWorkingDir(), tree.currentFolder);
                Choose(folders, "My Pictures");
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), tree.currentFolder);
                Choose(folders, "My Music");
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), tree.currentFolder);
                Choose(folders, "My Documents");
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), tree.currentFolder);
                main.Close();
            });
        }

        [Fact]
        public void DriveItemsDroppedOnTheLocalTreeAreDownloadedIntoItsFolder()
        {
            Ui.Run(delegate
            {
                FormMain main = Open();
                string target = Path.Combine(Drive.Root, "../downloads");
                Directory.CreateDirectory(target);
                main.oLocalTree.currentFolder = target;
                // The two paths use the "@:" drive form. The drop point is far outside the
                // control, and the test expects the files in the tree's current folder.
                DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { "@:\\Documents\\Projects", "@:\\Documents\\readme.txt" }), 0, -10000, -10000, DragDropEffects.Copy, DragDropEffects.Copy);
                Ui.Call(main.oLocalTree, "tvLocal_DragDrop", main.oLocalTree, drop);
                Assert.True(File.Exists(Path.Combine(target, "readme.txt")));
                // The dropped folder arrives with its contents, plan.txt included.
                Assert.True(File.Exists(Path.Combine(target, "Projects/plan.txt")));
                main.Close();
            });
        }

        [Fact]
        public void TaskListShowsProgressCancelsAndHoldsTheWindowOpen()
        {
            Ui.Run(delegate
            {
                FormMain main = Open();
                QdwTaskList list = main.oTaskList;
                BackgroundTask task = list.CreateAsyncWorker(delegate(object sender, DoWorkEventArgs e)
                {
                    // The worker sets the counters itself, then loops until cancelled, so the task
                    // keeps running until the cancel command below.
                    BackgroundTask self = (BackgroundTask)sender;
                    self.ItemCompleted = 2;
                    self.ItemInQueue = 3;
                    // Uses integer arithmetic with the task's own ItemTotal. The test expects the
                    // row to show 40% and the main progress bar 20.
                    self.ReportProgress(100 * self.ItemCompleted / self.ItemTotal, "2/5 folders");
                    while (!self.CancellationPending)
                    {
                        Thread.Sleep(20);
                    }
                }, "SetACL", "http://target/");
                Assert.Equal(QDockControl.QWindowDockStyle.Attached, list.WindowDockStyle);
                task.RunWorkerAsync();

                ProgressBar progress = (ProgressBar)Ui.Field(main, "oProgress");
                // Progress reaches the window only through the message loop, so the test pumps
                // with WaitFor instead of reading the bar at once.
                Ui.WaitFor(delegate { return progress.Value == 20; });
                ListView rows = (ListView)Ui.Field(list, "lvTasks");
                Assert.Equal("2/5 folders (40%)", rows.Items[0].SubItems[2].Text);
                Assert.True(list.hadRunningTask());

                // The answer is set up before Close, because the pending-tasks dialog is modal and
                // blocks.
                Ui.Answer("DlgPendingTasks", delegate(Form f) { f.DialogResult = DialogResult.OK; });
                main.Close();
                // Answering that dialog with OK leaves the window open while a task still runs.
                Assert.True(main.Visible);

                rows.Items[0].Selected = true;
                Ui.Call(list, "cancelToolStripMenuItem_Click", list, EventArgs.Empty);
                // Waits for the cancel to finish before the second Close, which then hides the
                // window.
                Ui.WaitFor(delegate { return !list.hadRunningTask() && rows.Items[0].SubItems[2].Text == "Cancelled"; });
                main.Close();
                Assert.False(main.Visible);
            });
        }

        [Fact]
        public void MenusDockTheTreeAndSendCommandsToTheAgent()
        {
            Ui.Run(delegate
            {
                FormMain main = Open();
                ToolStrip menu = (ToolStrip)Ui.Field(main, "qMainMenu1");
                TextWriter console = Console.Out;
                StringWriter agent = new StringWriter();
                // Console.Out is global, so the capture is undone in the finally block to keep
                // later output unaffected.
                Console.SetOut(agent);
                try
                {
                    Choose(menu, "Dock Right");
                    Assert.Equal(QDockPosition.Right, main.oLocalTree.DockPosition);
                    int sideHeight = main.oLocalTree.Height;
                    Choose(menu, "Dock Top");
                    Assert.Equal(QDockPosition.Top, main.oLocalTree.DockPosition);
                    // Docked on top, the tree is shorter than when it was docked at the side.
                    Assert.True(main.oLocalTree.Height < sideHeight);
                    Choose(menu, "Dock Bottom");
                    Assert.Equal(QDockPosition.Bottom, main.oLocalTree.DockPosition);
                    Choose(menu, "Dock Left");
                    // Dock Left puts the tree back in the same dock bar as at start-up.
                    Assert.Same(Ui.Field(main, "qDockBarLeft"), main.oLocalTree.Parent);

                    Choose(menu, "Management Tools");
                    Assert.Equal(QDockControl.QWindowDockStyle.Attached, main.oExplorerBar.WindowDockStyle);

                    string about = null;
                    // The About box is modal, so its handler reads the caption and closes it to
                    // let Choose return.
                    Ui.Answer("AboutBox", delegate(Form f) { about = f.Text; f.Close(); });
                    Choose(menu, "About");
                    Assert.Equal("About Tallanor Cloud Explorer", about);

                    Choose(menu, "Send feedback or bug report ...");
                    Choose(menu, "Management Console");
                    Choose((ToolStrip)Ui.Field(main, "qToolBarMain"), "Mount");
                    File.WriteAllText(Drive.Local("/Documents/team.gvm"), "");
                    main.oFolder.currentFolder = "/Documents";
                    Views.Select(main.oFolder.lvFolder, "team.gvm");
                    Ui.Call(main.oFolder, "lvFolder_DoubleClick", main.oFolder, EventArgs.Empty);
                    // Compares all lines written while the capture was active, ending with the
                    // double-clicked file's name. "\r" is removed so the comparison does not
                    // depend on line endings.
                    Assert.Equal("message: 6026\nmessage: 6027\nmessage: 6024\nmessage: team.gvm\n", agent.ToString().Replace("\r", ""));
                }
                finally
                {
                    Console.SetOut(console);
                }

                // Writes the key file first, so the menu command below has a file to delete.
                BraviVel.AmazonS3.AmazonKeyStore.SaveKeys();
                string keys = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Tallanor/AmazonKeys.xml");
                Assert.True(File.Exists(keys));
                Choose(menu, "Clear Saved Credentials");
                Assert.False(File.Exists(keys));

                Choose(menu, "Exit");
                // Exit hides the main window like Close.
                Assert.False(main.Visible);
            });
        }

    }
}
