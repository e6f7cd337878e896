/*
 * Sets the profile password right after registration. Registration stores the new username in
 * Session["user"]. When both boxes match, confirm_Click saves PasswordHash.Hash of p1 in
 * user_details.profile_password for that user. It then disables the form and sends the browser to
 * Main.aspx after three seconds.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using System.Configuration;

namespace rentals
{
    public partial class profilepassword : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void confirm_Click(object sender, EventArgs e)
        {
            if (Checkpassword())
            {
                SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString);
                con.Open();

                SqlCommand cmd = new SqlCommand("UPDATE user_details SET profile_password = @profilepassword where username = @username", con);
                // Session["user"] is used here, not Session["username"], because the registration
                // page sets only Session["user"].
                cmd.Parameters.AddWithValue("@username", Session["user"]);
                cmd.Parameters.AddWithValue("@profilepassword", PasswordHash.Hash(p1.Text));
                cmd.ExecuteNonQuery();

                con.Close();
                // Disabling the button and boxes stops a second submit during the wait before the
                // redirect.
                confirm.Enabled = false;
                p1.Enabled = false;
                p2.Enabled = false;
                Label1.Text = "Profile Password Set Successfully! You will now be redirected in 3 seconds";
                // The meta refresh content "3;url=Main.aspx" tells the browser to wait 3 seconds
                // and then load Main.aspx, where the new user signs in.
                HtmlMeta meta = new HtmlMeta();
                meta.HttpEquiv = "Refresh";
                meta.Content = "3;url=Main.aspx";
                this.Page.Controls.Add(meta);
            }
            else
            {
                Label1.Text = "Passwords Do Not Match!";
            }
        }

        private bool Checkpassword()
        {
            // This is an exact string comparison; when it is false nothing is written and only the
            // message changes.
            if(p1.Text == p2.Text)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
