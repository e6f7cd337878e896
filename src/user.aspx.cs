/*
 * A dashboard for the signed-in user. The first load shows the user_details row for
 * Session["username"] and lists that user's documents, matched by the displayed ID. upload_Click
 * stores PDF files along with a protection choice. The view, download and delete link buttons each
 * read a document's protection value. "Secured" documents are handed to Secured.aspx through
 * Session["id"] plus a flag, and all others are handled here.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.IO;

namespace rentals
{
    public partial class user : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Profile data and the list are loaded only on the first request. Later handlers rely
            // on the userid label still holding the ID.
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
                    // The user_details ID placed in userid is the value view and upload_Click use
                    // as document.user_id.
                    userid.Text = dr["ID"].ToString();
                    dob.Text = dr["dob"].ToString();
                    gender.Text = dr["gender"].ToString();
                    email.Text = dr["email"].ToString();
                }
                con.Close();
                // view runs after this connection closes, because it opens its own and needs
                // userid already set.
                view();
            }
            // Page_Load runs before click handlers, so clearing Label1 here removes the previous
            // message, and any handler can then set a new one.
            Label1.Text = "";
        }

        /// <summary>
        /// Binds the user's document rows straight from a reader into GridView1. The grid's row
        /// count after binding decides whether the grid or the "No Files Stored!" label is shown.
        /// </summary>
        protected void view()
        {
            GridView1.Visible = true;

            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString);
            con.Open();

            SqlCommand cmd = new SqlCommand("SELECT * FROM document WHERE user_id = @userid", con);
            cmd.Parameters.AddWithValue("@userid", userid.Text);

            SqlDataReader dr = cmd.ExecuteReader();
            // A data reader can be read only once, forward-only, and DataBind consumes it here.
            GridView1.DataSource = dr;
            GridView1.DataBind();
            if (GridView1.Rows.Count == 0)
            {
                GridView1.Visible = false;
                Label2.Visible = true;
                Label2.Text = "No Files Stored!";
            }else
            {
                GridView1.Visible = true;
                Label2.Visible = false;
            }
            con.Close();
        }

        protected void upload_Click(object sender, EventArgs e)
        {
            // Path.GetFileName keeps only the name part, so a posted "C:\docs\lease.pdf" becomes
            // "lease.pdf", and its extension is ".pdf".
            string FileName = FileUpload1.PostedFile.FileName;
            string filename = Path.GetFileName(FileName);
            string ext = Path.GetExtension(filename);
            string type = string.Empty;

            // With no file chosen, the handler stops before view, so the list is not rebound.
            if (!FileUpload1.HasFile)
            {
                Label1.Text = "Please Select File";
                return;
            }

            if (FileUpload1.HasFile)
            {
                try
                {
                    //check file type
                    if(ext.ToLower() == ".pdf")
                    {
                        type = "application/pdf";
                    }
                    //check the file extension
                    if (type != String.Empty)
                    {
                        Stream fs = FileUpload1.PostedFile.InputStream;
                        BinaryReader br = new BinaryReader(fs);
                        // The whole upload is read into memory at once, using the stream length
                        // cast to Int32 as the byte count.
                        Byte[] bytes = br.ReadBytes((Int32)fs.Length);

                        using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
                        {
                            con.Open();

                            SqlCommand cmd = new SqlCommand("insert into document (user_id, file_name, type, protection, data) values (@userid, @Name, @type, @protection, @Data)", con);
                            cmd.Parameters.AddWithValue("@userid", userid.Text);
                            // The name and type are typed as VarChar and the data as Binary.
                            // userid and protection go through AddWithValue, which takes its type
                            // from the value.
                            cmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = filename;
                            cmd.Parameters.Add("@type", SqlDbType.VarChar).Value = type;
                            // The selected radio value becomes the protection column that the
                            // click handlers compare with "Secured". If nothing is selected,
                            // SelectedItem is null, and the exception is caught below.
                            cmd.Parameters.AddWithValue("@protection", RadioButtonList1.SelectedItem.Value);
                            cmd.Parameters.Add("@Data", SqlDbType.Binary).Value = bytes;
                            cmd.ExecuteNonQuery();
                        }
                        Label1.ForeColor = System.Drawing.Color.Green;
                        Label1.Text = "File Uploaded Successfully";
                        
                    }
                    else
                    {
                        Label1.ForeColor = System.Drawing.Color.Red;
                        Label1.Text = "Select Only PDF Files ";
                    }
                }
                catch(Exception ex)
                {
                    // The error text is shown in whatever colour Label1 last had, because the
                    // colour is not set on this path.
                    Label1.Text = "Error: " + ex.Message;
                }
                // The list is rebound after every attempt that had a file, whether it succeeded or
                // not.
                view();
            }
        }

        /// <summary>
        /// The clicked LinkButton's CommandArgument carries the document Id.
        /// </summary>
        protected void download_OnClick(object sender, EventArgs e)
        {
            int id = Convert.ToInt32((sender as LinkButton).CommandArgument);

            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
            {
                con.Open();

                SqlCommand cmd = new SqlCommand("SELECT protection FROM document WHERE Id = @id", con);
                cmd.Parameters.AddWithValue("@id", id);
                cmd.ExecuteNonQuery();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                // Only the exact text "Secured" goes through the password page; any other
                // protection value downloads at once.
                if(dt.Rows[0]["protection"].ToString() == "Secured")
                {
                    // Secured.aspx reads Session["id"] and this flag after the profile password is
                    // confirmed.
                    Session["download"] = "download";
                    Session["id"] = id;
                    Response.Redirect("Secured.aspx");
                }
                else
                {
                    SqlCommand cmd1 = new SqlCommand("SELECT * FROM document WHERE Id = @id", con);
                    cmd1.Parameters.AddWithValue("@id", id);
                    SqlDataReader dr = cmd1.ExecuteReader();
                    if (dr.Read())
                    {
                        // This builds the same attachment response Secured.aspx uses: a cleared,
                        // buffered response with the stored content type and no caching.
                        Response.Clear();
                        Response.Buffer = true;
                        Response.ContentType = dr["type"].ToString();
                        Response.AddHeader("content-disposition", "attachment;filename=" + dr["file_name"].ToString());
                        Response.Charset = "";
                        Response.Cache.SetCacheability(HttpCacheability.NoCache);
                        Response.BinaryWrite((byte[])dr["data"]);
                        Response.End();
                    }
                }
                con.Close();
            }
        }

        /// <summary>
        /// Deletes a document, sending "Secured" ones through Secured.aspx first.
        /// </summary>
        protected void delete_OnClick(object sender, EventArgs e)
        {
            int id = Convert.ToInt32((sender as LinkButton).CommandArgument);
            
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
            {
                con.Open();

                SqlCommand cmd = new SqlCommand("SELECT protection FROM document WHERE Id = @id", con);
                cmd.Parameters.AddWithValue("@id", id);
                cmd.ExecuteNonQuery();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows[0]["protection"].ToString() == "Secured")
                {
                    Session["id"] = id;
                    // Session["id"] and the delete flag both have to be set before the redirect,
                    // since the request ends there.
                    Session["delete"] = "delete";

                    Response.Redirect("Secured.aspx");
                }
                else
                {
                    SqlCommand cmd1 = new SqlCommand("DELETE FROM document WHERE Id = @id", con);
                    cmd1.Parameters.AddWithValue("@id", id);
                    cmd1.ExecuteNonQuery();
                    // The connection is closed before view runs, and view opens its own connection
                    // to rebind the list without the removed row.
                    con.Close();
                    view();
                }
            }
        }

        /// <summary>
        /// Opens a document in the browser, sending "Secured" ones through Secured.aspx first.
        /// </summary>
        protected void view_OnClick(object sender, EventArgs e)
        {
            int id = Convert.ToInt32((sender as LinkButton).CommandArgument);

            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["rentals"].ConnectionString))
            {
                con.Open();

                SqlCommand cmd = new SqlCommand("SELECT protection FROM document WHERE Id = @id", con);
                cmd.Parameters.AddWithValue("@id", id);
                cmd.ExecuteNonQuery();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows[0]["protection"].ToString() == "Secured")
                {
                    Session["id"] = id;
                    Session["view"] = "view";
                    Response.Redirect("Secured.aspx");
                }
                else
                {
                    SqlCommand cmd1 = new SqlCommand("SELECT * FROM document WHERE Id = @id", con);
                    cmd1.Parameters.AddWithValue("@id", id);
                    cmd1.ExecuteNonQuery();
                    SqlDataAdapter da1 = new SqlDataAdapter(cmd1);
                    DataTable dt1 = new DataTable();
                    da1.Fill(dt1);
                    // The row is loaded into a DataTable so the bytes and file name can be read
                    // after the adapter finishes.
                    byte[] bytes = (byte[])dt1.Rows[0]["data"];
                    string fileName = dt1.Rows[0]["file_name"].ToString();

                    try
                    {
                        // Write the file to the working directory
                        using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
                        {
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }

                    // Send the file to the user's browser to open
                    Response.ContentType = "application/pdf";
                    // The content type is fixed to PDF, which matches the only type upload_Click
                    // accepts.
                    Response.AppendHeader("Content-Disposition", "inline; filename=" + fileName);
                    Response.BinaryWrite(bytes);
                    Response.End();
                }
                // Both branches end the request through Redirect or Response.End, so disposing the
                // connection is left to the using block.
                con.Close();
            }
        }
    }
}
