<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Main.aspx.cs" Inherits="rentals.Main" %>
<!DOCTYPE html>
<html>
<head><title>Sign In</title></head>
<body>
    <form id="form1" runat="server">
        Username: <asp:TextBox ID="username" runat="server" />
        <asp:RequiredFieldValidator ID="name1" runat="server" ControlToValidate="username" ErrorMessage="Required" /><br />
        Password: <asp:TextBox ID="psw" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="psw" ErrorMessage="Required" /><br />
        <asp:Button ID="register" runat="server" Text="Register" PostBackUrl="registeration.aspx" CausesValidation="false" />
        <asp:Button ID="signin" runat="server" Text="Sign In" OnClick="signin_Click1" /><br />
        <asp:Label ID="Label1" runat="server" />
    </form>
</body>
</html>
