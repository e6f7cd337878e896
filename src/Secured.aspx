<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Secured.aspx.cs" Inherits="rentals.Secured" %>
<!DOCTYPE html>
<html>
<head><title>Secured Document</title></head>
<body>
    <form id="form1" runat="server">
        Profile Password: <asp:TextBox ID="password" runat="server" TextMode="Password" OnTextChanged="password_TextChanged" /><br />
        <asp:Button ID="cancel" runat="server" Text="Cancel" PostBackUrl="user.aspx" CausesValidation="false" />
        <asp:Button ID="confirm" runat="server" Text="Confirm" OnClick="confirm_Click" /><br />
        <asp:Label ID="Label1" runat="server" />
    </form>
</body>
</html>
