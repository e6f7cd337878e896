<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="profile.aspx.cs" Inherits="rentals.profile" %>
<!DOCTYPE html>
<html>
<head><title>Edit Profile</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Image ID="Image1" runat="server" AlternateText="Profile" /><br />
        ID: <asp:Label ID="userid" runat="server" /><br />
        Name: <asp:TextBox ID="name" runat="server" /><br />
        Date of Birth: <asp:TextBox ID="dob" runat="server" /><br />
        Gender: <asp:DropDownList ID="gender" runat="server">
            <asp:ListItem>Male</asp:ListItem>
            <asp:ListItem>Female</asp:ListItem>
        </asp:DropDownList><br />
        Email: <asp:TextBox ID="email" runat="server" /><br />
        <asp:Button ID="Button2" runat="server" Text="Back" PostBackUrl="user.aspx" CausesValidation="false" />
        <asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" /><br />
        <asp:Label ID="Label1" runat="server" /><br />
        <asp:Button ID="Button3" runat="server" Text="Change Password" PostBackUrl="changepass.aspx" CausesValidation="false" />
    </form>
</body>
</html>
