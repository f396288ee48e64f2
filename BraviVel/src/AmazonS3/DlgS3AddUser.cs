namespace BraviVel.AmazonS3
{
    /// <summary>
    /// Asks for a canonical user id or an e-mail address.
    /// </summary>
    public class DlgS3AddUser : DlgNewFolder
    {
        public System.Windows.Forms.TextBox txtUser;

        public DlgS3AddUser()
        {
            this.txtUser = this.txtName;
            this.lblName.Text = "Canonical user id or e-mail address:";
            this.Text = "Add User";
        }
    }
}
