<%@ Page Language="C#" MasterPageFile="~/master.master" Inherits="Automaton.Web.Dashboard.Source" Title="Automaton - Source" %>
<asp:Content ContentPlaceHolderID="contentMain" runat="server">
    <h1><asp:Label ID="lblSourcePath" runat="server" /></h1>
    <div class="source"><asp:Label ID="lblSource" runat="server" /></div>
</asp:Content>
