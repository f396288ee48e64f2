// Stand-in for the request, response and ACL types of the Amazon S3 SDK's v1 API (Amazon.S3.Model),
// which no registry serves. Only the members the program calls.
using System;
using System.Collections.Generic;

namespace Amazon.S3.Model
{
    public enum Protocol
    {
        HTTPS,
        HTTP
    }

    public enum S3Permission
    {
        NONE,
        READ,
        WRITE,
        READ_ACP,
        WRITE_ACP,
        FULL_CONTROL
    }

    public class Pair<TFirst, TSecond>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            this.First = first;
            this.Second = second;
        }
    }

    public class Owner
    {
        public string Id;
        public string DisplayName;
    }

    public class S3Grantee
    {
        public Pair<string, string> CanonicalUser;
        public string EmailAddress;
        public string URI;

        public static S3Grantee AllUserGroup
        {
            get { return Group("http://acs.amazonaws.com/groups/global/AllUsers"); }
        }

        public static S3Grantee AuthenticatedUserGroup
        {
            get { return Group("http://acs.amazonaws.com/groups/global/AuthenticatedUsers"); }
        }

        private static S3Grantee Group(string uri)
        {
            S3Grantee grantee = new S3Grantee();
            grantee.URI = uri;
            return grantee;
        }

        public S3Grantee WithCanonicalUser(string id, string displayName)
        {
            this.CanonicalUser = new Pair<string, string>(id, displayName);
            return this;
        }

        public S3Grantee WithEmailAddress(string emailAddress)
        {
            this.EmailAddress = emailAddress;
            return this;
        }
    }

    public class S3Grant
    {
        public S3Grantee Grantee;
        public S3Permission Permission;
    }

    public class S3AccessControlList
    {
        public Owner Owner;
        public List<S3Grant> Grants = new List<S3Grant>();
    }

    public class S3Object
    {
        public string Key;
    }

    public class GetACLRequest
    {
        public string BucketName;
        public string Key;

        public GetACLRequest WithBucketName(string bucketName)
        {
            this.BucketName = bucketName;
            return this;
        }

        public GetACLRequest WithKey(string key)
        {
            this.Key = key;
            return this;
        }
    }

    public class GetACLResponse
    {
        public S3AccessControlList AccessControlList;
    }

    public class SetACLRequest
    {
        public string BucketName;
        public string Key;
        public S3AccessControlList ACL;

        public SetACLRequest WithBucketName(string bucketName)
        {
            this.BucketName = bucketName;
            return this;
        }

        public SetACLRequest WithKey(string key)
        {
            this.Key = key;
            return this;
        }

        public SetACLRequest WithACL(S3AccessControlList acl)
        {
            this.ACL = acl;
            return this;
        }
    }

    public class PutObjectRequest
    {
        public string BucketName;
        public string Key;
        public string ContentBody;

        public PutObjectRequest WithBucketName(string bucketName)
        {
            this.BucketName = bucketName;
            return this;
        }

        public PutObjectRequest WithKey(string key)
        {
            this.Key = key;
            return this;
        }

        public PutObjectRequest WithContentBody(string contentBody)
        {
            this.ContentBody = contentBody;
            return this;
        }
    }

    public class ListObjectsRequest
    {
        public string BucketName;
        public string Prefix;
        public string Delimiter;
        public string Marker;

        public ListObjectsRequest WithBucketName(string bucketName)
        {
            this.BucketName = bucketName;
            return this;
        }

        public ListObjectsRequest WithPrefix(string prefix)
        {
            this.Prefix = prefix;
            return this;
        }

        public ListObjectsRequest WithDelimiter(string delimiter)
        {
            this.Delimiter = delimiter;
            return this;
        }

        public ListObjectsRequest WithMarker(string marker)
        {
            this.Marker = marker;
            return this;
        }
    }

    public class ListObjectsResponse
    {
        public List<S3Object> S3Objects = new List<S3Object>();
        public List<string> CommonPrefixes = new List<string>();
        public bool IsTruncated;
        public string NextMarker;
    }
}
