<%@ Page Language="C#" MasterPageFile="~/admin/MasterPage.master" Inherits="Automaton.Web.Dashboard.Settings" Title="Automaton - Settings" %>
<asp:Content ContentPlaceHolderID="contentMain" runat="server">
    <h1>Settings</h1>
    <h2>Connection</h2>
    <table>
        <tr><td>Server:</td><td><asp:Label ID="lblServer" runat="server" /></td></tr>
        <tr><td>User Name:</td><td><asp:Label ID="lblUserName" runat="server" /></td></tr>
        <tr><td>Domain:</td><td><asp:Label ID="lblDomain" runat="server" /></td></tr>
    </table>
    <a href="wizard.aspx">Change the connection</a>
    <h2>Events</h2>
    <asp:MultiView ID="multiViewEvents" runat="server">
        <asp:View ID="viewEnable" runat="server">
            <asp:Image ID="Image2" runat="server" ImageUrl="~/images/Disabled.gif" /> Not subscribed to the server's events.
            <asp:Button ID="btnEnable" runat="server" Text="Subscribe" OnClick="btnEnable_Click" />
        </asp:View>
        <asp:View ID="viewDisable" runat="server">
            <asp:Image ID="Image1" runat="server" ImageUrl="~/images/Enabled.gif" /> Subscribed to the server's events.
            <asp:Button ID="btnDisable" runat="server" Text="Unsubscribe" OnClick="btnDisable_Click" />
        </asp:View>
    </asp:MultiView>
    <asp:Label ID="lblStatus" runat="server" />
    <h2>Messenger</h2>
    <table>
        <tr><td>Account:</td><td><asp:Label ID="lblMessengerAccount" runat="server" /></td></tr>
        <tr><td>Status:</td><td><asp:Image ID="imgStatus" runat="server" /> <asp:Label ID="lblMessengerStatus" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btnMessenger" runat="server" OnClick="btnMessenger_Click" />
    <h2>View Source</h2>
    Viewing source files is <asp:Label ID="lblViewSource" runat="server" />.
    <asp:Button ID="btnViewSource" runat="server" OnClick="btnViewSource_Click" />
</asp:Content>
