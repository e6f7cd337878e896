/*
 * Creates an account. It rejects a username already in users, then checks that the two passwords
 * match. It inserts a users row with the hashed password and a user_details row with the same
 * name, username, dob and gender; email and profile password are filled in on later pages. Finally
 * it stores Session["user"] and redirects to profilepassword.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace rentals
{
    public partial class registeration : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        protected void register_Click(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
            {
                con.Open();


                // The username check comes first, so a taken name is reported even when the
                // passwords also differ.
                if (Checkusername())
                {
                    Label1.Text = "Username Unavailable!";
                }
                else if (Checkpassword())
                {
                    // users holds the login credentials that Main and changepass check. The
                    // password is stored as PasswordHash.Hash of p1.
                    SqlCommand cmd = new SqlCommand("insert into users(Name, Date_of_Birth, Gender, Username, Password) values (@name, @dob, @gender, @username, @password)", con);
                    cmd.Parameters.AddWithValue("@name", name.Text);
                    cmd.Parameters.AddWithValue("@dob", date.Text);
                    cmd.Parameters.AddWithValue("@gender", gender.Text);
                    cmd.Parameters.AddWithValue("@username", username.Text);
                    cmd.Parameters.AddWithValue("@password", PasswordHash.Hash(p1.Text));
                    cmd.ExecuteNonQuery();

                    // user_details gets the profile fields that the profile, user and Secured
                    // pages later read by username.
                    SqlCommand cmd1 = new SqlCommand("insert into user_details(name, username, dob, gender) values (@name, @username, @dob, @gender)", con);
                    cmd1.Parameters.AddWithValue("@name", name.Text);
                    cmd1.Parameters.AddWithValue("@username", username.Text);
                    cmd1.Parameters.AddWithValue("@dob", date.Text);
                    cmd1.Parameters.AddWithValue("@gender", gender.Text);
                    cmd1.ExecuteNonQuery();

                    // Only Session["user"] is set here, which profilepassword reads.
                    // Session["username"] is not set, so the user still has to sign in on Main.
                    Session["user"] = username.Text;
                    Response.Redirect("profilepassword.aspx");

                }
                else
                {
                    Label1.Text = "Passwords Do Not Match!";
                }
                con.Close();
            }
        }

        /// <summary>
        /// Returns true when any users row has the typed username. Fill opens the closed connection
        /// itself and closes it again when done.
        /// </summary>
        private bool Checkusername()
        {
            bool flag = false;

            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString);
            SqlCommand cmd = new SqlCommand("select * from users where Username = @username", con);
            cmd.Parameters.AddWithValue("@username", username.Text);
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            DataSet ds = new DataSet();
            sda.Fill(ds);
            if(ds.Tables[0].Rows.Count > 0)
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
            con.Close();
            return flag;
        }

        /// <summary>
        /// This is an exact comparison of the two password boxes; two empty boxes compare equal.
        /// </summary>
        private bool Checkpassword()
        {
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
