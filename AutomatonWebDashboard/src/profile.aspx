<%@ Page Language="C#" MasterPageFile="~/master.master" Inherits="Automaton.Web.Dashboard.ProfilePage" Title="Automaton - Profile" %>
<asp:Content ContentPlaceHolderID="contentMain" runat="server">
    <asp:Literal ID="literalCulture" runat="server" Text="<%$ Resources:Strings, Culture %>" />:
    <asp:DropDownList ID="listCulture" runat="server" AutoPostBack="true" OnSelectedIndexChanged="listCulture_SelectedIndexChanged">
        <asp:ListItem Value="">(server default)</asp:ListItem>
        <asp:ListItem Value="en-US">English (United States)</asp:ListItem>
        <asp:ListItem Value="en-GB">English (United Kingdom)</asp:ListItem>
        <asp:ListItem Value="de-DE">Deutsch (Deutschland)</asp:ListItem>
        <asp:ListItem Value="fr-FR">Français (France)</asp:ListItem>
        <asp:ListItem Value="nl-NL">Nederlands (Nederland)</asp:ListItem>
    </asp:DropDownList>
</asp:Content>
