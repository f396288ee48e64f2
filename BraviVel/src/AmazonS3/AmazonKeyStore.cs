using BraviVel.SdkLib;

namespace BraviVel.AmazonS3
{
    public class AmazonKey
    {
        public string AccessKeyId;
        public string SecretKey;

        public AmazonKey(string accessKeyId, string secretKey)
        {
            this.AccessKeyId = accessKeyId;
            this.SecretKey = secretKey;
        }
    }

    /// <summary>
    /// The Amazon S3 keys by safe card id: the card's user name is the access key id, its
    /// password the secret key.
    /// </summary>
    public static class AmazonKeyStore
    {
        private static KeyStore store = new KeyStore("AmazonKeys.xml");

        public static AmazonKey GetKey(string safeCardId)
        {
            string[] key = store.GetKey(safeCardId);
            return key == null ? null : new AmazonKey(key[0], key[1]);
        }

        public static void LoadKeys()
        {
            store.Load();
        }

        public static void SaveKeys()
        {
            store.Save();
        }

        public static void ClearKeys()
        {
            store.Clear();
        }
    }
}
