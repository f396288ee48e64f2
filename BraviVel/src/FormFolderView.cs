/*
 * Shows one remote folder as rows in a details list view, filled by a WebDAV PROPFIND whose
 * FoundProperty callback appends one row per entry. Assigning currentFolder is the single way to
 * navigate: it reloads the list, moves the breadcrumb and records the visit in the navigation
 * queue, and back, forward, up, home, breadcrumb clicks and folder double-clicks all go through
 * it. Create, rename and delete call the client and then refresh after a short delay on a
 * background worker; access and sharing actions go to the first registered cloud-object factory
 * that claims the path. Downloads are tracked in a locked table so closing the form can list them,
 * and shell change notifications refresh the view when they name the folder on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SOTE;

using BraviVel.AmazonS3;
using BraviVel.SdkLib;
using BraviVel.Azure;


namespace BraviVel
{
	public partial class FormFolderView : Form, INavigation
	{
		/// <summary>
		/// Root prefix matched against shell notifications when no drive letter is mapped;
		/// ProcessShellNotification strips it and compares the rest with the current folder.
		/// </summary>
		private const string siDriveFake = "C:\\_tallanor__";

		public event StatusChangeHandler StatusChange = null;

		/// <summary>
		/// Running downloads keyed by downloader id. Entries are added when a download starts and
		/// removed in TaskDone, both under lock(this), and FormClosing reads them to list what is
		/// still open.
		/// </summary>
		private Hashtable UDAsyncWorkers = new Hashtable();
		/// <summary>
		/// Factories tried in list order by CreateCloudObjectByPath. They are added in Load, so
		/// before Load every lookup returns null.
		/// </summary>
		private List<BraviVel.SdkLib.CloudObject.CreateCloudObjectFunc> RegisteredCreateFunc = new List<BraviVel.SdkLib.CloudObject.CreateCloudObjectFunc>();

		private NavigationQueue queue = null;
		private string _currentFolder = null;
		private WebDavClient client = null;

		/// <summary>
		/// Index of the column last sorted; -1 means none yet, so the first click on any column
		/// sorts ascending.
		/// </summary>
		int SortColumn = -1;

		/// <summary>
		/// Logical path with '/' separators and "/" as root. Assigning a different value reloads
		/// the list, updates the breadcrumb and records the visit; assigning the same value does
		/// nothing, so use GoRefresh to reload in place.
		/// </summary>
		public string currentFolder
		{
			get
			{
				return this._currentFolder;
			}
			set
			{
				if (this._currentFolder != value)
				{
					this._currentFolder = value;
					this.RefreshFolder();
					this.breadCrumb1.Path = value;
                    queue.Visit(null, value);
				}
			}
		}

		public void RefreshFolder()
		{
			//prevent user operation at the same time, which might lead to exception - dangerous
			Application.UseWaitCursor = true;

			lvFolder.Items.Clear();
			// Both "/" and the empty string count as root. The ".." row gets no Tag, which the
			// double-click and context-menu handlers use to tell it apart from real entries.
			if (this._currentFolder != "/" && this._currentFolder.Length != 0)
			{
				//We see a back link, if we are not the root
				ListViewItem goBack = new ListViewItem("..");
				goBack.ImageKey = "back";
				lvFolder.Items.Add(goBack);
			}
			else
			{
				//We see extra PseudomA items if we are at the root
				WebDavClient.GetVdirList();
			}

			// Each entry found raises FoundProperty, and WebDav_FoundProperty appends a row, so
			// entries follow the ".." row added above.
			this.client.PropFind(this._currentFolder);

			Application.UseWaitCursor = false;
		}

		public void GoHome()
		{
			this.currentFolder = "/";
		}

		public void GoRefresh()
		{
			this.RefreshFolder();
		}

		/// <summary>
		/// The client and its FoundProperty handler are wired before InitializeComponent. The
		/// "Loading" placeholder row stays until the first folder assignment clears the list.
		/// </summary>
		public FormFolderView()
		{
			this.queue = new NavigationQueue();

			this.client = new WebDavClient();
			this.client.FoundProperty += new FoundPropertyHandler(this.WebDav_FoundProperty);

			InitializeComponent();

			// Replaces the designer's "folder" image with the system small folder icon when one is
			// available, keeping the same key so rows that use "folder" pick it up.
			Icon folderSmall = Win32.FolderSmallIcon;
			if (folderSmall != null)
			{
				imageList1.Images.RemoveByKey("folder");
				imageList1.Images.Add("folder", folderSmall.ToBitmap());
			}

			ListViewItem goLoading = new ListViewItem("Loading ....");
			goLoading.ImageKey = "loading";
			lvFolder.Items.Add(goLoading);

			if (Rebranding.IsRebranded)
			{
				this.breadCrumb1.HomeLabel = Rebranding.DriveName;
			}
		}

		private void WebDav_FoundProperty(WebDavFile file)
		{

			ListViewItem lvitem = Common.GetListViewItem(file, imageList1);

			lvFolder.Items.Add(lvitem);
		}

		/// <summary>
		/// Acts only on a single selection: ".." goes up, .gvd and .gvm files mount a virtual
		/// directory, other files are opened or downloaded, and folders are entered by extending
		/// currentFolder.
		/// </summary>
		private void lvFolder_DoubleClick(object sender, EventArgs e)
		{
			if (lvFolder.SelectedItems.Count != 1) return;

			string filename = lvFolder.SelectedItems[0].Text;

			if (filename == "..")
			{
				this.BrowseBackUpOneLevel();
				return;
			}


			WebDavFile file = lvFolder.SelectedItems[0].Tag as WebDavFile;
			if (file == null)
			{
				return;
			}

			if (file.isFolder == false)
			{
				if (file.Name.EndsWith(".gvd"))
				{
					FormMain.MountVirtualDirectory();
					return;
				}
				else if (file.Name.EndsWith(".gvm"))
				{
					FormMain.MountVirtualDirectory(file.Name);
					return;
				}

				// With a mapped drive letter the file is opened in place. For example, letter
				// "X:", folder "/a/b" and file "c.txt" give "X:\a\b\c.txt". A failure to start it
				// is reported through StatusChange.
				if (WebDavClient.siDriveLetter != null)
				{
					//Open Folder
					string fullPath = WebDavClient.siDriveLetter + this._currentFolder.Replace("/","\\") + "\\" + file.Name;
					try
					{
						System.Diagnostics.Process.Start(fullPath);
					}
					catch (Exception ex)
					{
						StatusChange(ex.Message);
					}
					return;
				}

				// The downloader is registered before StartIt, so the id is already in the table
				// when TaskDone looks it up.
				Downloader downloader = new Downloader(this.GetLogicalPath(file.Name));

				if (downloader.IsGood())
				{
					lock (this)
					{
						this.UDAsyncWorkers.Add(downloader.id, downloader);
					}

					downloader.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.downloader_DownloadProgressChanged);
					downloader.TaskDone += new TaskDoneHandler(this.downloader_TaskDone);

					downloader.StartIt();
				}
			}
			else
			{
				// Joins without doubling the root slash: "/" and "docs" give "/docs", while
				// "/docs" and "x" give "/docs/x".
				string tmp = currentFolder;
				if (tmp == "/")
				{
					currentFolder = tmp + filename;
				}
				else
				{
					currentFolder = tmp + "/" + filename;
				}
			}
		}

		/// <summary>
		/// Removes the finished download under the same lock used when adding it, so FormClosing's
		/// listing never sees a half-updated table.
		/// </summary>
		private void downloader_TaskDone(Downloader obj, string error)
		{
			lock (this)
			{
				if (this.UDAsyncWorkers.ContainsKey(obj.id))
				{
					this.UDAsyncWorkers.Remove(obj.id);
				}
			}
		}

		public event ProgressChangedEventHandler ProgressChanged = null;
		
		/// <summary>
		/// Works only when StatusChange has a subscriber. Below 100 percent the wait cursor is on
		/// and at 100 it is off, and the same percentage is passed on through ProgressChanged.
		/// </summary>
		void downloader_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			if (this.StatusChange != null)
			{
				this.StatusChange("Downloading ... (" +e.ProgressPercentage+"%)");
				if (e.ProgressPercentage < 100)
				{
					Application.UseWaitCursor = true;
				}
				else
				{
					Application.UseWaitCursor = false;
				}

				if (this.ProgressChanged != null)
				{
					ProgressChangedEventArgs ePCE = new ProgressChangedEventArgs(e.ProgressPercentage, null);
					this.ProgressChanged(this, ePCE);
				}

			}
		}

		/// <summary>
		/// Cuts at the last '/': "/docs/x" gives "/docs", and "/docs" gives "", which RefreshFolder
		/// treats as root. A path with no '/' goes to "/".
		/// </summary>
		public void BrowseBackUpOneLevel()
		{
			
			int n = currentFolder.LastIndexOf('/');
			if (n < 0)
			{
				currentFolder = "/";
				return;
			}

			currentFolder = currentFolder.Substring(0, n);
		}

		public void BrowseBack()
		{
			// A null location means there is no earlier entry, and the view stays where it is.
			Location last = queue.VisitBack();
			if (last != null)
			{
				this.currentFolder = last.path;
			}
		}

		public void BrowseForward()
		{
			Location next = queue.VisitForward();
			if (next != null)
			{
				this.currentFolder = next.path;
			}
		}

		public bool CanBack()
		{
			return queue.CanBack();
		}

		public bool CanForward()
		{
			return queue.CanForward();
		}

		#region  Context Menu

		/// <summary>
		/// Creates the folder under the current folder, then refreshes after the delay in
		/// AsyncRefreshFolder.
		/// </summary>
		private void folderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DlgNewFolder dlg = new DlgNewFolder();
			dlg.StartPosition = FormStartPosition.CenterParent;
			DialogResult result = dlg.ShowDialog();
			if (result == DialogResult.OK)
			{
				string folderName = dlg.txtName.Text;
				this.client.MkCol(this.GetLogicalPath(folderName));
				this.AsyncRefreshFolder();
			}
		}

		/// <summary>
		/// The worker only sleeps 500 ms off the UI thread. RunWorkerCompleted then calls
		/// RefreshFolder, and BackgroundWorker raises it on the thread that started the worker,
		/// here the UI thread.
		/// </summary>
		private void AsyncRefreshFolder()
		{
			//automatic refresh - another thread
			System.ComponentModel.BackgroundWorker bgw = new System.ComponentModel.BackgroundWorker();
			bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
			bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(bgw_DoWork);
			bgw.RunWorkerAsync();
		}

		void bgw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			Thread.Sleep(500);
		}

		void bgw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			this.RefreshFolder();
		}

		/// <summary>
		/// Encodes as UTF-8 and then decodes the bytes as ASCII, so ASCII names come back unchanged
		/// and each byte of a multi-byte character becomes a replacement character.
		/// </summary>
		private static string EncodeFileName_Obsolete(string srcString)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(srcString);

			char[] chars = new char[System.Text.Encoding.ASCII.GetCharCount(bytes, 0, bytes.Length)];
			System.Text.Encoding.ASCII.GetChars(bytes, 0, bytes.Length, chars, 0);
			string res = new string(chars);
			return res;
		}


		private void renameToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (lvFolder.SelectedItems.Count != 1)
			{
				return;
			}

			string origName = lvFolder.SelectedItems[0].Text;

			DlgNewFolder dlg = new DlgNewFolder();
			dlg.Text = "Rename " + origName;
			dlg.StartPosition = FormStartPosition.CenterParent;
			dlg.txtName.Text = origName;
			DialogResult result = dlg.ShowDialog();

			if (result == DialogResult.OK)
			{
				string newName = dlg.txtName.Text;
				// Nothing is sent when the new name is empty or equal to the old one; otherwise
				// the item is moved to the new name inside the same folder.
				if (newName != null && newName.Length != 0 && newName != origName)
				{
					client.Move(this.GetLogicalPath(origName), this.GetLogicalPath(newName));
					this.AsyncRefreshFolder();
				}
			}
		}	

		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (lvFolder.SelectedItems.Count != 1)
			{
				return;
			}

			string strFilename = lvFolder.SelectedItems[0].Text;

			// Only Yes deletes; No and Cancel both leave the item alone.
			DialogResult res = MessageBox.Show("Confirm delete " + strFilename, "Confirm Delete", MessageBoxButtons.YesNoCancel);

			if (res == DialogResult.Yes)
			{
				client.Delete(this.GetLogicalPath(strFilename));
				this.AsyncRefreshFolder();
			}
		}

		/// <summary>
		/// Captures the dragged data when the drag enters so DragDrop can read the file list.
		/// DragLeave clears it again.
		/// </summary>
		private void lvFolder_DragEnter(object sender, DragEventArgs e)
		{
			this.clipData = new CClipboardData();
			this.clipData.ExtractDragData(e);

			e.Effect = DragDropEffects.Copy |
				DragDropEffects.Move |
				DragDropEffects.Link |
				DragDropEffects.Scroll;
		}

		private void lvFolder_DragLeave(object sender, EventArgs e)
		{
			this.clipData = null;
		}

		private void lvFolder_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
		}

		private void lvFolder_DragDrop(object sender, DragEventArgs e)
		{
			// Maps the current folder onto the client drive letter, for example "/a/b" becomes the
			// letter followed by "\a\b".
			string targetLogicalPath = WebDavClient.cDriveLetter + this.currentFolder.Replace('/', '\\');

			//check if the Drag and drop is on the same location
			foreach (object obj in this.clipData.fileList)
			{
				// A single dropped path already on the client drive stops the whole drop, and
				// nothing is scheduled.
				string str = obj as string;
				if (str != null && str.StartsWith(WebDavClient.cDriveLetter))
				{
					this.StatusChange("Drag and Drop in the same location");
					return;
				}
			}

			WebDavClient.ScheduleUploadDownload(targetLogicalPath, clipData.fileList);

		}

		private void lvFolder_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (this.lvFolder.SelectedItems.Count == 0)
			{
				return;
			}

			// Builds a FileDrop list with one drive path per selected row: "/docs" and "a.txt"
			// give the drive letter followed by "\docs\a.txt". The text format carries only the
			// first path.
			string[] vals = new string[this.lvFolder.SelectedItems.Count];
			int index = 0;
			foreach (ListViewItem lvItem in this.lvFolder.SelectedItems)
			{
				string filename = lvItem.Text;
				filename = this.GetLogicalPath(filename);

				filename = WebDavClient.cDriveLetter + filename.Replace('/', '\\');
				vals[index] = filename;
				index++;
			}

			DataObject dragData = new DataObject(DataFormats.FileDrop, vals);
			dragData.SetData(DataFormats.StringFormat, vals[0]);
			this.DoDragDrop(dragData, DragDropEffects.Copy);
		}

		/// <summary>
		/// Joins a row name onto the current folder, treating root specially: "/" and "a" give
		/// "/a", and "/d" and "a" give "/d/a".
		/// </summary>
		private string GetLogicalPath(string filename)
		{
			if (this.currentFolder == "/")
			{
				filename = this.currentFolder + filename;
			}
			else
			{
				filename = this.currentFolder + "/" + filename;
			}

			return filename;
		}

		/// <summary>
		/// Expects at least one selected row; every caller checks the selection count first.
		/// </summary>
		private string GetLogicalPathOfSelectedItem()
		{
			string filename = lvFolder.SelectedItems[0].Text;
			return this.GetLogicalPath(filename);
		}

		private void breadCrumb1_PathClicked(string path)
		{
			this.currentFolder = path;
		}

		#endregion

		public event NavigationSourceChangedHandler NavigationSourceChanged = null;

		private CClipboardData clipData = null;
		/// <summary>
		/// Activation of the form and focus entering the list both report this form as the current
		/// navigation source.
		/// </summary>
		private void FormFolderView_Activated(object sender, EventArgs e)
		{
			if (this.NavigationSourceChanged != null)
			{
				this.NavigationSourceChanged(this);
			}
		}

		private void lvFolder_Enter(object sender, EventArgs e)
		{
			if (this.NavigationSourceChanged != null)
			{
				this.NavigationSourceChanged(this);
			}
		}

		/// <summary>
		/// While downloads are still listed, shows them in a confirm dialog, each with the large
		/// icon of its application. Icons are keyed by application path and added once, so
		/// downloads sharing an application reuse one image. No or Cancel keeps the form open.
		/// </summary>
		private void FormFolderView_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (UDAsyncWorkers.Keys.Count != 0)
			{
				DlgConfirmQuit dlg = new DlgConfirmQuit();

				lock (this)
				{
					foreach (object downloaderObj in this.UDAsyncWorkers.Keys)
					{
						Downloader downloader = this.UDAsyncWorkers[downloaderObj] as Downloader;
						if (downloader == null)
						{
							continue;
						}

						ListViewItem lvitem = new ListViewItem(downloader.ApplicationName);
						lvitem.SubItems.Add(downloader.ShortFileName);

						Icon icon, iconLarge;
						Win32.GetIconFromFileEx(downloader.ApplicationPath, 0, out icon, out iconLarge);
						if (iconLarge != null)
						{
							if (dlg.imageList1.Images.ContainsKey(downloader.ApplicationPath) == false)
							{
								dlg.imageList1.Images.Add(downloader.ApplicationPath, iconLarge);
							}
							lvitem.ImageKey = downloader.ApplicationPath;
						}

						dlg.lvOpenFile.Items.Add(lvitem);
					}
				}

				DialogResult res = dlg.ShowDialog();
				if (res == DialogResult.No || res == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
			}
		}

		private void lvFolder_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
			{
				this.GoRefresh();
			}
		}

		/// <summary>
		/// Passes the selected entry to the cloud object claimed for its path. Rows without a
		/// WebDavFile tag, such as "..", are ignored.
		/// </summary>
		private void accessControlToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (lvFolder.SelectedItems.Count != 1)
			{
				return;
			}

			WebDavFile file = lvFolder.SelectedItems[0].Tag as WebDavFile;
			if (file == null)
			{
				return;
			}

			BraviVel.SdkLib.CloudObject o = this.CreateCloudObjectByPath(this.GetLogicalPathOfSelectedItem(), file.isFolder);
			o.HandleAccessControlContextMenu(file);


			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Cancels the menu when the first selected row has no WebDavFile tag, which is the ".."
		/// row. New needs an empty selection, while Rename, Access Control, Share With and
		/// Properties need exactly one row.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			if (lvFolder.SelectedItems.Count != 0 && lvFolder.SelectedItems[0] != null)
			{
				WebDavFile tagged = lvFolder.SelectedItems[0].Tag as WebDavFile;
				if (tagged == null)
				{
					//it is a ..
					e.Cancel = true;
					return;
				}
			}

			int selectCount = lvFolder.SelectedItems.Count;
			if (selectCount == 0)
			{
				newToolStripMenuItem.Enabled = true;
			}
			else
			{
				newToolStripMenuItem.Enabled = false;
			}
			
			if (selectCount != 1)
			{
				this.renameToolStripMenuItem.Enabled = false;
			}
			else
			{
				this.renameToolStripMenuItem.Enabled = true;
			}


			if (selectCount != 1)
			{
				this.accessControlToolStripMenuItem.Enabled = false;
				this.shareWithToolStripMenuItem.Enabled = false;
				this.propertiesToolStripMenuItem.Enabled = false;
				return;
			}

			string strFilename = lvFolder.SelectedItems[0].Text;
			WebDavFile file = lvFolder.SelectedItems[0].Tag as WebDavFile;
			string realPath = this.GetLogicalPath(strFilename);

			// Access and sharing start disabled and are enabled only when a factory claims the
			// path and the returned object allows each action.
			this.accessControlToolStripMenuItem.Enabled = false;
			this.shareWithToolStripMenuItem.Enabled = false;
			BraviVel.SdkLib.CloudObject o = this.CreateCloudObjectByPath(realPath, file.isFolder);
			if (o != null)
			{
				this.accessControlToolStripMenuItem.Enabled = o.ShowAccessControlContextMenu();
				this.shareWithToolStripMenuItem.Enabled = o.ShowShareWithContextMenu();
			}


			this.propertiesToolStripMenuItem.Enabled = true;
		}

		private void webUrlToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (lvFolder.SelectedItems.Count != 1)
				return;

			string strFilename = GetLogicalPath(lvFolder.SelectedItems[0].Text);

			string urlInfo = WebDavClient.GetUrlInfo(strFilename);


			// A null or empty answer is shown as "N/A".
			if (urlInfo == null || urlInfo.Length == 0)
			{
				urlInfo = "N/A";
			}

			DlgWebUrl dlg = new DlgWebUrl(urlInfo);
			dlg.StartPosition = FormStartPosition.CenterParent;
			dlg.ShowDialog();
		}

		private void advancedSharingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (lvFolder.SelectedItems.Count != 1)
			{
				this.StatusChange("Please select one item");
				return;
			}

			WebDavFile file = lvFolder.SelectedItems[0].Tag as WebDavFile;
			if (file == null)
			{
				return;
			}

			string realPath = this.GetLogicalPathOfSelectedItem();
			BraviVel.SdkLib.CloudObject o = this.CreateCloudObjectByPath(realPath, file.isFolder);
			o.HandleShareWithContextMenu(file);
		}

		/// <summary>
		/// Returns the first non-null result in registration order, so the order set in Load
		/// decides which factory wins when several could match. Returns null when none claims the
		/// path.
		/// </summary>
		private BraviVel.SdkLib.CloudObject CreateCloudObjectByPath(string path, bool isFolder)
		{
			foreach (BraviVel.SdkLib.CloudObject.CreateCloudObjectFunc createFunc in this.RegisteredCreateFunc)
			{
				BraviVel.SdkLib.CloudObject o = createFunc(path, isFolder);
				if (o != null)
				{
					return o;
				}
			}

			return null;
		}

		/// <summary>
		/// Registration order fixes lookup priority in CreateCloudObjectByPath.
		/// </summary>
		private void FormFolderView_Load(object sender, EventArgs e)
		{
			//prepare the registered create object functions
			this.RegisteredCreateFunc.Add(AzureObject.CreateAzureObjectFunc);
			this.RegisteredCreateFunc.Add(AmazonBucketObject.CreateAmazonBucketObjectFunc);
			this.RegisteredCreateFunc.Add(AmazonObject.CreateAmazonObjectFunc);
		}

		/// <summary>
		/// Acts only on directory-update notifications that carry a path. With a drive letter set,
		/// only paths under that letter are checked and the fake-root branch is never reached. Both
		/// branches drop one trailing backslash from each side and refresh only on an exact match:
		/// "X:" with "/docs/" gives "X:\docs", which matches a notice for "X:\docs\".
		/// </summary>
		public void ProcessShellNotification(NotifyInfos info)
		{
			if (info.Item1 == null)
			{
				return;
			}

			if (info.Notification == ShellNotifications.SHCNE.SHCNE_UPDATEDIR)
			{
				if (WebDavClient.siDriveLetter != null && WebDavClient.siDriveLetter.Length != 0)
				{ 
					//should be looking like C:\CloudDrive
					//is it the right one
					if (info.Item1.StartsWith(WebDavClient.siDriveLetter) == false)
					{
						return;
					}

					string refPath = WebDavClient.siDriveLetter + this._currentFolder.Replace("/", "\\");
					if (refPath.EndsWith("\\")) 
					{
						refPath = refPath.Substring(0, refPath.Length - 1);
					}

					if (info.Item1.EndsWith("\\"))
					{
						info.Item1 = info.Item1.Substring(0, info.Item1.Length - 1);
					}

					//C:\CloudDrive
					if (refPath.Length != info.Item1.Length)
					{
						return ;
					}

					if (refPath == info.Item1)
					{
						this.GoRefresh();
					}
					return;
				}

				//fake drive
				if (info.Item1.StartsWith(FormFolderView.siDriveFake))
				{
					// After the prefix is stripped, a notice for the prefix plus "\" becomes "",
					// the same as root "/" once its trailing backslash is trimmed, so root updates
					// also refresh.
					string md = info.Item1.Substring(FormFolderView.siDriveFake.Length);
					if (md.EndsWith("\\"))
					{
						md = md.Substring(0, md.Length - 1);
					}

					string refPath = this._currentFolder.Replace("/", "\\");
					if (refPath.EndsWith("\\"))
					{
						refPath = refPath.Substring(0, refPath.Length - 1);
					}

					if (refPath.Length != md.Length)
					{
						return;
					}

					if (refPath == md)
					{
						this.GoRefresh();
					}
					return;
				}
			}
		}

		/// <summary>
		/// Clicking the sorted column again flips the order, and a new column starts ascending. A
		/// fresh comparer carries the column and order each time.
		/// </summary>
		private void lvFolder_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column != SortColumn)
			{
				// Set the sort column to the new column.
				SortColumn = e.Column;
				// Set the sort order to ascending by default.
				lvFolder.Sorting = SortOrder.Ascending;
			}
			else
			{
				// Determine what the last sort order was and change it.
				if (lvFolder.Sorting == SortOrder.Ascending)
					lvFolder.Sorting = SortOrder.Descending;
				else
					lvFolder.Sorting = SortOrder.Ascending;
			}

			// Call the sort method to manually sort.
			lvFolder.ListViewItemSorter = new ListViewItemComparer(SortColumn,
						  lvFolder.Sorting);

			lvFolder.Sort();
		}

	}
}
