/*
 * Shows and edits the signed-in user's user_details row. The first load copies name, ID, dob,
 * gender and email into the controls for Session["username"]. Button1_Click writes name, dob,
 * gender and email back to the same row. The ID is only displayed.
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
    public partial class profile : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load runs before the click handler, so reloading on a postback would overwrite
            // the user's edits with the stored values before Button1_Click saves them.
            if (!IsPostBack)
            {
                SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString);            
                con.Open();
                SqlCommand cmd = new SqlCommand("select * from user_details where username = @username", con);
                cmd.Parameters.AddWithValue("@username", Session["username"]);

                SqlDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    name.Text = dr["name"].ToString();
                    userid.Text = dr["ID"].ToString();
                    dob.Text = dr["dob"].ToString();
                    // gender is a DropDownList, so setting Text selects the item whose value
                    // equals the stored gender.
                    gender.Text = dr["gender"].ToString();
                    email.Text = dr["email"].ToString();
                }
                con.Close();
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
            {
                con.Open();

                SqlCommand cmd = new SqlCommand("UPDATE user_details SET name = @name, dob = @dob, gender = @gender, email = @email WHERE username = @username", con);
                cmd.Parameters.AddWithValue("@username", Session["username"]);
                cmd.Parameters.AddWithValue("@name", name.Text);
                // These two names lack the @ prefix. SqlClient still matches them to @dob and
                // @gender in the statement.
                cmd.Parameters.AddWithValue("dob", dob.Text);
                cmd.Parameters.AddWithValue("gender", gender.Text);
                cmd.Parameters.AddWithValue("@email", email.Text);
                cmd.ExecuteNonQuery();

                con.Close();
            }

            // The message is set whenever the command runs without throwing, even if no row
            // matched the username.
            Label1.Text = "Details Updated Successfully!";
        }
    }
}
