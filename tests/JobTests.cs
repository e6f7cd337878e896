/*
 * Drives the site through Browser as a user would, with fresh browsers and new random usernames,
 * so the tests share one database without clashing on names. The helpers chain the site's own
 * steps: RegisterUser ends on the profile password page, SignedIn confirms a profile password
 * there and then signs in, and Upload posts a file with its protection choice from user.aspx.
 * Stored reads the served SQLite file straight from disk, so a test can check that a password is
 * not kept as typed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using Xunit;

namespace rentals.Tests
{
    // One test for each job of the site, then the checks that each page makes,
    // against the site and SQL Server stand-in that `./run.sh test` starts on a fresh database.
    public class JobTests
    {
        /// <summary>
        /// xUnit runs the tests of one class one after another by default, so this one Random,
        /// which is not thread-safe, is shared without a lock.
        /// </summary>
        static readonly Random random = new Random();

        static string NewUsername()
        {
            // A GUID's 32 hex digits cut to 12 after "u", such as "u0f3a9c2b7d41", make a clash
            // with an earlier run's name very unlikely, so registration does not meet "Username
            // Unavailable!" by chance.
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        static byte[] Pdf(int size)
        {
            // Random bytes make each file unlike the others, so a byte comparison catches a
            // mixed-up file; the 9-byte "%PDF-1.4\n" header then overwrites the start, so Pdf(100)
            // has 91 random bytes after it and a size under 9 throws.
            var data = new byte[size];
            random.NextBytes(data);
            "%PDF-1.4\n"u8.CopyTo(data);
            return data;
        }

        static string Root()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test's output folder to the folder holding run.sh; the trailing
            // '/' is trimmed because GetDirectoryName("/r/tests/bin/") gives "/r/tests/bin"
            // itself, not its parent.
            while (!File.Exists(Path.Combine(root, "run.sh")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            return root;
        }

        // What the database that `./run.sh test` serves holds in a column of the user's row.
        static string Stored(string sql, string username)
        {
            // Reads .run/test.db under that folder directly, not through the site; the $username
            // parameter uses SQLite's $ prefix, and a missing row gives null.
            using var db = new SqliteConnection("Data Source=" + Path.Combine(Root(), ".run", "test.db"));
            db.Open();
            var cmd = new SqliteCommand(sql, db);
            cmd.Parameters.AddWithValue("$username", username);
            return (string)cmd.ExecuteScalar();
        }

        static void RegisterUser(Browser b, string username, string name = "Ann Lee", string password = "pass")
        {
            b.Get("registeration.aspx");
            // Fills every registration field, with the password twice; on success the site moves
            // on to profilepassword.aspx, as Register checks.
            b.Press("register", "name", name, "date", "2001-02-03", "gender", "Female", "username", username, "p1", password, "p2", password);
        }

        static void SignInUser(Browser b, string username, string password = "pass")
        {
            // Fetching Main.aspx first gives Post the sign-in page's hidden fields, whatever page
            // the browser was on.
            b.Get("Main.aspx");
            b.Press("signin", "username", username, "psw", password);
        }

        // A registered user with the profile password "secret", signed in and on user.aspx.
        static Browser SignedIn(string username, string name = "Ann Lee")
        {
            var b = new Browser();
            RegisterUser(b, username, name);
            // Relies on RegisterUser ending on the profile password page, whose confirm button
            // takes the new password twice.
            b.Press("confirm", "p1", "secret", "p2", "secret");
            SignInUser(b, username);
            return b;
        }

        static void Upload(Browser b, string fileName, byte[] data, string protection = "Not Secured")
        {
            // Passing the file makes Post send multipart form data, with the upload button and the
            // protection choice as fields beside the file.
            b.Post(new Dictionary<string, string> { ["upload"] = "x", ["RadioButtonList1"] = protection }, fileName, data);
        }

        [Fact]
        public void Register()
        {
            var b = new Browser();
            string username = NewUsername();
            RegisterUser(b, username, "Ann Lee");
            Assert.Equal("profilepassword.aspx", b.Page);
            // Checks only that the password is not stored as typed, not the form it is stored in.
            Assert.NotEqual("pass", Stored("SELECT Password FROM users WHERE Username = $username", username));

            SignInUser(b, username);
            Assert.Equal("user.aspx", b.Page);
            Assert.Equal("Ann Lee", b.Label("name"));
        }

        [Fact]
        public void SetProfilePassword()
        {
            var b = new Browser();
            string username = NewUsername();
            RegisterUser(b, username);
            b.Press("confirm", "p1", "first", "p2", "first");
            Assert.StartsWith("Profile Password Set Successfully!", b.Label("Label1"));
            // The success page only schedules a move to Main.aspx by meta refresh, which
            // HttpClient does not follow, so the test signs in by itself next.
            Assert.Contains("content=\"3;url=Main.aspx\"", b.Html);
            Assert.NotEqual("first", Stored("SELECT profile_password FROM user_details WHERE username = $username", username));

            SignInUser(b, username);
            b.Get("changeprofilepass.aspx");
            // Changing "first" to itself is accepted only because the stored profile password
            // still checks against "first".
            b.Press("Button2", "oldpsw", "first", "newpsw", "first", "newpsw1", "first");
            Assert.Equal("Password Changed Successfully!", b.Label("Label1"));
        }

        [Fact]
        public void SignIn()
        {
            string first = NewUsername(), second = NewUsername();
            // Two users from separate browsers, so signing in as the second must pick that user's
            // own row.
            RegisterUser(new Browser(), first, "First User");
            RegisterUser(new Browser(), second, "Second User");

            var b = new Browser();
            SignInUser(b, second);
            Assert.Equal("user.aspx", b.Page);
            // Fetching user.aspx again shows that the session, kept in the cookie, still names the
            // second user.
            b.Get("user.aspx");
            Assert.Equal("Second User", b.Label("name"));
        }

        [Fact]
        public void SeeDashboard()
        {
            Browser owner = SignedIn(NewUsername(), "Owner Name");
            Upload(owner, "mine.pdf", Pdf(100));
            // Registered after the owner's upload, so this user must see none of the owner's
            // files.
            Browser other = SignedIn(NewUsername(), "Other Name");

            owner.Get("user.aspx");
            Assert.Equal("Owner Name", owner.Label("name"));
            Assert.Equal("2001-02-03", owner.Label("dob"));
            Assert.Equal("Female", owner.Label("gender"));
            // Registration sets no email, so that label is empty.
            Assert.Equal("", owner.Label("email"));
            Assert.Equal(new[] { "mine.pdf" }, owner.Files());

            Assert.NotEqual(owner.Label("userid"), other.Label("userid"));
            Assert.Empty(other.Files());
            Assert.Equal("No Files Stored!", other.Label("Label2"));
        }

        [Fact]
        public void UploadPdf()
        {
            Browser b = SignedIn(NewUsername());
            Upload(b, "secured.pdf", Pdf(20000), "Secured");
            Assert.Equal("File Uploaded Successfully", b.Label("Label1"));
            Upload(b, "open.pdf", Pdf(300), "Not Secured");
            Assert.Equal("File Uploaded Successfully", b.Label("Label1"));
            // The grid lists files in upload order, secured or not.
            Assert.Equal(new[] { "secured.pdf", "open.pdf" }, b.Files());
        }

        [Fact]
        public void DownloadDocument()
        {
            Browser b = SignedIn(NewUsername());
            byte[] secured = Pdf(20000), open = Pdf(9000);
            Upload(b, "secured.pdf", secured, "Secured");
            Upload(b, "open.pdf", open);

            // The open file downloads at once, with no password page in between.
            b.Click("open.pdf", "download");
            Assert.Equal("application/pdf", b.Response.Content.Headers.ContentType.MediaType);
            Assert.Equal("attachment", b.Response.Content.Headers.ContentDisposition.DispositionType);
            Assert.Equal("open.pdf", b.Response.Content.Headers.ContentDisposition.FileName);
            Assert.Equal(open, b.Bytes);

            // After a download Html holds the PDF bytes, so user.aspx must be fetched again before
            // Click can find the grid.
            b.Get("user.aspx");
            b.Click("secured.pdf", "download");
            Assert.Equal("Secured.aspx", b.Page);
            // The password page answers the confirm press with the file itself.
            b.Press("confirm", "password", "secret");
            Assert.Equal("secured.pdf", b.Response.Content.Headers.ContentDisposition.FileName);
            Assert.Equal(secured, b.Bytes);
        }

        [Fact]
        public void ViewDocument()
        {
            Browser b = SignedIn(NewUsername());
            // A random name, so the App_Data check below reads this run's file and not one left by
            // another test.
            string fileName = NewUsername() + ".pdf";
            byte[] secured = Pdf(5000), open = Pdf(3000);
            // A secured file uploaded before the viewed one makes the test fail if the password
            // page serves the first secured file instead of the one clicked.
            Upload(b, "other.pdf", Pdf(100), "Secured");
            Upload(b, fileName, secured, "Secured");
            Upload(b, "open.pdf", open);

            b.Click("open.pdf", "view");
            Assert.Equal("application/pdf", b.Response.Content.Headers.ContentType.MediaType);
            Assert.Equal("inline", b.Response.Content.Headers.ContentDisposition.DispositionType);
            Assert.Equal(open, b.Bytes);

            b.Get("user.aspx");

            b.Click(fileName, "view");
            Assert.Equal("Secured.aspx", b.Page);
            b.Press("confirm", "password", "secret");
            Assert.Equal("application/pdf", b.Response.Content.Headers.ContentType.MediaType);
            Assert.Equal("inline", b.Response.Content.Headers.ContentDisposition.DispositionType);
            Assert.Equal(secured, b.Bytes);
            // The secured upload is kept on disk under src/App_Data by its name, so that copy must
            // equal the uploaded bytes.
            Assert.Equal(secured, File.ReadAllBytes(Path.Combine(Root(), "src", "App_Data", fileName)));
        }

        [Fact]
        public void DeleteDocument()
        {
            Browser b = SignedIn(NewUsername());
            Upload(b, "secured.pdf", Pdf(100), "Secured");
            Upload(b, "open.pdf", Pdf(100));

            // An open file is deleted at once and the grid comes back without it.
            b.Click("open.pdf", "delete");
            Assert.Equal(new[] { "secured.pdf" }, b.Files());

            b.Click("secured.pdf", "delete");
            Assert.Equal("Secured.aspx", b.Page);
            // After the profile password the site returns to user.aspx with the grid now empty.
            b.Press("confirm", "password", "secret");
            Assert.Equal("user.aspx", b.Page);
            Assert.Empty(b.Files());
            Assert.Equal("No Files Stored!", b.Label("Label2"));
        }

        [Fact]
        public void EditProfile()
        {
            Browser b = SignedIn(NewUsername());
            b.Get("profile.aspx");
            // The dropdown preselects the gender stored at registration.
            Assert.Contains("<option selected=\"selected\" value=\"Female\">", b.Html);
            b.Press("Button1", "name", "Bo Ray", "dob", "1999-12-31", "gender", "Male", "email", "bo@example.org");
            Assert.Equal("Details Updated Successfully!", b.Label("Label1"));

            b.Get("user.aspx");
            Assert.Equal("Bo Ray", b.Label("name"));
            Assert.Equal("1999-12-31", b.Label("dob"));
            Assert.Equal("Male", b.Label("gender"));
            Assert.Equal("bo@example.org", b.Label("email"));
        }

        [Fact]
        public void ChangeSignInPassword()
        {
            string username = NewUsername();
            Browser b = SignedIn(username);
            b.Get("changepass.aspx");
            Assert.Equal(username, b.Label("username"));
            b.Press("Button2", "oldpsw", "pass", "newpsw", "renewed", "newpsw1", "renewed");
            Assert.Equal("Password Changed Successfully!", b.Label("Label1"));
            Assert.NotEqual("renewed", Stored("SELECT Password FROM users WHERE Username = $username", username));

            // The browser is still signed in; SignInUser goes back to Main.aspx, where the old
            // password is now refused.
            SignInUser(b, username, "pass");
            Assert.Equal("Invalid Username or Password!", b.Label("Label1"));
            SignInUser(b, username, "renewed");
            Assert.Equal("user.aspx", b.Page);
        }

        [Fact]
        public void ChangeProfilePassword()
        {
            string username = NewUsername();
            Browser b = SignedIn(username);
            byte[] data = Pdf(100);
            Upload(b, "secured.pdf", data, "Secured");
            b.Get("changeprofilepass.aspx");
            b.Press("Button2", "oldpsw", "secret", "newpsw", "hidden", "newpsw1", "hidden");
            Assert.Equal("Password Changed Successfully!", b.Label("Label1"));
            Assert.NotEqual("hidden", Stored("SELECT profile_password FROM user_details WHERE username = $username", username));

            b.Get("user.aspx");
            b.Click("secured.pdf", "download");
            b.Press("confirm", "password", "secret");
            // The old profile password "secret" is refused, and the next press comes from the same
            // password page.
            Assert.Equal("Incorrect Password!", b.Label("Label1"));
            b.Press("confirm", "password", "hidden");
            Assert.Equal(data, b.Bytes);
        }

        [Fact]
        public void RegisterPage_RejectsTakenUsernameAndMismatchedPasswords()
        {
            string username = NewUsername();
            RegisterUser(new Browser(), username);

            var b = new Browser();
            // The same name again, from a second browser, keeps the user on the registration page.
            RegisterUser(b, username);
            Assert.Equal("registeration.aspx", b.Page);
            Assert.Equal("Username Unavailable!", b.Label("Label1"));

            // Pressed from the error page, whose form is still the registration form.
            b.Press("register", "name", "Ann Lee", "date", "2001-02-03", "gender", "Female", "username", NewUsername(), "p1", "one", "p2", "two");
            Assert.Equal("registeration.aspx", b.Page);
            Assert.Equal("Passwords Do Not Match!", b.Label("Label1"));
        }

        [Fact]
        public void ProfilePasswordPage_RejectsMismatchedPasswords()
        {
            var b = new Browser();
            RegisterUser(b, NewUsername());
            b.Press("confirm", "p1", "one", "p2", "two");
            Assert.Equal("Passwords Do Not Match!", b.Label("Label1"));
        }

        [Fact]
        public void MainPage_RejectsWrongPassword()
        {
            string username = NewUsername();
            RegisterUser(new Browser(), username);
            var b = new Browser();
            SignInUser(b, username, "wrong");
            Assert.Equal("Main.aspx", b.Page);
            Assert.Equal("Invalid Username or Password!", b.Label("Label1"));
        }

        [Fact]
        public void UserPage_RejectsMissingAndNonPdfFiles()
        {
            Browser b = SignedIn(NewUsername());
            // An empty name with no bytes still sends a multipart file part, which the page
            // reports as no file chosen.
            Upload(b, "", new byte[0]);
            Assert.Equal("Please Select File", b.Label("Label1"));
            Upload(b, "notes.txt", new byte[] { 1, 2, 3 });
            Assert.Equal("Select Only PDF Files ", b.Label("Label1"));
            // Neither refused upload left a file behind.
            Assert.Equal("No Files Stored!", b.Label("Label2"));
        }

        [Fact]
        public void SecuredPage_RejectsWrongProfilePassword()
        {
            Browser b = SignedIn(NewUsername());
            Upload(b, "secured.pdf", Pdf(100), "Secured");
            b.Click("secured.pdf", "delete");
            // The sign-in password "pass" is refused here, so the two passwords are checked apart.
            b.Press("confirm", "password", "pass");
            Assert.Equal("Incorrect Password!", b.Label("Label1"));

            b.Get("user.aspx");
            // The refused delete left the file in place.
            Assert.Equal(new[] { "secured.pdf" }, b.Files());
        }

        [Fact]
        public void ChangePassPage_RejectsWrongOldAndMismatchedNewPasswords()
        {
            string username = NewUsername();
            Browser b = SignedIn(username);
            b.Get("changepass.aspx");
            b.Press("Button2", "oldpsw", "wrong", "newpsw", "new", "newpsw1", "new");
            Assert.Equal("Incorrect Old Password", b.Label("Label1"));
            b.Press("Button2", "oldpsw", "pass", "newpsw", "one", "newpsw1", "two");
            Assert.Equal("Confirm Password Do Not Match!", b.Label("Label1"));

            // Both refused changes left the sign-in password as it was.
            SignInUser(b, username, "pass");
            Assert.Equal("user.aspx", b.Page);
        }

        [Fact]
        public void ChangeProfilePassPage_RejectsWrongOldAndMismatchedNewPasswords()
        {
            Browser b = SignedIn(NewUsername());
            b.Get("changeprofilepass.aspx");
            b.Press("Button2", "oldpsw", "wrong", "newpsw", "new", "newpsw1", "new");
            Assert.Equal("Incorrect Old Password", b.Label("Label1"));
            // With the right old password, the mismatch of the two new ones is what gets reported.
            b.Press("Button2", "oldpsw", "secret", "newpsw", "one", "newpsw1", "two");
            Assert.Equal("Confirm Password Do Not Match!", b.Label("Label1"));
        }
    }
}
