<%@ Page Language="C#" MasterPageFile="~/admin/MasterPage.master" Inherits="Automaton.Web.Dashboard.Admin.Wizard" Title="Automaton - Setup Wizard" %>
<asp:Content ContentPlaceHolderID="contentMain" runat="server">
    <h1>Setup Wizard</h1>
    <asp:MultiView ID="MultiView1" runat="server" ActiveViewIndex="0">
        <asp:View ID="View1" runat="server">
            <h2>Team Foundation Server</h2>
            <table>
                <tr><td>Server:</td><td><asp:TextBox ID="txtServer" runat="server" /></td></tr>
                <tr><td>User Name:</td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
                <tr><td>Password:</td><td><automaton:PasswordTextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
                <tr><td>Domain:</td><td><asp:TextBox ID="txtDomain" runat="server" /></td></tr>
            </table>
        </asp:View>
        <asp:View ID="View2" runat="server">
            <h2>Messenger</h2>
            <table>
                <tr><td>Account:</td><td><asp:TextBox ID="txtMessengerAccount" runat="server" /></td></tr>
                <tr><td>Password:</td><td><automaton:PasswordTextBox ID="txtMessengerPassword" runat="server" TextMode="Password" /></td></tr>
            </table>
        </asp:View>
        <asp:View ID="View3" runat="server">
            <h2>Summary</h2>
            <asp:Panel ID="Panel1" runat="server">
                <ul>
                    <li id="listSettings" runat="server">Connection
                        <ul id="listSettingsDetails" runat="server">
                            <li>Server: <asp:Label ID="lblServer" runat="server" /></li>
                            <li>User Name: <asp:Label ID="lblUserName" runat="server" /></li>
                            <li>Domain: <asp:Label ID="lblDomain" runat="server" /></li>
                        </ul>
                    </li>
                    <li id="listMessenger" runat="server">Messenger
                        <ul id="listMessengerDetails" runat="server">
                            <li>Account: <asp:Label ID="lblMessengerAccount" runat="server" /></li>
                        </ul>
                    </li>
                </ul>
            </asp:Panel>
        </asp:View>
        <asp:View ID="View4" runat="server">
            <h2>Finished</h2>
            <p>The configuration is saved and the events are subscribed. <a href="../default.aspx">Open the dashboard</a>.</p>
        </asp:View>
    </asp:MultiView>
    <asp:Label ID="lblMessage" runat="server" CssClass="error" />
    <asp:Button ID="btnBack" runat="server" Text="Back" Enabled="false" OnClick="btnBack_Click" />
    <asp:Button ID="btnNext" runat="server" Text="Next" OnClick="btnNext_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</asp:Content>
