<%@ Page Language="C#" MasterPageFile="~/master.master" Inherits="Automaton.Web.Dashboard.Default" Title="Automaton - Builds" %>
<asp:Content ContentPlaceHolderID="contentMain" runat="server">
    <tfe:RepeaterList ID="buildsList" runat="server" OnItemDataBound="buildsList_ItemDataBound" OnEditCommand="buildsList_EditCommand" OnUpdateCommand="buildsList_UpdateCommand" OnCancelCommand="buildsList_CancelCommand">
        <HeaderTemplate>
            <table class="list">
                <tr><th></th><th><asp:Literal ID="literalBuildType" runat="server" Text="<%$ Resources:Strings, BuildType %>" /></th><th>Activity</th><th>Last Status</th><th>Started</th><th>Finished</th><th>Label</th><th></th></tr>
        </HeaderTemplate>
        <ItemTemplate>
                <tr>
                    <td><asp:HyperLink ID="linkOperation" runat="server" /> <a id="build<%# Container.ItemIndex %>" href="#" onclick="ViewBuild(this, <%# Container.ItemIndex %>, '<%# Server.UrlEncode((string)Eval("BuildType.ServerPath")) %>'); return false;">+</a></td>
                    <td><a href="build.aspx?path=<%# Server.UrlEncode((string)Eval("BuildType.ServerPath")) %>"><%# Eval("BuildType.TeamProject") %> / <%# Eval("BuildType.Name") %></a></td>
                    <td><%# Eval("BuildActivity") %></td>
                    <td><%# Eval("BuildStatus") %></td>
                    <td><%# Eval("BuildStart") %></td>
                    <td><%# Eval("BuildFinish") %></td>
                    <td><%# Eval("Label") %></td>
                    <td><asp:LinkButton ID="linkEdit" runat="server" CommandName="Edit" Text="Edit" /></td>
                </tr>
        </ItemTemplate>
        <EditItemTemplate>
                <tr>
                    <td><asp:HyperLink ID="linkOperation" runat="server" /></td>
                    <td colspan="6"><asp:TextBox ID="BuildName" runat="server" Text='<%# Eval("BuildType.Name") %>' /></td>
                    <td><asp:LinkButton ID="linkUpdate" runat="server" CommandName="Update" Text="Update" /> <asp:LinkButton ID="linkCancel" runat="server" CommandName="Cancel" Text="Cancel" /></td>
                </tr>
        </EditItemTemplate>
        <FooterTemplate>
            </table>
        </FooterTemplate>
    </tfe:RepeaterList>
</asp:Content>
