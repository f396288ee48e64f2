// Stand-in for the client of the Amazon S3 SDK's v1 API (Amazon.S3), which no registry serves; S3
// itself can't be reached here. It does S3's work on the folder named by the environment variable
// S3_STUB_ROOT: its sub-folders are buckets, the files and folders below them objects (a key that
// ends in "/" names a folder). ACLs are kept in the file S3_STUB_ROOT + ".acl.xml", beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Amazon.S3.Model;

namespace Amazon.S3
{
    public class AmazonS3Config
    {
        public Protocol CommunicationProtocol = Protocol.HTTPS;
    }

    public class AmazonS3Exception : Exception
    {
        private string errorCode;

        public AmazonS3Exception(string message, string errorCode) : base(message)
        {
            this.errorCode = errorCode;
        }

        public string ErrorCode
        {
            get { return this.errorCode; }
        }
    }

    public class AmazonS3Client
    {
        private string root;
        private Owner owner = new Owner();

        /// <summary>
        /// This stub ignores the config argument, unlike the SDK client, which takes its protocol
        /// and endpoint from it.
        /// </summary>
        public AmazonS3Client(string awsAccessKeyId, string awsSecretAccessKey, AmazonS3Config config)
        {
            if (String.IsNullOrEmpty(awsAccessKeyId) || String.IsNullOrEmpty(awsSecretAccessKey))
            {
                throw new AmazonS3Exception("The AWS Access Key ID and Secret Access Key must be given", "InvalidAccessKeyId");
            }
            this.root = Environment.GetEnvironmentVariable("S3_STUB_ROOT");

            // The owner's canonical id is derived from the access key id.
            byte[] hash = new SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes(awsAccessKeyId));
            this.owner.Id = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            this.owner.DisplayName = awsAccessKeyId;
        }

        private string BucketPath(string bucket)
        {
            if (String.IsNullOrEmpty(this.root))
            {
                throw new AmazonS3Exception("S3_STUB_ROOT names no folder", "InvalidRequest");
            }
            string path = Path.Combine(this.root, bucket);
            if (!Directory.Exists(path))
            {
                throw new AmazonS3Exception("The specified bucket does not exist", "NoSuchBucket");
            }
            return path;
        }

        private string ObjectPath(string bucket, string key)
        {
            string path = this.BucketPath(bucket);
            if (String.IsNullOrEmpty(key))
            {
                return path;
            }
            return Path.Combine(path, key.TrimEnd('/').Replace('/', Path.DirectorySeparatorChar));
        }

        private void CheckExists(string bucket, string key)
        {
            string path = this.ObjectPath(bucket, key);
            bool folder = String.IsNullOrEmpty(key) || key.EndsWith("/");
            if (folder ? !Directory.Exists(path) : !File.Exists(path))
            {
                throw new AmazonS3Exception("The specified key does not exist.", "NoSuchKey");
            }
        }

        private XmlDocument LoadAcls(out string file)
        {
            file = this.root.TrimEnd(Path.DirectorySeparatorChar) + ".acl.xml";
            XmlDocument doc = new XmlDocument();
            if (File.Exists(file))
            {
                doc.Load(file);
            }
            else
            {
                doc.AppendChild(doc.CreateElement("ACLs"));
            }
            return doc;
        }

        private static XmlElement FindAcl(XmlDocument doc, string bucket, string key)
        {
            foreach (XmlElement e in doc.DocumentElement.ChildNodes)
            {
                if (e.GetAttribute("Bucket") == bucket && e.GetAttribute("Key") == (key == null ? "" : key))
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// An object with no stored ACL gives its owner FULL_CONTROL.
        /// </summary>
        public GetACLResponse GetACL(GetACLRequest request)
        {
            this.CheckExists(request.BucketName, request.Key);
            string file;
            XmlElement stored = FindAcl(this.LoadAcls(out file), request.BucketName, request.Key);

            S3AccessControlList acl = new S3AccessControlList();
            acl.Owner = this.owner;
            if (stored == null)
            {
                S3Grant grant = new S3Grant();
                grant.Grantee = new S3Grantee().WithCanonicalUser(this.owner.Id, this.owner.DisplayName);
                grant.Permission = S3Permission.FULL_CONTROL;
                acl.Grants.Add(grant);
            }
            else
            {
                acl.Owner = new Owner();
                acl.Owner.Id = stored.GetAttribute("OwnerId");
                acl.Owner.DisplayName = stored.GetAttribute("OwnerName");
                foreach (XmlElement e in stored.ChildNodes)
                {
                    S3Grant grant = new S3Grant();
                    grant.Grantee = new S3Grantee();
                    if (e.HasAttribute("Id"))
                    {
                        grant.Grantee.WithCanonicalUser(e.GetAttribute("Id"), e.GetAttribute("Name"));
                    }
                    if (e.HasAttribute("Email"))
                    {
                        grant.Grantee.EmailAddress = e.GetAttribute("Email");
                    }
                    if (e.HasAttribute("URI"))
                    {
                        grant.Grantee.URI = e.GetAttribute("URI");
                    }
                    grant.Permission = (S3Permission)Enum.Parse(typeof(S3Permission), e.GetAttribute("Permission"));
                    acl.Grants.Add(grant);
                }
            }

            GetACLResponse response = new GetACLResponse();
            response.AccessControlList = acl;
            return response;
        }

        public void SetACL(SetACLRequest request)
        {
            this.CheckExists(request.BucketName, request.Key);
            string file;
            XmlDocument doc = this.LoadAcls(out file);
            XmlElement stored = FindAcl(doc, request.BucketName, request.Key);
            if (stored != null)
            {
                doc.DocumentElement.RemoveChild(stored);
            }

            stored = doc.CreateElement("ACL");
            stored.SetAttribute("Bucket", request.BucketName);
            stored.SetAttribute("Key", request.Key == null ? "" : request.Key);
            Owner aclOwner = request.ACL.Owner != null ? request.ACL.Owner : this.owner;
            stored.SetAttribute("OwnerId", aclOwner.Id);
            stored.SetAttribute("OwnerName", aclOwner.DisplayName);
            foreach (S3Grant grant in request.ACL.Grants)
            {
                XmlElement e = doc.CreateElement("Grant");
                if (grant.Grantee.CanonicalUser != null)
                {
                    e.SetAttribute("Id", grant.Grantee.CanonicalUser.First);
                    e.SetAttribute("Name", grant.Grantee.CanonicalUser.Second);
                }
                if (grant.Grantee.EmailAddress != null)
                {
                    e.SetAttribute("Email", grant.Grantee.EmailAddress);
                }
                if (grant.Grantee.URI != null)
                {
                    e.SetAttribute("URI", grant.Grantee.URI);
                }
                e.SetAttribute("Permission", grant.Permission.ToString());
                stored.AppendChild(e);
            }
            doc.DocumentElement.AppendChild(stored);
            doc.Save(file);
        }

        public void PutObject(PutObjectRequest request)
        {
            string path = this.ObjectPath(request.BucketName, request.Key);
            if (request.Key.EndsWith("/"))
            {
                Directory.CreateDirectory(path);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, request.ContentBody == null ? "" : request.ContentBody);
        }

        /// <summary>
        /// Keys that hold the delimiter after the prefix are rolled up into CommonPrefixes.
        /// </summary>
        public ListObjectsResponse ListObjects(ListObjectsRequest request)
        {
            List<string> keys = new List<string>();
            AddKeys(this.BucketPath(request.BucketName), "", keys);
            keys.Sort(StringComparer.Ordinal);

            // Like S3, a call returns at most 1000 keys and common prefixes, in key order, each
            // after the request's marker; a cut-off listing is truncated and names its last entry.
            string prefix = request.Prefix == null ? "" : request.Prefix;
            ListObjectsResponse response = new ListObjectsResponse();
            foreach (string key in keys)
            {
                if (!key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    continue;
                }
                int n = String.IsNullOrEmpty(request.Delimiter) ? -1 : key.IndexOf(request.Delimiter, prefix.Length, StringComparison.Ordinal);
                string entry = n < 0 ? key : key.Substring(0, n + request.Delimiter.Length);
                if ((request.Marker != null && String.CompareOrdinal(entry, request.Marker) <= 0) || entry == response.NextMarker)
                {
                    continue;
                }
                if (response.S3Objects.Count + response.CommonPrefixes.Count == 1000)
                {
                    response.IsTruncated = true;
                    break;
                }
                if (n < 0)
                {
                    S3Object o = new S3Object();
                    o.Key = key;
                    response.S3Objects.Add(o);
                }
                else
                {
                    response.CommonPrefixes.Add(entry);
                }
                response.NextMarker = entry;
            }
            // This stub keeps NextMarker on any truncated listing; S3 returns it only when the
            // request gives a delimiter, and otherwise the caller uses the last key returned as
            // the next marker.
            if (!response.IsTruncated)
            {
                response.NextMarker = null;
            }
            return response;
        }

        private static void AddKeys(string folder, string keyPrefix, List<string> keys)
        {
            foreach (string file in Directory.GetFiles(folder))
            {
                keys.Add(keyPrefix + Path.GetFileName(file));
            }
            foreach (string dir in Directory.GetDirectories(folder))
            {
                string key = keyPrefix + Path.GetFileName(dir) + "/";
                keys.Add(key);
                AddKeys(dir, key, keys);
            }
        }
    }
}
