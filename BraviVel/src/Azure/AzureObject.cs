using System.Windows.Forms;
using BraviVel.SdkLib;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace BraviVel.Azure
{
    /// <summary>
    /// A container, or a blob inside one, of an Azure vdir; it offers Share With.
    /// </summary>
    public class AzureObject : CloudObject
    {
        public const string ProviderId = "Azure";

        /// <summary>
        /// Claims "/vdir/container" and files below it; virtual folders inside a container are
        /// not claimed.
        /// </summary>
        public static CloudObject CreateAzureObjectFunc(string path, bool isFolder)
        {
            AzureObject o = new AzureObject();
            if (o.ParsePath(path, isFolder, ProviderId) && o.ContainerName != null && (o.Key == null) == isFolder)
            {
                return o;
            }
            return null;
        }

        public override bool ShowShareWithContextMenu()
        {
            return true;
        }

        public override void HandleShareWithContextMenu(WebDavFile file)
        {
            AzureKey key = AzureKeyStore.GetKey(this.SafeCardId);
            if (key == null)
            {
                MessageBox.Show("There are no Azure credentials for this drive.", "Share With");
                return;
            }

            CloudStorageAccount account = new CloudStorageAccount(new StorageCredentialsAccountAndKey(key.AccountName, key.AccountKey), true);
            CloudBlobContainer container = account.CreateCloudBlobClient().GetContainerReference(this.ContainerName);
            PolicyDialog dlg = new PolicyDialog(container, this.Key, this.Key == null ? PolicyType.ContainerPolicy : PolicyType.BlobPolicy);
            dlg.StartPosition = FormStartPosition.CenterParent;
            dlg.ShowDialog();
        }
    }
}
