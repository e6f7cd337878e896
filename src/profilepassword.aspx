<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="profilepassword.aspx.cs" Inherits="rentals.profilepassword" %>
<!DOCTYPE html>
<html>
<head><title>Profile Password</title></head>
<body>
    <form id="form1" runat="server">
        Profile Password: <asp:TextBox ID="p1" runat="server" TextMode="Password" /><br />
        Confirm Profile Password: <asp:TextBox ID="p2" runat="server" TextMode="Password" /><br />
        <asp:Button ID="confirm" runat="server" Text="Confirm" OnClick="confirm_Click" /><br />
        <asp:Label ID="Label1" runat="server" />
    </form>
</body>
</html>
