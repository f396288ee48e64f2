using System;
using System.Data;
using System.IO;

namespace BraviVel.SdkLib
{
    /// <summary>
    /// Credentials by safe card id, saved in a file under the user's application data. They are
    /// kept as the agent's safe cards hold them, UserName and Password in base64.
    /// </summary>
    public class KeyStore
    {
        private string fileName;
        private DataSet keys = new DataSet("Keys");

        public KeyStore(string fileName)
        {
            this.fileName = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Tallanor"), fileName);
            DataTable table = this.keys.Tables.Add("SafeCard");
            table.Columns.Add("SafeCardId");
            table.Columns.Add("UserName");
            table.Columns.Add("Password");
        }

        /// <summary>
        /// Returns the decoded user name and password from the saved keys, else from the agent's
        /// safe card, which is then kept; null when neither has the card.
        /// </summary>
        public string[] GetKey(string safeCardId)
        {
            DataRow row = Find(this.keys.Tables[0], safeCardId);
            if (row == null && WebDavClient.SafeCardDS != null && WebDavClient.SafeCardDS.Tables["SafeCard"] != null)
            {
                DataRow card = Find(WebDavClient.SafeCardDS.Tables["SafeCard"], safeCardId);
                if (card != null)
                {
                    row = this.keys.Tables[0].Rows.Add(safeCardId, card["UserName"], card["Password"]);
                }
            }
            if (row == null)
            {
                return null;
            }
            return new string[] { WebDavClient.DecodeBase64(row["UserName"] as string), WebDavClient.DecodeBase64(row["Password"] as string) };
        }

        private static DataRow Find(DataTable table, string safeCardId)
        {
            foreach (DataRow row in table.Rows)
            {
                if (safeCardId != null && safeCardId == row["SafeCardId"] as string)
                {
                    return row;
                }
            }
            return null;
        }

        public void Load()
        {
            this.keys.Clear();
            if (File.Exists(this.fileName))
            {
                this.keys.ReadXml(this.fileName);
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this.fileName));
            this.keys.WriteXml(this.fileName);
        }

        public void Clear()
        {
            this.keys.Clear();
            File.Delete(this.fileName);
        }
    }
}
