using System.Windows.Forms;
using BraviVel.SdkLib;

namespace BraviVel.AmazonS3
{
    /// <summary>
    /// A key inside a bucket of an Amazon S3 vdir; it offers Access Control.
    /// </summary>
    public class AmazonObject : CloudObject
    {
        public const string ProviderId = "AmazonS3";

        public bool isBucket;

        public static CloudObject CreateAmazonObjectFunc(string path, bool isFolder)
        {
            AmazonObject o = new AmazonObject();
            if (o.ParsePath(path, isFolder, ProviderId) && o.Key != null)
            {
                return o;
            }
            return null;
        }

        public string AmazonBucketRawName
        {
            get { return this.ContainerName; }
        }

        /// <summary>
        /// Null for a bucket.
        /// </summary>
        public string AmazonObjectKey
        {
            get { return this.Key; }
        }

        public string AmazonUrl
        {
            get { return "http://s3.amazonaws.com/" + this.ContainerName + "/" + this.Key; }
        }

        public override bool ShowAccessControlContextMenu()
        {
            return true;
        }

        /// <summary>
        /// Opens the access control dialog with the vdir's key and applies it on OK to the item,
        /// and also to every object below it when the dialog asks for that.
        /// </summary>
        public override void HandleAccessControlContextMenu(WebDavFile file)
        {
            AmazonKey key = AmazonKeyStore.GetKey(this.SafeCardId);
            if (key == null)
            {
                MessageBox.Show("There are no Amazon S3 credentials for this drive.", "Access Control");
                return;
            }

            AmazonAccessControl dlg = new AmazonAccessControl(this, key);
            dlg.StartPosition = FormStartPosition.CenterParent;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                dlg.SetACLBackToS3();
                if (dlg.cbAllFolder.Checked)
                {
                    dlg.SetACLBackToS3Folder_Async();
                }
            }
        }
    }

    /// <summary>
    /// A bucket of an Amazon S3 vdir.
    /// </summary>
    public class AmazonBucketObject : AmazonObject
    {
        public static CloudObject CreateAmazonBucketObjectFunc(string path, bool isFolder)
        {
            AmazonBucketObject o = new AmazonBucketObject();
            if (o.ParsePath(path, isFolder, ProviderId) && o.ContainerName != null && o.Key == null)
            {
                o.isBucket = true;
                return o;
            }
            return null;
        }
    }
}
