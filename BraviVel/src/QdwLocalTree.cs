/*
 * Shows one local folder at a time as the root of a TreeView and fills each level lazily from the
 * file system. It keeps a back/forward history in a NavigationQueue. Setting currentFolder is the
 * single way to change folders: it rebuilds the tree, raises StatusChange and records the visit,
 * and back, forward, home and double-click all go through it. Dragging out offers a local path as
 * a file drop. Dropping in keeps the drive paths and schedules their download into the target
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Qios.DevSuite.Components;

namespace BraviVel
{
    /// <summary>
    /// The local side of the explorer: a tree of currentFolder, its sub-folders and files.
    /// </summary>
    public class QdwLocalTree : QDockingWindow, INavigation
    {
        public event StatusChangeHandler StatusChange = null;
        public event NavigationSourceChangedHandler NavigationSourceChanged = null;

        private NavigationQueue queue = new NavigationQueue();
        /// <summary>
        /// Starts as null, so the GoHome call in the constructor always differs from it and loads
        /// the first folder.
        /// </summary>
        private string _currentFolder = null;

        public QdwLocalTree()
        {
            InitializeComponent();
            this.GoHome();
        }

        public string currentFolder
        {
            get
            {
                return this._currentFolder;
            }
            set
            {
                // Equal paths do nothing, so the tree is neither rebuilt nor recorded again. The
                // comparison is ordinal and case-sensitive, so a path that differs only in case
                // counts as new.
                if (this._currentFolder != value)
                {
                    this._currentFolder = value;
                    this.RefreshFolder();
                    // When BrowseBack or BrowseForward sets the path, the queue cursor already
                    // points at that entry. Visit then returns early and keeps the forward
                    // entries; e.g. history [A,B] at B, going back to A, still allows forward to
                    // B.
                    this.queue.Visit(this, value);
                }
            }
        }

        public void RefreshFolder()
        {
            this.tvLocal.BeginUpdate();
            this.tvLocal.Nodes.Clear();
            TreeNode root = new TreeNode(this._currentFolder);
            // Every real node's Tag holds its full path. Only placeholder children have a null
            // Tag, which BeforeExpand and the drag handlers rely on.
            root.Tag = this._currentFolder;
            this.tvLocal.Nodes.Add(root);
            this.AddChildren(root);
            root.Expand();
            this.tvLocal.EndUpdate();

            if (this.StatusChange != null)
            {
                this.StatusChange(this._currentFolder);
            }
        }

        /// <summary>
        /// Sub-folders get a blank child so that they can be expanded before they are read.
        /// </summary>
        private void AddChildren(TreeNode node)
        {
            // Clearing first removes the placeholder before the real children are added, and makes
            // a repeated call replace the children rather than duplicate them.
            node.Nodes.Clear();
            try
            {
                string folder = (string)node.Tag;
                foreach (string dir in Directory.GetDirectories(folder))
                {
                    TreeNode child = node.Nodes.Add(Path.GetFileName(dir));
                    child.Tag = dir;
                    // A placeholder with a null Tag makes the expand sign appear without reading
                    // the sub-folder yet.
                    child.Nodes.Add(new TreeNode());
                }
                foreach (string file in Directory.GetFiles(folder))
                {
                    node.Nodes.Add(Path.GetFileName(file)).Tag = file;
                }
            }
            catch (Exception x)
            {
                // An unreadable folder is only traced. The node keeps whatever children were added
                // before the failure, so it may show a partial list or nothing.
                Trace.WriteLine(x.Message);
            }
        }

        private void tvLocal_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // A single child with a null Tag marks an unread folder. Once read, an empty folder
            // has no children and a real single child has a Tag, so neither is read again.
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                this.AddChildren(e.Node);
            }
        }

        private void tvLocal_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            string path = e.Node.Tag as string;
            // File nodes fail Directory.Exists and are ignored, as is a folder deleted since it
            // was listed.
            if (path != null && Directory.Exists(path))
            {
                this.currentFolder = path;
            }
        }

        public void BrowseBack()
        {
            Location last = this.queue.VisitBack();
            if (last != null)
            {
                this.currentFolder = last.path;
            }
        }

        public void BrowseForward()
        {
            Location next = this.queue.VisitForward();
            if (next != null)
            {
                this.currentFolder = next.path;
            }
        }

        public void GoHome()
        {
            // Personal is the user's documents folder.
            this.currentFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public void GoRefresh()
        {
            this.RefreshFolder();
        }

        public bool CanBack()
        {
            return this.queue.CanBack();
        }

        public bool CanForward()
        {
            return this.queue.CanForward();
        }

        private void tvLocal_Enter(object sender, EventArgs e)
        {
            if (this.NavigationSourceChanged != null)
            {
                this.NavigationSourceChanged(this);
            }
        }

        /// <summary>
        /// Offers the local path, so that dropping it on the folder view uploads it.
        /// </summary>
        private void tvLocal_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Placeholder nodes carry a null Tag and so start no drag.
            string path = ((TreeNode)e.Item).Tag as string;
            if (path != null)
            {
                this.DoDragDrop(new DataObject(DataFormats.FileDrop, new string[] { path }), DragDropEffects.Copy);
            }
        }

        private void tvLocal_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-drop data is accepted, shown as a copy; anything else shows the no-drop
            // cursor.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Items dragged from the folder view ("@:" paths) are downloaded into the folder they are
        /// dropped on (a file's folder, or the tree's folder when dropped on no node).
        /// </summary>
        private void tvLocal_DragDrop(object sender, DragEventArgs e)
        {
            CClipboardData clipData = new CClipboardData();
            clipData.ExtractDragData(e);

            List<string> drivePaths = new List<string>();
            foreach (string path in clipData.fileList)
            {
                // Only paths beginning with WebDavClient.cDriveLetter are kept, so plain local
                // files dropped here are ignored.
                if (path.StartsWith(WebDavClient.cDriveLetter))
                {
                    drivePaths.Add(path);
                }
            }
            if (drivePaths.Count == 0)
            {
                return;
            }

            string target = this._currentFolder;
            // Drop coordinates are in screen space, so PointToClient converts them before the hit
            // test.
            TreeNode node = this.tvLocal.GetNodeAt(this.tvLocal.PointToClient(new Point(e.X, e.Y)));
            if (node != null && node.Tag != null)
            {
                target = (string)node.Tag;
                // A file node's path is not a folder, so its parent is used; e.g. dropping on
                // C:\Docs\a.txt downloads into C:\Docs.
                if (!Directory.Exists(target))
                {
                    target = Path.GetDirectoryName(target);
                }
            }
            WebDavClient.ScheduleUploadDownload(target, drivePaths.ToArray());
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tvLocal = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // tvLocal
            // 
            this.tvLocal.AllowDrop = true;
            this.tvLocal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvLocal.Name = "tvLocal";
            this.tvLocal.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvLocal_BeforeExpand);
            this.tvLocal.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvLocal_NodeMouseDoubleClick);
            this.tvLocal.Enter += new System.EventHandler(this.tvLocal_Enter);
            this.tvLocal.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvLocal_ItemDrag);
            this.tvLocal.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvLocal_DragEnter);
            this.tvLocal.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvLocal_DragDrop);
            // 
            // QdwLocalTree
            // 
            this.Controls.Add(this.tvLocal);
            this.Name = "QdwLocalTree";
            this.Text = "My Computer";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView tvLocal;
    }
}
