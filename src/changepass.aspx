<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="changepass.aspx.cs" Inherits="rentals.changepass" %>
<!DOCTYPE html>
<html>
<head><title>Change Password</title></head>
<body>
    <form id="form1" runat="server">
        Username: <asp:Label ID="username" runat="server" /><br />
        Old Password: <asp:TextBox ID="oldpsw" runat="server" TextMode="Password" /><br />
        New Password: <asp:TextBox ID="newpsw" runat="server" TextMode="Password" /><br />
        Confirm New Password: <asp:TextBox ID="newpsw1" runat="server" TextMode="Password" /><br />
        <asp:Button ID="Button3" runat="server" Text="Back" PostBackUrl="profile.aspx" CausesValidation="false" />
        <asp:Button ID="Button2" runat="server" Text="Change" OnClick="Button2_Click" /><br />
        <asp:Label ID="Label1" runat="server" />
    </form>
</body>
</html>
