/*
 * Asks again for the user's profile password before acting on a document picked on user.aspx. That
 * page leaves the document Id in Session["id"] and sets one of the flags "view", "download" or
 * "delete". confirm_Click checks the password with Checkpassword against
 * user_details.profile_password for Session["username"]. It then runs the branch for the flag it
 * finds and clears that flag.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace rentals
{
    public partial class Secured : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The flags are tested in the order view, download, delete, so if more than one is set
        /// only the first runs. If none is set, a correct password does nothing and the page simply
        /// posts back.
        /// </summary>
        protected void confirm_Click(object sender, EventArgs e)
        {
            if (Checkpassword())
            {
                // Casting a missing Session entry to string gives null, so the comparison is false
                // rather than throwing.
                if((string)Session["view"] == "view")
                {
                    using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
                    {
                        con.Open();

                        SqlCommand cmd = new SqlCommand("SELECT * FROM document WHERE Id = @id", con);
                        cmd.Parameters.AddWithValue("@id", Session["id"]);

                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataTable dt = new DataTable();
                        da.Fill(dt);

                        if (dt.Rows.Count > 0)
                        {
                            // The data column comes back as the raw stored bytes, and file_name is
                            // the name saved at upload time.
                            byte[] bytes = (byte[])dt.Rows[0]["data"];
                            string fileName = dt.Rows[0]["file_name"].ToString();

                            // Construct the absolute file path
                            string filePath = Path.Combine(Server.MapPath("~/App_Data"), fileName);

                            // Ensure the directory exists
                            Directory.CreateDirectory(Path.GetDirectoryName(filePath));

                            // Write the file to App_Data
                            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                            {
                                stream.Write(bytes, 0, bytes.Length);
                            }
                            // The same bytes go both to App_Data and to the response. The response
                            // marks them as PDF and inline, so the browser shows the document
                            // rather than saving it.
                            Response.ContentType = "application/pdf";
                            Response.AppendHeader("Content-Disposition", "inline; filename=" + fileName);
                            Response.BinaryWrite(bytes);
                            // The flag must be cleared before Response.End, because End stops the
                            // request and nothing after it runs.
                            Session["view"] = null;
                            Response.End();
                        }
                        // This is reached only when no row matched. On the found path Response.End
                        // ends the request, and the using block disposes the connection.
                        con.Close();
                    }
                }
                else if((string)Session["download"] == "download")
                {
                    // Unlike view, download clears its flag before the query, so the flag is gone
                    // even when no row is found.
                    Session["download"] = null;
                    
                    using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
                    {
                        con.Open();
                        SqlCommand cmd3 = new SqlCommand("SELECT * FROM document WHERE Id = @id", con);
                        cmd3.Parameters.AddWithValue("@id", Session["id"]);
                        SqlDataReader dr3 = cmd3.ExecuteReader();
                        if (dr3.Read())
                        {
                            // The response is cleared and buffered so that only the file bytes go
                            // out. The stored type becomes the content type, and the attachment
                            // disposition makes the browser save the file under its stored name.
                            Response.Clear();
                            Response.Buffer = true;
                            Response.ContentType = dr3["type"].ToString();
                            Response.AddHeader("content-disposition", "attachment;filename=" + dr3["file_name"].ToString());
                            Response.Charset = "";
                            Response.Cache.SetCacheability(HttpCacheability.NoCache);
                            Response.BinaryWrite((byte[])dr3["data"]);
                            Response.End();
                        }
                        con.Close();
                    }
                }
                else if((string)Session["delete"] == "delete")
                {
                    using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
                    {
                        con.Open();

                        // The document row is removed by Id. The delete flag is cleared afterwards
                        // so a later confirm does not repeat it.
                        SqlCommand cmd = new SqlCommand("DELETE FROM document WHERE Id = @id", con);
                        cmd.Parameters.AddWithValue("@id", Session["id"]);
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    Session["delete"] = null;
                    // Response.Redirect by default ends the request itself, so the return only
                    // marks that nothing else in this handler runs.
                    Response.Redirect("user.aspx");
                    return;
                }
                
            }
            else
            {
                // The flags and Session["id"] stay set, so the user can type the password again
                // and confirm.
                Label1.Text = "Incorrect Password!";
            }
            
        }

        /// <summary>
        /// Looks up profile_password for Session["username"]. It returns true only when a row
        /// exists and PasswordHash.Verify accepts password.Text against that row; when no row
        /// matches, it returns false.
        /// </summary>
        private bool Checkpassword()
        {
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
            {
                con.Open();

                SqlCommand cmd = new SqlCommand("SELECT profile_password FROM user_details WHERE username = @username", con);
                cmd.Parameters.AddWithValue("@username", Session["username"]);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    string pass = dt.Rows[0]["profile_password"].ToString();
                    if(PasswordHash.Verify(password.Text, pass))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        protected void password_TextChanged(object sender, EventArgs e)
        {

        }
    }
}
