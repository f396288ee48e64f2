/*
 * Main window: on Load it reads WebDav client info and the Azure and Amazon S3 key stores, then
 * builds the docked task list, explorer bar and local tree; on Shown it adds the folder view as a
 * maximized MDI child and starts a BackgroundWorker loop. Toolbar clicks go to whichever
 * INavigation last reported itself active, and menu clicks move docks, open dialogs or clear keys.
 * Shell change messages caught in WndProc are queued, and each worker completion drains the queue
 * into the folder view before restarting the worker. Closing can be vetoed while tasks run;
 * otherwise notifications are unregistered and keys saved.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SOTE;
using System.Threading;

using System.Diagnostics;
using Qios.DevSuite.Components;

namespace BraviVel
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Window message id under which shell change notifications reach WndProc; it must match
        /// the id the notification registration posts.
        /// </summary>
        private const int WM_SHELLEVENT = 0x0401;

        /// <summary>
        /// True until the first worker completion, which sends the folder view home instead of
        /// draining notifications.
        /// </summary>
        private bool firstRun = true;
        /// <summary>
        /// Hosted inside the qspProgress status panel; its range is 0 to 50, so percentages are
        /// scaled before assignment.
        /// </summary>
        private ProgressBar oProgress;

        public FormFolderView oFolder;
        public QdwExplorerBar oExplorerBar;
        public QdwLocalTree oLocalTree;

        public QdwTaskList oTaskList;

        /// <summary>
        /// Static copy of the same task list set in Load, so code without a FormMain reference can
        /// reach it.
        /// </summary>
        public static QdwTaskList Global_TaskList; //for download to send over

        /// <summary>
        /// Owns the registration and the queue of pending shell notifications; WndProc fills the
        /// queue and worker completions empty it.
        /// </summary>
        private ShellNotifications Notifications = new ShellNotifications();

        public FormMain()
        {
            // The theme is set before InitializeComponent so the controls are built with it.
            QColorScheme.Global.CurrentTheme = "LunaBlue";        
            InitializeComponent();

            oProgress = new ProgressBar();
            // The progress bar is created here rather than in the designer and handed to the
            // status panel as its hosted control.
            qspProgress.Control = oProgress;
            oProgress.Minimum = 0;
            oProgress.Maximum = 50;
            oProgress.Value = 0;

            SetStatus("Welcome");

            if (Rebranding.IsRebranded)
            {
                this.Text = "Side-By-Side Explorer";
            }
        }

        void SetStatus(string s)
        {
            qspStatus.Text = s;
        }

        //InitApplication
        private void FormMain_Load(object sender, EventArgs e)
        {            
            WebDavClient.GetSysInfo();
            WebDavClient.GetVdirList();
            WebDavClient.GetSafeCardList();

            Azure.AzureKeyStore.LoadKeys();
            AmazonS3.AmazonKeyStore.LoadKeys();

            // Client version and drive letter come from GetSysInfo above; when either is null the
            // designer text of the panel is kept.
            if (WebDavClient.siClientVersion != null)
            {
                qspVersion.Text = WebDavClient.siClientVersion;
            }

            if (WebDavClient.siDriveLetter != null)
            {
                qspDrive.Text = WebDavClient.siDriveLetter;
            }


            // Docked to the bottom bar and slid out of view; TaskAdded docks it again so a new
            // task becomes visible.
            Global_TaskList = oTaskList = new QdwTaskList();
            oTaskList.Owner = this;
            oTaskList.DockWindow(qDockBarBottom);
            oTaskList.SlideWindow(true, false);
            oTaskList.TaskAdded += new TaskAddedEventHandler(oTaskList_TaskAdded);
            oTaskList.PercentageChanged += new PercentageChangedEventHandler(oTaskList_PercentageChanged);

            oExplorerBar = new QdwExplorerBar();
            oExplorerBar.Owner = this;
            oExplorerBar.DockWindow(qDockBarLeft);
            

            oLocalTree = new QdwLocalTree();
            oLocalTree.Owner = this;
            // The local tree is docked against the explorer bar rather than a dock bar, so both
            // share the left side.
            oLocalTree.DockWindow(oExplorerBar, QDockOrientation.Horizontal, true);
            oExplorerBar.SlideWindow(true, false);

            this.oExplorerBar.Width = 200;

            oLocalTree.StatusChange += new StatusChangeHandler(PromptStatusChange);
            oLocalTree.NavigationSourceChanged += new NavigationSourceChangedHandler(oLocalTree_NavigationSourceChanged);

            IsMdiContainer = true;

            // Set last so SplitEvenly, which Resize can call at any time, does nothing before the
            // docked windows exist.
            FormInitialized = true;
        }

        void oTaskList_PercentageChanged(int Percent)
        {
            // Out-of-range values are ignored. Example: 60 percent with Maximum 50 gives 60 * 50 /
            // 100 = 30.
            if (Percent >= 0 && Percent <= 100)
                oProgress.Value = Percent * oProgress.Maximum / 100; 
        }

        void oTaskList_TaskAdded()
        {
            oTaskList.DockWindow(qDockBarBottom, true, true);
        }

        void oLocalTree_NavigationSourceChanged(INavigation source)
        {
            // Whichever view last raised NavigationSourceChanged becomes the target for Back,
            // Forward, Refresh and Home.
            this.NavigationSource = source;
        }

        void PromptStatusChange(string status)
        {
            SetStatus(status);
        }

        //Important: For FileExplorer,  left bar needs to be set
        private void FormMain_Shown(object sender, EventArgs e)
        {
            // Gives the local tree half of the space right of the left dock bar, at least 100.
            // Example: client width 935 and dock bar 22 give (935 - 22 - 6) / 2 = 453.
            int width = (this.ClientSize.Width - this.qDockBarLeft.Width - 6) / 2;

            if (width < 100) width = 100;
            this.oLocalTree.Width = width;

            // Created minimized, attached as an MDI child, then maximized; its control box is
            // removed so it cannot be closed or minimized.
            this.oFolder = new FormFolderView();
            oFolder.WindowState = FormWindowState.Minimized;
            
            this.oFolder.StatusChange += new StatusChangeHandler(PromptStatusChange);
            this.oFolder.NavigationSourceChanged += new NavigationSourceChangedHandler(oLocalTree_NavigationSourceChanged);

            this.oFolder.Visible = true;
            oFolder.MdiParent = this;
            oFolder.Show();
            oFolder.WindowState = FormWindowState.Maximized;

            oFolder.ControlBox = false;
            oFolder.MinimizeBox = false;

            oFolder.ProgressChanged += new ProgressChangedEventHandler(oFolder_ProgressChanged);

            if (Rebranding.IsRebranded)
            {
                this.oFolder.Text = Rebranding.DriveName;
                this.qspTallanor.Text = Rebranding.Manufacturer;
            }

            // The wait cursor stays until the first worker completion sends the folder view home.
            Application.UseWaitCursor = true;
            this.backgroundWorker1.RunWorkerAsync();
            // Registers this window's handle for change notifications under the desktop folder and
            // its subfolders; the messages land in WndProc.
            this.Notifications.RegisterChangeNotify(this.Handle, ShellNotifications.CSIDL.CSIDL_DESKTOP, true);
        }

        void oFolder_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
            {
                oProgress.Value = e.ProgressPercentage * oProgress.Maximum / 100;
            }    
        }

        /// <summary>
        /// Null until a view reports itself; toolbar actions then fall back to the folder view.
        /// </summary>
        INavigation NavigationSource ;

        private void qToolBarMain_MenuItemActivated(object sender, QMenuEventArgs e)
        {
            if (NavigationSource == null) NavigationSource = oFolder;

            if (e.MenuItem == this.qToolItemBack)
            {
                NavigationSource.BrowseBack();
            }
            else if (e.MenuItem == this.qToolItemForward)
            {
                NavigationSource.BrowseForward();
            }
            else if (e.MenuItem == this.qToolItemRefresh)
            {
                NavigationSource.GoRefresh();
            }
            else if (e.MenuItem == this.qToolItemHome)
            {
                NavigationSource.GoHome();
            }
            else if (e.MenuItem == this.qToolItemMount)
            {
                MountVirtualDirectory();
            }
        }

        private void qMainMenu1_MenuItemActivated(object sender, QMenuEventArgs e)
        {
            // Position is read before moving so a switch between vertical and horizontal docking
            // can trigger SplitEvenly; a move along the same axis keeps the current size.
            QDockPosition position = this.oLocalTree.DockPosition;

            if (e.MenuItem == this.qMenuItemDockRight)
            {
                oLocalTree.DockWindow(this.qDockBarRight);

                if (position == QDockPosition.Bottom || position == QDockPosition.Top)
                {
                    SplitEvenly();
                }

                return;
            }

            if (e.MenuItem == this.qMenuItemDockLeft)
            {
                oLocalTree.DockWindow(this.qDockBarLeft);

                if (position == QDockPosition.Bottom || position == QDockPosition.Top)
                {
                    SplitEvenly();
                }

                return;
            }

            if (e.MenuItem == this.qMenuItemTop)
            {
                oLocalTree.DockWindow(this.qDockBarTop);

                if (position == QDockPosition.Left || position == QDockPosition.Right)
                {
                    SplitEvenly();
                }

                return;
            }

            if (e.MenuItem == this.qMenuItemBottom)
            {
                oLocalTree.DockWindow(this.qDockBarBottom);

                if (position == QDockPosition.Left || position == QDockPosition.Right)
                {
                    SplitEvenly();
                }

                return;
            }

            // Management Tools reshows the explorer bar on the left instead of moving the tree.
            if (e.MenuItem == this.qmiManagementTool)
            {
                oExplorerBar.DockWindow(qDockBarLeft, true, true);
            }


            if (e.MenuItem == this.qMenuItemAbout)
            {
                if (Rebranding.IsRebranded)
                {
                    Win32Utils.OpenAboutBox();
                    return;
                }
                AboutBox dlgAbout = new AboutBox();
                dlgAbout.ShowDialog();
                return;
            }

            if (e.MenuItem == this.qMenuItemFeedback)
            {
                Win32Utils.SendFeedback();
                return;
            }

            if (e.MenuItem == qMenuItemWebSite)
            {
                System.Diagnostics.Process.Start("http://www.cloudvendor.example");
            }

            if (e.MenuItem == qMenuItemForum)
            {
                System.Diagnostics.Process.Start("http://www.cloudvendor.example/forum");
            }

            if (e.MenuItem == this.qMenuItemTaskMan)
            {
                Win32Utils.OpenTaskManager();
                return;
            }

            if (e.MenuItem == qMenuItemFileExit)
            {
                this.Close();
            }

            // Clears both the Azure and Amazon S3 credential stores; SaveKeys on close then writes
            // the cleared state.
            if (e.MenuItem == this.qMenuItemClearPassword)
            {
                Azure.AzureKeyStore.ClearKeys();
                AmazonS3.AmazonKeyStore.ClearKeys();
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker only waits; the wait sets how often the completion handler below polls
            // the notification queue.
            System.Threading.Thread.Sleep(500);
        }

        /// <summary>
        /// Runs after each half-second wait. The first run sends the folder view home; later runs
        /// forward queued shell notifications. The worker is restarted unless cancelled, so this
        /// repeats for the life of the form.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (firstRun)
            {
                firstRun = false;
                oFolder.GoHome();
                Application.UseWaitCursor = false;
            }
            else
            {
                NotifyInfos ni = this.Notifications.DequeueNotify();
                // Each queued notification is passed to the folder view, until one with a null
                // Item1 shows the queue empty.
                while (ni.Item1 != null)
                {
                    oFolder.ProcessShellNotification(ni);
                    System.Diagnostics.Trace.WriteLine(string.Format("{0} {1} {2}", ni.Notification.ToString(), ni.Item1, ni.Item2));
                    ni = this.Notifications.DequeueNotify();
                }
            } 

            if (!e.Cancelled)
                backgroundWorker1.RunWorkerAsync();
        }

        public static void MountVirtualDirectory()
        {
            // Both overloads pass their argument to Win32Utils.SendTallanorMessage; the numeric
            // overload backs the Mount toolbar button.
            Win32Utils.SendTallanorMessage(6024);
        }
        public static void MountVirtualDirectory(string name)
        {
            Win32Utils.SendTallanorMessage(name);
        }

        private void FormMain_ResizeEnd(object sender, EventArgs e)
        {
        }
 
        /// <summary>
        /// Resizes the local tree toward half of the combined tree and folder space, only when the
        /// tree is attached and the folder view is maximized. Example: folder 600 and tree 200 wide
        /// give 400; if that reaches three quarters of the client width it falls back to half the
        /// space right of the left dock bar. Trees 50 wide or less, or 40 high or less, are left
        /// alone.
        /// </summary>
        private void SplitEvenly()
        {
             if (!FormInitialized)
                 return;

             try
             {
                if (oLocalTree.WindowDockStyle == QDockControl.QWindowDockStyle.Attached && oFolder.WindowState == FormWindowState.Maximized)
                {
                    if (oLocalTree.DockPosition == QDockPosition.Left || oLocalTree.DockPosition == QDockPosition.Right)
                    {
                        if (this.oLocalTree.Width > 50)
                        {
                            int newWidth = (oFolder.Width + this.oLocalTree.Width) / 2;
                            if (newWidth >= ClientSize.Width * 3 / 4)
                            {
                                //left something for manuvering
                                newWidth = (this.ClientSize.Width - qDockBarLeft.Width - 6) / 2;
                            }
                            if (this.oLocalTree.Width != newWidth)
                            {
                                this.oLocalTree.Width = newWidth;
                            }
                            return;
                        }
                    }
                    else if (oLocalTree.DockPosition == QDockPosition.Top || oLocalTree.DockPosition == QDockPosition.Bottom)
                    {
                        if (this.oLocalTree.Height > 40)
                        {
                            int newHeight = (oFolder.Height + this.oLocalTree.Height) / 2;

                            if (this.oLocalTree.Height != newHeight)
                            {
                                this.oLocalTree.Height = newHeight;
                            }
                            return;

                        }
                    }
                }
             }
             catch (Exception x)
             {
                 Trace.WriteLine(x.Message);
             }
        }


        bool FormInitialized;
        private void FormMain_ClientSizeChanged(object sender, EventArgs e)
        {
        }

        private void FormMain_MaximumSizeChanged(object sender, EventArgs e)
        {
        }

        private void qMainMenu1_DockChanged(object sender, EventArgs e)
        {
        }

        private void FormMain_DockChanged(object sender, EventArgs e)
        {
        }

        private void FormMain_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each resize of the main window rebalances the tree against the folder view.
        /// </summary>
        private void FormMain_Resize(object sender, EventArgs e)
        {
            SplitEvenly();
        }

        private void FormMain_KeyUp(object sender, KeyEventArgs e)
        {
            // The status bar shows True when the released key is F5 and False otherwise.
            PromptStatusChange(((e.KeyCode == Keys.F5)).ToString());
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With running tasks, an OK answer cancels the close and shows the task list; any
            // other answer lets the close continue.
            if (oTaskList.hadRunningTask())
            {
                DlgPendingTasks dlg = new DlgPendingTasks();
                dlg.StartPosition = FormStartPosition.CenterParent;
                DialogResult dresult = dlg.ShowDialog();
                if (dresult == DialogResult.OK)
                {
                    oTaskList.DockWindow(qDockBarBottom, true, true);//show the task
                    e.Cancel = true;
                    return;
                }
            }
            
            // Reached only when the close goes ahead, so keys are saved once and notifications
            // stop before the handle is destroyed.
            this.Notifications.UnregisterChangeNotify();

            Azure.AzureKeyStore.SaveKeys();
            AmazonS3.AmazonKeyStore.SaveKeys();
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_SHELLEVENT:
                    {
                        //lets put that notification onto our queue for later.
                        this.Notifications.NotificationReceipt(m.WParam, m.LParam);
                        break;
                    }
                default:
                    break;
            }
            base.WndProc(ref m);
        }

        private void qToolBar1_MenuItemActivated(object sender, QMenuEventArgs e)
        {
            string spFolder = null;

            // A failed folder lookup is traced, and the tree's current folder is changed only when
            // a path was found.
            try
            {
                if (e.MenuItem == this.qToolItemDocument)
                {
                    spFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else if (e.MenuItem == this.qToolItemPictures)
                {
                    spFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                }
                else if (e.MenuItem == this.qToolItemMusic)
                {
                    spFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                }
                else if (e.MenuItem == this.qToolItemWorking)
                {
                    spFolder = Downloader.GetWorkingDir(); 
                }
            }
            catch(Exception x)
            {
                Trace.WriteLine(x.Message);
            }

            if (spFolder != null)
            {
                this.oLocalTree.currentFolder = spFolder;
            }
        }
    }
}
