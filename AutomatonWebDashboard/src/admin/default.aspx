<%@ Page Language="C#" MasterPageFile="~/admin/MasterPage.master" Inherits="Automaton.Web.Dashboard.Admin.Default" Title="Automaton - Admin" %>
<asp:Content ContentPlaceHolderID="contentMain" runat="server">
    <h1>Administration</h1>
    <ul>
        <li><a href="wizard.aspx">Setup wizard</a>: connect to a Team Foundation Server.</li>
        <li><a href="settings.aspx">Settings</a>: events, messenger and view source.</li>
    </ul>
</asp:Content>
