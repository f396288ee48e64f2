using BraviVel.SdkLib;

namespace BraviVel.Azure
{
    public class AzureKey
    {
        public string AccountName;
        public string AccountKey;

        public AzureKey(string accountName, string accountKey)
        {
            this.AccountName = accountName;
            this.AccountKey = accountKey;
        }
    }

    /// <summary>
    /// The Azure storage keys by safe card id: the card's user name is the account name, its
    /// password the account key.
    /// </summary>
    public static class AzureKeyStore
    {
        private static KeyStore store = new KeyStore("AzureKeys.xml");

        public static AzureKey GetKey(string safeCardId)
        {
            string[] key = store.GetKey(safeCardId);
            return key == null ? null : new AzureKey(key[0], key[1]);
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
