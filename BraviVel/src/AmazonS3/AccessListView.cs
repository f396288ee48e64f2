/*
 * Presents an S3 access control list as a grid: one AccessListViewItem row per grantee and one
 * cell per entry of Permissions, holding "X" when granted. AddGrant fills the grid from an
 * existing list, mouse clicks toggle cells, and the ACL property turns the marked cells back into
 * grants, with the owner field as owner. The designer's header order must match Permissions,
 * because cell i+1 stands for Permissions[i].
 */
using System;
using System.Windows.Forms;
using Amazon.S3.Model;

namespace BraviVel.AmazonS3
{
    /// <summary>
    /// One row per grantee, with a cell per S3 permission that is marked when granted.
    /// </summary>
    public class AccessListViewItem : ListViewItem
    {
        public S3Grantee grantee;

        public AccessListViewItem(S3Grantee grantee, string name) : base(name)
        {
            this.grantee = grantee;
            // One empty cell per permission, so cell i+1 lines up with Permissions[i] and with
            // column i+1 of the list.
            for (int i = 0; i < AccessListView.Permissions.Length; i++)
            {
                this.SubItems.Add("");
            }
        }
    }

    /// <summary>
    /// Shows an S3 access control list as grantees against permissions; clicking a permission
    /// cell toggles it.
    /// </summary>
    public class AccessListView : UserControl
    {
        /// <summary>
        /// The order fixes the columns: index i is column i+1, after the grantee column.
        /// FULL_CONTROL has its own column, and marking it marks no other cell.
        /// </summary>
        internal static readonly S3Permission[] Permissions = new S3Permission[] { S3Permission.READ, S3Permission.WRITE, S3Permission.READ_ACP, S3Permission.WRITE_ACP, S3Permission.FULL_CONTROL };
        private const string Granted = "X";

        public Owner owner;

        public AccessListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Equality key for grantees, tried as canonical id, then e-mail, then URI; the prefixes
        /// keep an id from matching an e-mail or URI with the same text.
        /// </summary>
        private static string IdOf(S3Grantee grantee)
        {
            if (grantee.CanonicalUser != null)
            {
                return "id:" + grantee.CanonicalUser.First;
            }
            if (grantee.EmailAddress != null)
            {
                return "email:" + grantee.EmailAddress;
            }
            return "uri:" + grantee.URI;
        }

        private static string NameOf(S3Grantee grantee)
        {
            if (grantee.CanonicalUser != null)
            {
                return String.IsNullOrEmpty(grantee.CanonicalUser.Second) ? grantee.CanonicalUser.First : grantee.CanonicalUser.Second;
            }
            if (grantee.EmailAddress != null)
            {
                return grantee.EmailAddress;
            }
            // For a group URI only the text after the last '/' is shown; with no '/', LastIndexOf
            // gives -1 and the whole URI is kept.
            return grantee.URI.Substring(grantee.URI.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// Finds or adds the grantee's row and marks the permission; NONE only adds the row.
        /// </summary>
        public void AddGrant(S3Grantee grantee, S3Permission permission)
        {
            AccessListViewItem row = null;
            foreach (AccessListViewItem item in this.listView.Items)
            {
                // A grantee already in the grid gets further permissions in its existing row
                // rather than in a duplicate row.
                if (IdOf(item.grantee) == IdOf(grantee))
                {
                    row = item;
                    break;
                }
            }
            if (row == null)
            {
                row = new AccessListViewItem(grantee, NameOf(grantee));
                this.listView.Items.Add(row);
            }

            // A permission outside Permissions, such as NONE, gives IndexOf -1, so column is 0 and
            // no cell is marked; WRITE is index 1, which is column 2.
            int column = Array.IndexOf(Permissions, permission) + 1;
            if (column > 0)
            {
                row.SubItems[column].Text = Granted;
            }
        }

        /// <summary>
        /// The owner and one grant for each marked permission.
        /// </summary>
        public S3AccessControlList ACL
        {
            get
            {
                S3AccessControlList acl = new S3AccessControlList();
                acl.Owner = this.owner;
                foreach (AccessListViewItem row in this.listView.Items)
                {
                    for (int i = 0; i < Permissions.Length; i++)
                    {
                        // Grants come out row by row in Permissions order; a row with no marks
                        // yields none, so a grantee added only with NONE is dropped.
                        if (row.SubItems[i + 1].Text == Granted)
                        {
                            S3Grant grant = new S3Grant();
                            grant.Grantee = row.grantee;
                            grant.Permission = Permissions[i];
                            acl.Grants.Add(grant);
                        }
                    }
                }
                return acl;
            }
        }

        /// <summary>
        /// Clears every permission but the owner's.
        /// </summary>
        public void ClearNonOwnerRow()
        {
            foreach (AccessListViewItem row in this.listView.Items)
            {
                // The owner row is matched by canonical id; when owner is null, every row is
                // cleared.
                if (this.owner != null && row.grantee.CanonicalUser != null && row.grantee.CanonicalUser.First == this.owner.Id)
                {
                    continue;
                }
                for (int i = 1; i < row.SubItems.Count; i++)
                {
                    row.SubItems[i].Text = "";
                }
            }
        }

        /// <summary>
        /// Gives the grantee column twice the width of each permission column.
        /// </summary>
        public void SplitEvenly()
        {
            // The width is split into Permissions.Length + 2 units, two of them for the grantee
            // column: 700 px gives 700 / 7 = 100, so 200 for the grantee and 100 for each
            // permission.
            int width = this.listView.ClientSize.Width / (Permissions.Length + 2);
            for (int i = 0; i < this.listView.Columns.Count; i++)
            {
                this.listView.Columns[i].Width = i == 0 ? 2 * width : width;
            }
        }

        private void listView_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo hit = this.listView.HitTest(e.Location);
            if (hit.Item == null || hit.SubItem == null)
            {
                return;
            }
            // Column 0 is the grantee name and is never toggled.
            int column = hit.Item.SubItems.IndexOf(hit.SubItem);
            if (column > 0)
            {
                hit.SubItem.Text = hit.SubItem.Text == Granted ? "" : Granted;
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.listView = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.Add("Grantee");
            this.listView.Columns.Add("Read");
            this.listView.Columns.Add("Write");
            this.listView.Columns.Add("Read ACL");
            this.listView.Columns.Add("Write ACL");
            this.listView.Columns.Add("Full Control");
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseClick);
            // 
            // AccessListView
            // 
            this.Controls.Add(this.listView);
            this.Name = "AccessListView";
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.ListView listView;
    }
}
