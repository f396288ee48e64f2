namespace BraviVel
{
	partial class FormFolderView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFolderView));
			this.qPanel1 = new Qios.DevSuite.Components.QPanel();
			this.breadCrumb1 = new BreadCrumb();
			this.lvFolder = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.folderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.accessControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.shareWithToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.advancedSharingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ddToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
			this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.webUrlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.qPanel1.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// qPanel1
			// 
			this.qPanel1.Controls.Add(this.breadCrumb1);
			this.qPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.qPanel1.Location = new System.Drawing.Point(0, 0);
			this.qPanel1.Name = "qPanel1";
			this.qPanel1.Size = new System.Drawing.Size(802, 52);
			this.qPanel1.TabIndex = 0;
			this.qPanel1.Text = "qPanel1";
			// 
			// breadCrumb1
			// 
			this.breadCrumb1.BackColor = System.Drawing.SystemColors.Info;
			this.breadCrumb1.Color1 = System.Drawing.Color.FromArgb(254, 225, 122);
			this.breadCrumb1.Color2 = System.Drawing.Color.FromArgb(254, 174, 66);
			this.breadCrumb1.Delim = ">";
			this.breadCrumb1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.breadCrumb1.HeaderBand = true;
			this.breadCrumb1.HeaderBandSize = 17;
			this.breadCrumb1.HomeLabel = "My Tallanor Drive";
			this.breadCrumb1.Location = new System.Drawing.Point(0, 0);
			this.breadCrumb1.Name = "breadCrumb1";
			this.breadCrumb1.Path = null;
			this.breadCrumb1.PathSeparator = '/';
			this.breadCrumb1.ShowImages = false;
			this.breadCrumb1.Size = new System.Drawing.Size(800, 50);
			this.breadCrumb1.Spacer = 3;
			this.breadCrumb1.TabIndex = 0;
			this.breadCrumb1.Text = "breadCrumb1";
			this.breadCrumb1.Wrap = true;
			this.breadCrumb1.PathClicked += new BreadCrumb.PathClickedHandler(this.breadCrumb1_PathClicked);
			// 
			// lvFolder
			// 
			this.lvFolder.AllowDrop = true;
			this.lvFolder.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2,
			this.columnHeader3,
			this.columnHeader4});
			this.lvFolder.ContextMenuStrip = this.contextMenuStrip1;
			this.lvFolder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvFolder.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvFolder.FullRowSelect = true;
			this.lvFolder.Location = new System.Drawing.Point(0, 52);
			this.lvFolder.Name = "lvFolder";
			this.lvFolder.Size = new System.Drawing.Size(802, 397);
			this.lvFolder.SmallImageList = this.imageList1;
			this.lvFolder.TabIndex = 1;
			this.lvFolder.UseCompatibleStateImageBehavior = false;
			this.lvFolder.View = System.Windows.Forms.View.Details;
			this.lvFolder.DoubleClick += new System.EventHandler(this.lvFolder_DoubleClick);
			this.lvFolder.Enter += new System.EventHandler(this.lvFolder_Enter);
			this.lvFolder.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvFolder_DragDrop);
			this.lvFolder.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFolder_ColumnClick);
			this.lvFolder.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvFolder_DragEnter);
			this.lvFolder.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvFolder_KeyUp);
			this.lvFolder.DragLeave += new System.EventHandler(this.lvFolder_DragLeave);
			this.lvFolder.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvFolder_ItemDrag);
			this.lvFolder.DragOver += new System.Windows.Forms.DragEventHandler(this.lvFolder_DragOver);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Name";
			this.columnHeader1.Width = 318;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Size";
			this.columnHeader2.Width = 132;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Date";
			this.columnHeader3.Width = 202;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Type";
			this.columnHeader4.Width = 135;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.newToolStripMenuItem,
			this.renameToolStripMenuItem,
			this.deleteToolStripMenuItem,
			this.toolStripSeparator1,
			this.accessControlToolStripMenuItem,
			this.shareWithToolStripMenuItem,
			this.ddToolStripMenuItem,
			this.propertiesToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(154, 170);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.folderToolStripMenuItem});
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.newToolStripMenuItem.Text = "&New";
			// 
			// folderToolStripMenuItem
			// 
			this.folderToolStripMenuItem.Image = global::BraviVel.Properties.Resources.folder;
			this.folderToolStripMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.folderToolStripMenuItem.Name = "folderToolStripMenuItem";
			this.folderToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.folderToolStripMenuItem.Text = "&Folder";
			this.folderToolStripMenuItem.Click += new System.EventHandler(this.folderToolStripMenuItem_Click);
			// 
			// renameToolStripMenuItem
			// 
			this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
			this.renameToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.renameToolStripMenuItem.Text = "&Rename";
			this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(150, 6);
			// 
			// accessControlToolStripMenuItem
			// 
			this.accessControlToolStripMenuItem.Image = global::BraviVel.Properties.Resources.lock1;
			this.accessControlToolStripMenuItem.Name = "accessControlToolStripMenuItem";
			this.accessControlToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.accessControlToolStripMenuItem.Text = "&Access Control";
			this.accessControlToolStripMenuItem.Click += new System.EventHandler(this.accessControlToolStripMenuItem_Click);
			// 
			// shareWithToolStripMenuItem
			// 
			this.shareWithToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.advancedSharingToolStripMenuItem});
			this.shareWithToolStripMenuItem.Image = global::BraviVel.Properties.Resources.share_doc;
			this.shareWithToolStripMenuItem.Name = "shareWithToolStripMenuItem";
			this.shareWithToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.shareWithToolStripMenuItem.Text = "&Share With";
			// 
			// advancedSharingToolStripMenuItem
			// 
			this.advancedSharingToolStripMenuItem.Name = "advancedSharingToolStripMenuItem";
			this.advancedSharingToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
			this.advancedSharingToolStripMenuItem.Text = "A&dvanced Sharing Settings ...";
			this.advancedSharingToolStripMenuItem.Click += new System.EventHandler(this.advancedSharingToolStripMenuItem_Click);
			// 
			// ddToolStripMenuItem
			// 
			this.ddToolStripMenuItem.Name = "ddToolStripMenuItem";
			this.ddToolStripMenuItem.Size = new System.Drawing.Size(150, 6);
			// 
			// propertiesToolStripMenuItem
			// 
			this.propertiesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.webUrlToolStripMenuItem});
			this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
			this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.propertiesToolStripMenuItem.Text = "&Properties";
			// 
			// webUrlToolStripMenuItem
			// 
			this.webUrlToolStripMenuItem.Image = global::BraviVel.Properties.Resources.shell32_14;
			this.webUrlToolStripMenuItem.Name = "webUrlToolStripMenuItem";
			this.webUrlToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.webUrlToolStripMenuItem.Text = "&Web Url";
			this.webUrlToolStripMenuItem.Click += new System.EventHandler(this.webUrlToolStripMenuItem_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "folder");
			this.imageList1.Images.SetKeyName(1, "back");
			this.imageList1.Images.SetKeyName(2, "unknown");
			this.imageList1.Images.SetKeyName(3, "loading");
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.deleteToolStripMenuItem.Text = "&Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// FormFolderView
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(802, 449);
			this.Controls.Add(this.lvFolder);
			this.Controls.Add(this.qPanel1);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormFolderView";
			this.Text = "My Tallanor Drive";
			this.Load += new System.EventHandler(this.FormFolderView_Load);
			this.Activated += new System.EventHandler(this.FormFolderView_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFolderView_FormClosing);
			this.qPanel1.ResumeLayout(false);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private Qios.DevSuite.Components.QPanel qPanel1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		public System.Windows.Forms.ListView lvFolder;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem folderToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
		private BreadCrumb breadCrumb1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem accessControlToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem shareWithToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem advancedSharingToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator ddToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem webUrlToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
	}
}
