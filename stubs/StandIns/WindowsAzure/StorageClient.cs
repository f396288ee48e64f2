// Stand-in for Microsoft.WindowsAzure.StorageClient 1.x, which no registry serves; Azure itself
// can't be reached here. Only the members the program calls. It does the work on the folder named
// by the environment variable AZURE_STUB_ROOT, whose sub-folders are the containers; each
// container's permissions are kept in the file AZURE_STUB_ROOT + "." + container + ".xml", beside
// that folder. Shared access signatures are HMAC-SHA256 with the account key over the signed fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Microsoft.WindowsAzure.StorageClient;

namespace Microsoft.WindowsAzure
{
    public class StorageCredentialsAccountAndKey
    {
        public string AccountName;
        internal string Key;

        /// <summary>
        /// The key is kept as Base64 text and is only decoded in Sign, so a malformed key fails
        /// with a FormatException when a signature is made; the library decodes it in this
        /// constructor instead.
        /// </summary>
        public StorageCredentialsAccountAndKey(string accountName, string key)
        {
            this.AccountName = accountName;
            this.Key = key;
        }
    }

    public class CloudStorageAccount
    {
        private StorageCredentialsAccountAndKey credentials;
        private bool useHttps;

        public CloudStorageAccount(StorageCredentialsAccountAndKey credentials, bool useHttps)
        {
            this.credentials = credentials;
            this.useHttps = useHttps;
        }

        public CloudBlobClient CreateCloudBlobClient()
        {
            return new CloudBlobClient(this.credentials, (this.useHttps ? "https://" : "http://") + this.credentials.AccountName + ".blob.core.windows.net/");
        }
    }
}

namespace Microsoft.WindowsAzure.StorageClient
{
    [Flags]
    public enum SharedAccessPermissions
    {
        None = 0,
        Read = 1,
        Write = 2,
        Delete = 4,
        List = 8
    }

    public class StorageClientException : Exception
    {
        public StorageClientException(string message) : base(message)
        {
        }
    }

    public class SharedAccessPolicy
    {
        public SharedAccessPermissions Permissions;
        public DateTime? SharedAccessStartTime;
        public DateTime? SharedAccessExpiryTime;

        public static string PermissionsToString(SharedAccessPermissions permissions)
        {
            StringBuilder sb = new StringBuilder();
            if ((permissions & SharedAccessPermissions.Read) != 0) sb.Append('r');
            if ((permissions & SharedAccessPermissions.Write) != 0) sb.Append('w');
            if ((permissions & SharedAccessPermissions.Delete) != 0) sb.Append('d');
            if ((permissions & SharedAccessPermissions.List) != 0) sb.Append('l');
            return sb.ToString();
        }

        internal static SharedAccessPermissions PermissionsFromString(string value)
        {
            SharedAccessPermissions permissions = SharedAccessPermissions.None;
            if (value.IndexOf('r') >= 0) permissions |= SharedAccessPermissions.Read;
            if (value.IndexOf('w') >= 0) permissions |= SharedAccessPermissions.Write;
            if (value.IndexOf('d') >= 0) permissions |= SharedAccessPermissions.Delete;
            if (value.IndexOf('l') >= 0) permissions |= SharedAccessPermissions.List;
            return permissions;
        }
    }

    public class SharedAccessPolicies : Dictionary<string, SharedAccessPolicy>
    {
    }

    public class BlobContainerPermissions
    {
        public SharedAccessPolicies SharedAccessPolicies = new SharedAccessPolicies();
    }

    public class CloudBlobClient
    {
        internal StorageCredentialsAccountAndKey credentials;
        internal string baseUri;

        internal CloudBlobClient(StorageCredentialsAccountAndKey credentials, string baseUri)
        {
            this.credentials = credentials;
            this.baseUri = baseUri;
        }

        public CloudBlobContainer GetContainerReference(string containerName)
        {
            return new CloudBlobContainer(this, containerName);
        }

        /// <summary>
        /// Signs the policy's fields, the resource and the stored policy's name with the account
        /// key and returns the query string that grants the access.
        /// </summary>
        internal string Sign(SharedAccessPolicy policy, string identifier, string resource, string kind)
        {
            string permissions = SharedAccessPolicy.PermissionsToString(policy.Permissions);
            string start = Format(policy.SharedAccessStartTime);
            string expiry = Format(policy.SharedAccessExpiryTime);
            string toSign = permissions + "\n" + start + "\n" + expiry + "\n/" + this.credentials.AccountName + resource + "\n" + identifier;
            HMACSHA256 hmac = new HMACSHA256(Convert.FromBase64String(this.credentials.Key));
            string signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(toSign)));

            StringBuilder sb = new StringBuilder("?");
            if (start.Length != 0) sb.Append("st=" + Uri.EscapeDataString(start) + "&");
            if (expiry.Length != 0) sb.Append("se=" + Uri.EscapeDataString(expiry) + "&");
            sb.Append("sr=" + kind + "&");
            if (permissions.Length != 0) sb.Append("sp=" + permissions + "&");
            if (!String.IsNullOrEmpty(identifier)) sb.Append("si=" + Uri.EscapeDataString(identifier) + "&");
            sb.Append("sig=" + Uri.EscapeDataString(signature));
            return sb.ToString();
        }

        internal static string Format(DateTime? time)
        {
            return time.HasValue ? time.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ") : "";
        }
    }

    public class CloudBlobContainer
    {
        private CloudBlobClient client;
        private string name;

        internal CloudBlobContainer(CloudBlobClient client, string name)
        {
            this.client = client;
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }

        public Uri Uri
        {
            get { return new Uri(this.client.baseUri + Uri.EscapeDataString(this.name)); }
        }

        private string PermissionsFile()
        {
            string root = Environment.GetEnvironmentVariable("AZURE_STUB_ROOT");
            if (String.IsNullOrEmpty(root) || !Directory.Exists(Path.Combine(root, this.name)))
            {
                throw new StorageClientException("The specified container does not exist.");
            }
            return root.TrimEnd(Path.DirectorySeparatorChar) + "." + this.name + ".xml";
        }

        public BlobContainerPermissions GetPermissions()
        {
            string file = this.PermissionsFile();
            BlobContainerPermissions permissions = new BlobContainerPermissions();
            if (File.Exists(file))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                foreach (XmlElement e in doc.DocumentElement.ChildNodes)
                {
                    SharedAccessPolicy policy = new SharedAccessPolicy();
                    policy.Permissions = SharedAccessPolicy.PermissionsFromString(e.GetAttribute("Permissions"));
                    if (e.HasAttribute("Start"))
                    {
                        policy.SharedAccessStartTime = XmlConvert.ToDateTime(e.GetAttribute("Start"), XmlDateTimeSerializationMode.Utc);
                    }
                    if (e.HasAttribute("Expiry"))
                    {
                        policy.SharedAccessExpiryTime = XmlConvert.ToDateTime(e.GetAttribute("Expiry"), XmlDateTimeSerializationMode.Utc);
                    }
                    permissions.SharedAccessPolicies.Add(e.GetAttribute("Id"), policy);
                }
            }
            return permissions;
        }

        /// <summary>
        /// Any number of policies is written to the file here, while the Blob service refuses more
        /// than five stored access policies on one container.
        /// </summary>
        public void SetPermissions(BlobContainerPermissions permissions)
        {
            string file = this.PermissionsFile();
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("SignedIdentifiers");
            doc.AppendChild(root);
            foreach (KeyValuePair<string, SharedAccessPolicy> pair in permissions.SharedAccessPolicies)
            {
                XmlElement e = doc.CreateElement("SignedIdentifier");
                e.SetAttribute("Id", pair.Key);
                e.SetAttribute("Permissions", SharedAccessPolicy.PermissionsToString(pair.Value.Permissions));
                if (pair.Value.SharedAccessStartTime.HasValue)
                {
                    e.SetAttribute("Start", CloudBlobClient.Format(pair.Value.SharedAccessStartTime));
                }
                if (pair.Value.SharedAccessExpiryTime.HasValue)
                {
                    e.SetAttribute("Expiry", CloudBlobClient.Format(pair.Value.SharedAccessExpiryTime));
                }
                root.AppendChild(e);
            }
            doc.Save(file);
        }

        public CloudBlob GetBlobReference(string blobName)
        {
            return new CloudBlob(this.client, this, blobName);
        }

        public string GetSharedAccessSignature(SharedAccessPolicy policy, string groupPolicyIdentifier)
        {
            return this.client.Sign(policy, groupPolicyIdentifier, "/" + this.name, "c");
        }
    }

    public class CloudBlob
    {
        private CloudBlobClient client;
        private CloudBlobContainer container;
        private string name;

        internal CloudBlob(CloudBlobClient client, CloudBlobContainer container, string name)
        {
            this.client = client;
            this.container = container;
            this.name = name;
        }

        public Uri Uri
        {
            get { return new Uri(this.container.Uri + "/" + this.name); }
        }

        public string GetSharedAccessSignature(SharedAccessPolicy policy, string groupPolicyIdentifier)
        {
            return this.client.Sign(policy, groupPolicyIdentifier, "/" + this.container.Name + "/" + this.name, "b");
        }
    }
}
