<%@ Page Language="C#" MasterPageFile="~/master.master" Inherits="Automaton.Web.Dashboard.Changes" Title="Automaton - Changes" %>
<asp:Content ContentPlaceHolderID="contentMain" runat="server">
    <asp:DropDownList ID="listProjects" runat="server" AutoPostBack="true" OnSelectedIndexChanged="listProjects_SelectedIndexChanged" />
    <table class="list">
        <tr>
            <th></th>
            <th><asp:Literal ID="Literal1" runat="server" Text="<%$ SpecificResource:Changeset %>" /></th>
            <th><asp:Literal ID="Literal2" runat="server" Text="<%$ SpecificResource:Owner %>" /></th>
            <th><asp:Literal ID="Literal3" runat="server" Text="<%$ SpecificResource:Date %>" /></th>
            <th><asp:Literal ID="Literal4" runat="server" Text="<%$ SpecificResource:Comment %>" /></th>
        </tr>
        <asp:Repeater ID="changeList" runat="server">
            <ItemTemplate>
                <tr>
                    <td><a id="expand<%# Eval("ChangesetId") %>" href="#" onclick="ViewDetails(this); return false;">+</a></td>
                    <td><%# Eval("ChangesetId") %></td>
                    <td><%# RemoveDomainName(Eval("Owner")) %></td>
                    <td><%# Eval("CreationDate") %></td>
                    <td><%# Eval("Comment") %></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
</asp:Content>
