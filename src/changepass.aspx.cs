/*
 * Changes the signed-in user's login password in users.Password. On first load the username label
 * is filled from the row found through Session["username"]. Button2_Click reads that label back,
 * checks the old password with PasswordHash.Verify, and only then calls change. change checks that
 * the two new entries match and stores PasswordHash.Hash of the new one.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using System.Configuration;

namespace rentals
{
    public partial class changepass : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs only on the first request. Button2_Click later reads the username from
            // this label, not from the session.
            if (!IsPostBack)
            {
                SqlConnection con1 = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString);
                con1.Open();

                SqlCommand cmd1 = new SqlCommand("select * from users where Username = @username", con1);
                cmd1.Parameters.AddWithValue("@username", Session["username"]);

                SqlDataReader dr1 = cmd1.ExecuteReader();
                if (dr1.Read())
                {
                    // The label shows the username as stored in the row, which is the value
                    // Button2_Click and change query with.
                    username.Text = dr1["username"].ToString();
                }

                con1.Close();
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand("SELECT * FROM users where Username = @username", con);
                cmd.Parameters.AddWithValue("@username", username.Text);
                cmd.ExecuteNonQuery();

                // The reader is opened on the same command, and only the first matching row's
                // password is compared.
                SqlDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    string oldpass = dr["password"].ToString();
                    // A wrong old password stops before change, clears all three boxes and puts
                    // the cursor back in the old-password box.
                    if (!PasswordHash.Verify(oldpsw.Text, oldpass))
                    {
                        Label1.Text = "Incorrect Old Password";
                        oldpsw.Text = newpsw.Text = newpsw1.Text = "";
                        oldpsw.Focus();  
                    }
                    else
                    {
                        // change opens its own connection, because this connection still has the
                        // reader open.
                        change();
                    }

                    con.Close();
                }
            }
        }

        /// <summary>
        /// This is a plain ordinal string comparison, so two empty entries count as matching.
        /// </summary>
        private bool Checkpassword()
        {
            if(newpsw.Text == newpsw1.Text)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This runs only after the old password has been verified. It writes the hash, not the
        /// typed text, into the same Password column that sign-in and Button2_Click verify against.
        /// </summary>
        public void change()
        {
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString);
            con.Open();
            if (Checkpassword())
            {
                SqlCommand cmd = new SqlCommand("UPDATE users SET Password = @password WHERE Username = @username", con);
                cmd.Parameters.AddWithValue("@username", username.Text);
                cmd.Parameters.AddWithValue("@password", PasswordHash.Hash(newpsw.Text));
                cmd.ExecuteNonQuery();
                Label1.Text = "Password Changed Successfully!";
                oldpsw.Text = newpsw.Text = newpsw1.Text = "";
            }
            else
            {
                // When the new entries differ nothing is written, and the user must retype the old
                // password as well.
                Label1.Text = "Confirm Password Do Not Match!";
                oldpsw.Text = newpsw.Text = newpsw1.Text = "";
                oldpsw.Focus();
            }
            con.Close();
        }
    }
}
