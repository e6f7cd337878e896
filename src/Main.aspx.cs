/*
 * Signs a user in by loading the USERS row for the typed username and passing the typed password
 * and that row's password column to PasswordHash.Verify. On success it stores the username in
 * Session["username"] and redirects to user.aspx. Otherwise it shows a red error in Label1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace rentals
{
    public partial class Main : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void signin_Click1(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand("SELECT * FROM USERS WHERE username = @username", con);
                cmd.Parameters.AddWithValue("@username", username.Text);
                cmd.ExecuteNonQuery();

                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                sda.Fill(dt);

                // The row count is tested first, so an unknown username goes to the error branch
                // instead of indexing an empty table. If several rows share the username, only the
                // first row's password is checked.
                if (dt.Rows.Count > 0 && PasswordHash.Verify(psw.Text, dt.Rows[0]["password"].ToString()))
                {
                    // Session["username"] is the key that the user, profile, Secured and
                    // password-change pages use to find the signed-in user.
                    Session["username"] = username.Text;
                    Response.Redirect("user.aspx");
                }
                else
                {
                    Label1.Text = "Invalid Username or Password!";
                    Label1.ForeColor = System.Drawing.Color.Red;
                }
                con.Close();
            }
        }
    }
}
