<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="registeration.aspx.cs" Inherits="rentals.registeration" %>
<!DOCTYPE html>
<html>
<head><title>Register</title></head>
<body>
    <form id="form1" runat="server">
        Name: <asp:TextBox ID="name" runat="server" />
        <asp:RequiredFieldValidator ID="name1" runat="server" ControlToValidate="name" ErrorMessage="Required" /><br />
        Date of Birth: <asp:TextBox ID="date" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date" ErrorMessage="Required" /><br />
        Gender: <asp:DropDownList ID="gender" runat="server">
            <asp:ListItem>Male</asp:ListItem>
            <asp:ListItem>Female</asp:ListItem>
        </asp:DropDownList>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="gender" ErrorMessage="Required" /><br />
        Username: <asp:TextBox ID="username" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="username" ErrorMessage="Required" /><br />
        Password: <asp:TextBox ID="p1" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="p1" ErrorMessage="Required" /><br />
        Confirm Password: <asp:TextBox ID="p2" runat="server" TextMode="Password" /><br />
        <asp:Button ID="login" runat="server" Text="Sign In" PostBackUrl="Main.aspx" CausesValidation="false" />
        <asp:Button ID="register" runat="server" Text="Register" OnClick="register_Click" /><br />
        <asp:Label ID="Label1" runat="server" />
    </form>
</body>
</html>
