<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="user.aspx.cs" Inherits="rentals.user" %>
<!DOCTYPE html>
<html>
<head><title>Dashboard</title></head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:Image ID="Image1" runat="server" AlternateText="Profile" /><br />
        Name: <asp:Label ID="name" runat="server" /><br />
        ID: <asp:Label ID="userid" runat="server" /><br />
        Date of Birth: <asp:Label ID="dob" runat="server" /><br />
        Gender: <asp:Label ID="gender" runat="server" /><br />
        Email: <asp:Label ID="email" runat="server" /><br />
        <asp:Button ID="edit" runat="server" Text="Edit Profile" PostBackUrl="profile.aspx" CausesValidation="false" />
        <asp:Button ID="Button1" runat="server" Text="Change Profile Password" PostBackUrl="changeprofilepass.aspx" CausesValidation="false" /><br />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="file_name" HeaderText="File Name" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="view" runat="server" Text="View" CommandArgument='<%# Eval("Id") %>' OnClick="view_OnClick" />
                        <asp:LinkButton ID="download" runat="server" Text="Download" CommandArgument='<%# Eval("Id") %>' OnClick="download_OnClick" />
                        <asp:LinkButton ID="delete" runat="server" Text="Delete" CommandArgument='<%# Eval("Id") %>' OnClick="delete_OnClick" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:RadioButtonList ID="RadioButtonList1" runat="server">
            <asp:ListItem>Secured</asp:ListItem>
            <asp:ListItem>Not Secured</asp:ListItem>
        </asp:RadioButtonList>
        <asp:Button ID="upload" runat="server" Text="Upload" OnClick="upload_Click" /><br />
        <asp:Label ID="Label1" runat="server" /><br />
        <asp:Label ID="Label2" runat="server" />
    </form>
</body>
</html>
