namespace BraviVel {
    partial class FormMain {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.qMainMenu1 = new Qios.DevSuite.Components.QMainMenu();
            this.qMenuItemFile = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemFileExit = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemView = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qmiMyComputer = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemDockLeft = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemDockRight = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItem1 = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemTop = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemBottom = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qmiManagementTool = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemTool = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemTaskMan = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItem3 = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemClearPassword = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemHelp = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemWebSite = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemForum = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemFeedback = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItem2 = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qMenuItemAbout = new Qios.DevSuite.Components.QMenuItem(this.components);
            this.qStatusBar1 = new Qios.DevSuite.Components.QStatusBar();
            this.qspStatus = new Qios.DevSuite.Components.QStatusBarPanel();
            this.qspProgress = new Qios.DevSuite.Components.QStatusBarPanelControlContainer();
            this.qspDrive = new Qios.DevSuite.Components.QStatusBarPanel();
            this.qspTallanor = new Qios.DevSuite.Components.QStatusBarPanel();
            this.qspVersion = new Qios.DevSuite.Components.QStatusBarPanel();
            this.qToolBarHostTop = new Qios.DevSuite.Components.QToolBarHost();
            this.qToolBar1 = new Qios.DevSuite.Components.QToolBar();
            this.qToolItemDocument = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItem3 = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItemPictures = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItem4 = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItemMusic = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItem5 = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItemWorking = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolBarMain = new Qios.DevSuite.Components.QToolBar();
            this.qToolItemBack = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItemForward = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItem1 = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItemRefresh = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItemHome = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItem2 = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qToolItemMount = new Qios.DevSuite.Components.QToolItem(this.components);
            this.qDockBarLeft = new Qios.DevSuite.Components.QDockBar();
            this.qDockBarRight = new Qios.DevSuite.Components.QDockBar();
            this.qDockBarBottom = new Qios.DevSuite.Components.QDockBar();
            this.qDockBarTop = new Qios.DevSuite.Components.QDockBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.qMainMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.qToolBarHostTop)).BeginInit();
            this.qToolBarHostTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // qMainMenu1
            // 
            this.qMainMenu1.Configuration.ActiveMdiChildIconVisible = false;
            this.qMainMenu1.Configuration.CanCustomize = false;
            this.qMainMenu1.Configuration.MdiCloseButtonVisible = false;
            this.qMainMenu1.Configuration.MdiMinimizeButtonVisible = false;
            this.qMainMenu1.Configuration.MdiRestoreButtonVisible = false;
            this.qMainMenu1.Location = new System.Drawing.Point(0, 0);
            this.qMainMenu1.MenuItems.AddRange(new Qios.DevSuite.Components.QMenuItem[] {
            this.qMenuItemFile,
            this.qMenuItemView,
            this.qMenuItemTool,
            this.qMenuItemHelp});
            this.qMainMenu1.Name = "qMainMenu1";
            this.qMainMenu1.PersistGuid = new System.Guid("58457828-8759-4d19-b110-ab71fa5e0d4e");
            this.qMainMenu1.Size = new System.Drawing.Size(935, 30);
            this.qMainMenu1.TabIndex = 0;
            this.qMainMenu1.Text = "Main Menu";
            this.qMainMenu1.MenuItemActivated += new Qios.DevSuite.Components.QMenuEventHandler(this.qMainMenu1_MenuItemActivated);
            this.qMainMenu1.DockChanged += new System.EventHandler(this.qMainMenu1_DockChanged);
            // 
            // qMenuItemFile
            // 
            this.qMenuItemFile.MenuItems.AddRange(new Qios.DevSuite.Components.QMenuItem[] {
            this.qMenuItemFileExit});
            this.qMenuItemFile.Title = "File";
            // 
            // qMenuItemFileExit
            // 
            this.qMenuItemFileExit.Title = "Exit";
            // 
            // qMenuItemView
            // 
            this.qMenuItemView.MenuItems.AddRange(new Qios.DevSuite.Components.QMenuItem[] {
            this.qmiMyComputer,
            this.qmiManagementTool});
            this.qMenuItemView.Title = "View";
            // 
            // qmiMyComputer
            // 
            this.qmiMyComputer.MenuItems.AddRange(new Qios.DevSuite.Components.QMenuItem[] {
            this.qMenuItemDockLeft,
            this.qMenuItemDockRight,
            this.qMenuItem1,
            this.qMenuItemTop,
            this.qMenuItemBottom});
            this.qmiMyComputer.Title = "My Computer";
            // 
            // qMenuItemDockLeft
            // 
            this.qMenuItemDockLeft.Title = "Dock Left";
            // 
            // qMenuItemDockRight
            // 
            this.qMenuItemDockRight.Title = "Dock Right";
            // 
            // qMenuItem1
            // 
            this.qMenuItem1.IsSeparator = true;
            // 
            // qMenuItemTop
            // 
            this.qMenuItemTop.Title = "Dock Top";
            // 
            // qMenuItemBottom
            // 
            this.qMenuItemBottom.Title = "Dock Bottom";
            // 
            // qmiManagementTool
            // 
            this.qmiManagementTool.Title = "Management Tools";
            // 
            // qMenuItemTool
            // 
            this.qMenuItemTool.MenuItems.AddRange(new Qios.DevSuite.Components.QMenuItem[] {
            this.qMenuItemTaskMan,
            this.qMenuItem3,
            this.qMenuItemClearPassword});
            this.qMenuItemTool.Title = "Tools";
            // 
            // qMenuItemTaskMan
            // 
            this.qMenuItemTaskMan.Title = "Management Console";
            // 
            // qMenuItem3
            // 
            this.qMenuItem3.IsSeparator = true;
            // 
            // qMenuItemClearPassword
            // 
            this.qMenuItemClearPassword.Title = "Clear Saved Credentials";
            this.qMenuItemClearPassword.ToolTip = "Clear Saved Credentials for Azure and Amazon S3";
            // 
            // qMenuItemHelp
            // 
            this.qMenuItemHelp.MenuItems.AddRange(new Qios.DevSuite.Components.QMenuItem[] {
            this.qMenuItemWebSite,
            this.qMenuItemForum,
            this.qMenuItemFeedback,
            this.qMenuItem2,
            this.qMenuItemAbout});
            this.qMenuItemHelp.Title = "Help";
            // 
            // qMenuItemWebSite
            // 
            this.qMenuItemWebSite.Title = "Tallanor Web Site";
            // 
            // qMenuItemForum
            // 
            this.qMenuItemForum.Title = "Forum";
            // 
            // qMenuItemFeedback
            // 
            this.qMenuItemFeedback.Title = "Send feedback or bug report ...";
            // 
            // qMenuItem2
            // 
            this.qMenuItem2.IsSeparator = true;
            // 
            // qMenuItemAbout
            // 
            this.qMenuItemAbout.Title = "About";
            // 
            // qStatusBar1
            // 
            this.qStatusBar1.Location = new System.Drawing.Point(0, 542);
            this.qStatusBar1.Name = "qStatusBar1";
            this.qStatusBar1.PanelAppearance.GradientAngle = 20;
            this.qStatusBar1.PanelAppearance.GradientBlendPosition = 40;
            this.qStatusBar1.PanelAppearance.ShowBorderBottom = false;
            this.qStatusBar1.PanelAppearance.ShowBorderRight = false;
            this.qStatusBar1.PanelAppearance.ShowBorderTop = false;
            this.qStatusBar1.PanelMarginLeft = 3;
            this.qStatusBar1.PanelMarginRight = 3;
            this.qStatusBar1.Panels.AddRange(new Qios.DevSuite.Components.QStatusBarPanel[] {
            this.qspStatus,
            this.qspProgress,
            this.qspDrive,
            this.qspTallanor,
            this.qspVersion});
            this.qStatusBar1.Size = new System.Drawing.Size(935, 23);
            this.qStatusBar1.TabIndex = 1;
            this.qStatusBar1.Text = "qStatusBar1";
            this.qStatusBar1.TextVerticalMargin = 0;
            // 
            // qspStatus
            // 
            this.qspStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            // 
            // qspProgress
            // 
            this.qspProgress.Alignment = System.Drawing.StringAlignment.Center;
            this.qspProgress.MinWidth = 50;
            // 
            // qspDrive
            // 
            this.qspDrive.Alignment = System.Drawing.StringAlignment.Far;
            this.qspDrive.Icon = ((System.Drawing.Icon)(resources.GetObject("qspDrive.Icon")));
            this.qspDrive.MinWidth = 40;
            this.qspDrive.Padding = new Qios.DevSuite.Components.QPadding(3, 1, 1, 1);
            this.qspDrive.Text = "D";
            // 
            // qspTallanor
            // 
            this.qspTallanor.Alignment = System.Drawing.StringAlignment.Center;
            this.qspTallanor.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.qspTallanor.Text = "Tallanor, Inc.";
            // 
            // qspVersion
            // 
            this.qspVersion.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            // 
            // qToolBarHostTop
            // 
            this.qToolBarHostTop.Controls.Add(this.qToolBar1);
            this.qToolBarHostTop.Controls.Add(this.qToolBarMain);
            this.qToolBarHostTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.qToolBarHostTop.Location = new System.Drawing.Point(0, 30);
            this.qToolBarHostTop.Name = "qToolBarHostTop";
            this.qToolBarHostTop.PersistGuid = new System.Guid("f1b9da3a-876e-40ea-9f28-6b683c8a646d");
            this.qToolBarHostTop.Size = new System.Drawing.Size(935, 34);
            this.qToolBarHostTop.TabIndex = 2;
            this.qToolBarHostTop.Text = "qToolBarHost1";
            // 
            // qToolBar1
            // 
            this.qToolBar1.Configuration.CanCustomize = false;
            this.qToolBar1.Location = new System.Drawing.Point(354, 2);
            this.qToolBar1.Name = "qToolBar1";
            this.qToolBar1.PersistGuid = new System.Guid("ec5ea070-22c3-4601-a85a-915b3fba2114");
            this.qToolBar1.RequestedPosition = 354;
            this.qToolBar1.RowIndex = 0;
            this.qToolBar1.Size = new System.Drawing.Size(453, 30);
            this.qToolBar1.TabIndex = 1;
            this.qToolBar1.Text = "qToolBar1";
            this.qToolBar1.ToolBarIndex = 1;
            this.qToolBar1.ToolItems.AddRange(new Qios.DevSuite.Components.QMenuItem[] {
            this.qToolItemDocument,
            this.qToolItem3,
            this.qToolItemPictures,
            this.qToolItem4,
            this.qToolItemMusic,
            this.qToolItem5,
            this.qToolItemWorking});
            this.qToolBar1.MenuItemActivated += new Qios.DevSuite.Components.QMenuEventHandler(this.qToolBar1_MenuItemActivated);
            // 
            // qToolItemDocument
            // 
            this.qToolItemDocument.Icon = ((System.Drawing.Icon)(resources.GetObject("qToolItemDocument.Icon")));
            this.qToolItemDocument.Title = "My Documents";
            // 
            // qToolItem3
            // 
            this.qToolItem3.IsSeparator = true;
            // 
            // qToolItemPictures
            // 
            this.qToolItemPictures.Icon = ((System.Drawing.Icon)(resources.GetObject("qToolItemPictures.Icon")));
            this.qToolItemPictures.Title = "My Pictures";
            // 
            // qToolItem4
            // 
            this.qToolItem4.IsSeparator = true;
            // 
            // qToolItemMusic
            // 
            this.qToolItemMusic.Icon = ((System.Drawing.Icon)(resources.GetObject("qToolItemMusic.Icon")));
            this.qToolItemMusic.Title = "My Music";
            // 
            // qToolItem5
            // 
            this.qToolItem5.IsSeparator = true;
            // 
            // qToolItemWorking
            // 
            this.qToolItemWorking.Icon = ((System.Drawing.Icon)(resources.GetObject("qToolItemWorking.Icon")));
            this.qToolItemWorking.Title = "Working Directory";
            this.qToolItemWorking.ToolTip = "A directory for download/upload";
            // 
            // qToolBarMain
            // 
            this.qToolBarMain.CausesValidation = false;
            this.qToolBarMain.Configuration.CanCustomize = false;
            this.qToolBarMain.Location = new System.Drawing.Point(2, 2);
            this.qToolBarMain.Name = "qToolBarMain";
            this.qToolBarMain.PersistGuid = new System.Guid("d3401bb9-5eba-4f5d-9af6-5d6e223dbace");
            this.qToolBarMain.RequestedPosition = 2;
            this.qToolBarMain.RowIndex = 0;
            this.qToolBarMain.Size = new System.Drawing.Size(350, 30);
            this.qToolBarMain.TabIndex = 0;
            this.qToolBarMain.Text = "Navigation Toolbar";
            this.qToolBarMain.ToolBarIndex = 0;
            this.qToolBarMain.ToolItems.AddRange(new Qios.DevSuite.Components.QMenuItem[] {
            this.qToolItemBack,
            this.qToolItemForward,
            this.qToolItem1,
            this.qToolItemRefresh,
            this.qToolItemHome,
            this.qToolItem2,
            this.qToolItemMount});
            this.qToolBarMain.MenuItemActivated += new Qios.DevSuite.Components.QMenuEventHandler(this.qToolBarMain_MenuItemActivated);
            // 
            // qToolItemBack
            // 
            this.qToolItemBack.Icon = ((System.Drawing.Icon)(resources.GetObject("qToolItemBack.Icon")));
            this.qToolItemBack.Title = "Back";
            // 
            // qToolItemForward
            // 
            this.qToolItemForward.Icon = ((System.Drawing.Icon)(resources.GetObject("qToolItemForward.Icon")));
            this.qToolItemForward.Title = "Forward";
            // 
            // qToolItem1
            // 
            this.qToolItem1.IsSeparator = true;
            // 
            // qToolItemRefresh
            // 
            this.qToolItemRefresh.Icon = ((System.Drawing.Icon)(resources.GetObject("qToolItemRefresh.Icon")));
            this.qToolItemRefresh.Title = "Refresh";
            // 
            // qToolItemHome
            // 
            this.qToolItemHome.Icon = ((System.Drawing.Icon)(resources.GetObject("qToolItemHome.Icon")));
            this.qToolItemHome.Title = "Home";
            // 
            // qToolItem2
            // 
            this.qToolItem2.IsSeparator = true;
            // 
            // qToolItemMount
            // 
            this.qToolItemMount.Icon = ((System.Drawing.Icon)(resources.GetObject("qToolItemMount.Icon")));
            this.qToolItemMount.Title = "Mount";
            // 
            // qDockBarLeft
            // 
            this.qDockBarLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.qDockBarLeft.Location = new System.Drawing.Point(0, 64);
            this.qDockBarLeft.Name = "qDockBarLeft";
            this.qDockBarLeft.PersistGuid = new System.Guid("015875f5-2c9d-4f63-94f9-03cae06a8bd6");
            this.qDockBarLeft.Size = new System.Drawing.Size(22, 456);
            this.qDockBarLeft.TabIndex = 3;
            this.qDockBarLeft.Text = "qDockBarLeft";
            // 
            // qDockBarRight
            // 
            this.qDockBarRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.qDockBarRight.Location = new System.Drawing.Point(913, 64);
            this.qDockBarRight.Name = "qDockBarRight";
            this.qDockBarRight.PersistGuid = new System.Guid("42a463a4-365b-4047-8a6e-315f7d623425");
            this.qDockBarRight.Size = new System.Drawing.Size(22, 456);
            this.qDockBarRight.TabIndex = 4;
            this.qDockBarRight.Text = "qDockBarRight";
            // 
            // qDockBarBottom
            // 
            this.qDockBarBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.qDockBarBottom.Location = new System.Drawing.Point(0, 520);
            this.qDockBarBottom.Name = "qDockBarBottom";
            this.qDockBarBottom.PersistGuid = new System.Guid("c8542b19-cf57-461e-89ac-1a4b263c57e3");
            this.qDockBarBottom.Size = new System.Drawing.Size(935, 22);
            this.qDockBarBottom.TabIndex = 5;
            this.qDockBarBottom.Text = "qDockBarBottom";
            // 
            // qDockBarTop
            // 
            this.qDockBarTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.qDockBarTop.Location = new System.Drawing.Point(22, 64);
            this.qDockBarTop.Name = "qDockBarTop";
            this.qDockBarTop.PersistGuid = new System.Guid("9a60c6f6-a777-445c-a187-f1d8fa3da50f");
            this.qDockBarTop.Size = new System.Drawing.Size(891, 22);
            this.qDockBarTop.TabIndex = 6;
            this.qDockBarTop.Text = "qDockBarTop";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // FormMain
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(935, 565);
            this.Controls.Add(this.qDockBarTop);
            this.Controls.Add(this.qDockBarRight);
            this.Controls.Add(this.qDockBarLeft);
            this.Controls.Add(this.qToolBarHostTop);
            this.Controls.Add(this.qMainMenu1);
            this.Controls.Add(this.qDockBarBottom);
            this.Controls.Add(this.qStatusBar1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "FormMain";
            this.Text = "Tallanor Cloud Explorer";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ClientSizeChanged += new System.EventHandler(this.FormMain_ClientSizeChanged);
            this.SizeChanged += new System.EventHandler(this.FormMain_SizeChanged);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.DockChanged += new System.EventHandler(this.FormMain_DockChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Resize += new System.EventHandler(this.FormMain_Resize);
            this.ResizeEnd += new System.EventHandler(this.FormMain_ResizeEnd);
            this.MaximumSizeChanged += new System.EventHandler(this.FormMain_MaximumSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.qMainMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.qToolBarHostTop)).EndInit();
            this.qToolBarHostTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Qios.DevSuite.Components.QMainMenu qMainMenu1;
        private Qios.DevSuite.Components.QMenuItem qMenuItemFile;
        private Qios.DevSuite.Components.QMenuItem qMenuItemView;
        private Qios.DevSuite.Components.QMenuItem qMenuItemTool;
        private Qios.DevSuite.Components.QMenuItem qMenuItemHelp;
        private Qios.DevSuite.Components.QStatusBar qStatusBar1;
        private Qios.DevSuite.Components.QToolBarHost qToolBarHostTop;
        private Qios.DevSuite.Components.QToolBar qToolBarMain;
        private Qios.DevSuite.Components.QToolItem qToolItemBack;
        private Qios.DevSuite.Components.QToolItem qToolItemForward;
        private Qios.DevSuite.Components.QDockBar qDockBarLeft;
        private Qios.DevSuite.Components.QDockBar qDockBarRight;
        private Qios.DevSuite.Components.QDockBar qDockBarBottom;
        private Qios.DevSuite.Components.QDockBar qDockBarTop;
        private Qios.DevSuite.Components.QToolItem qToolItem1;
        private Qios.DevSuite.Components.QToolItem qToolItemRefresh;
        private Qios.DevSuite.Components.QToolItem qToolItemHome;
        private Qios.DevSuite.Components.QStatusBarPanel qspStatus;
        public Qios.DevSuite.Components.QStatusBarPanelControlContainer qspProgress;
        private Qios.DevSuite.Components.QStatusBarPanel qspTallanor;
        private Qios.DevSuite.Components.QMenuItem qmiMyComputer;
        private Qios.DevSuite.Components.QMenuItem qmiManagementTool;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private Qios.DevSuite.Components.QToolItem qToolItem2;
        private Qios.DevSuite.Components.QToolItem qToolItemMount;
        private Qios.DevSuite.Components.QMenuItem qMenuItemDockLeft;
        private Qios.DevSuite.Components.QMenuItem qMenuItemDockRight;
        private Qios.DevSuite.Components.QMenuItem qMenuItem1;
        private Qios.DevSuite.Components.QMenuItem qMenuItemTop;
        private Qios.DevSuite.Components.QMenuItem qMenuItemBottom;
        private Qios.DevSuite.Components.QMenuItem qMenuItemWebSite;
        private Qios.DevSuite.Components.QMenuItem qMenuItemForum;
        private Qios.DevSuite.Components.QMenuItem qMenuItemFeedback;
        private Qios.DevSuite.Components.QMenuItem qMenuItem2;
        private Qios.DevSuite.Components.QMenuItem qMenuItemAbout;
        private Qios.DevSuite.Components.QMenuItem qMenuItemFileExit;
        private Qios.DevSuite.Components.QMenuItem qMenuItemTaskMan;
        private Qios.DevSuite.Components.QStatusBarPanel qspVersion;
        private Qios.DevSuite.Components.QStatusBarPanel qspDrive;
        private Qios.DevSuite.Components.QToolBar qToolBar1;
        private Qios.DevSuite.Components.QToolItem qToolItemDocument;
        private Qios.DevSuite.Components.QToolItem qToolItemPictures;
        private Qios.DevSuite.Components.QToolItem qToolItemMusic;
        private Qios.DevSuite.Components.QToolItem qToolItem3;
        private Qios.DevSuite.Components.QToolItem qToolItem4;
        private Qios.DevSuite.Components.QToolItem qToolItem5;
        private Qios.DevSuite.Components.QToolItem qToolItemWorking;
        private Qios.DevSuite.Components.QMenuItem qMenuItem3;
        private Qios.DevSuite.Components.QMenuItem qMenuItemClearPassword;
    }
}
