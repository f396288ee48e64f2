using System;

namespace BraviVel.SdkLib
{
    /// <summary>
    /// A drive item of a cloud storage vdir, offering that provider's context menu commands. The
    /// logical path is "/vdir/bucket-or-container/key...".
    /// </summary>
    public abstract class CloudObject
    {
        /// <summary>
        /// Returns null when the path is not one this kind of object claims.
        /// </summary>
        public delegate CloudObject CreateCloudObjectFunc(string path, bool isFolder);

        public bool isFolder;
        /// <summary>
        /// The bucket or container, null for the vdir itself.
        /// </summary>
        protected string ContainerName;
        /// <summary>
        /// The key below the container joined by "/", null for the container itself.
        /// </summary>
        protected string Key;
        protected string SafeCardId;

        /// <summary>
        /// Splits the path and keeps it when its vdir's storage provider is providerId.
        /// </summary>
        protected bool ParsePath(string path, bool isFolder, string providerId)
        {
            string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || WebDavClient.LookUpSPID(parts[0]) != providerId)
            {
                return false;
            }

            this.isFolder = isFolder;
            this.SafeCardId = WebDavClient.LookUpSCID(parts[0]);
            if (parts.Length > 1)
            {
                this.ContainerName = parts[1];
            }
            if (parts.Length > 2)
            {
                this.Key = String.Join("/", parts, 2, parts.Length - 2);
            }
            return true;
        }

        /// <summary>
        /// An object offers neither command unless its kind overrides these.
        /// </summary>
        public virtual bool ShowAccessControlContextMenu()
        {
            return false;
        }

        public virtual bool ShowShareWithContextMenu()
        {
            return false;
        }

        public virtual void HandleAccessControlContextMenu(WebDavFile file)
        {
        }

        public virtual void HandleShareWithContextMenu(WebDavFile file)
        {
        }
    }
}
