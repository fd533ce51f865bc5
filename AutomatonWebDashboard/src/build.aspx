<%@ Page Language="C#" MasterPageFile="~/master.master" Inherits="Automaton.Web.Dashboard.Build" Title="Automaton - Build History" %>
<asp:Content ContentPlaceHolderID="contentMain" runat="server">
    <h1><asp:Literal ID="literalTitle" runat="server" Text="<%$ Resources:Strings, BuildHistory %>" /></h1>
    <asp:Label ID="lblError" runat="server" CssClass="error" Visible="false" />
    <asp:DropDownList ID="listBuilds" runat="server" AutoPostBack="true" OnSelectedIndexChanged="listBuilds_SelectedIndexChanged" />
    <asp:HyperLink ID="linkFeed" runat="server" Text="RSS" />
    <asp:FormView ID="formViewBuild" runat="server">
        <ItemTemplate>
            <table>
                <tr><td>Team Project:</td><td><%# Eval("BuildType.TeamProject") %></td></tr>
                <tr><td>Build Type:</td><td><%# Eval("BuildType.Name") %></td></tr>
                <tr><td>Description:</td><td><%# Eval("BuildType.Description") %></td></tr>
                <tr><td>Build Machine:</td><td><%# Eval("BuildType.BuildMachine") %></td></tr>
                <tr><td>Drop Location:</td><td><%# Eval("BuildType.DropLocation") %></td></tr>
                <tr><td valign="top">Solution(s):</td><td><%# RenderSolutions((string[])Eval("BuildType.ProjectSolution")) %></td></tr>
            </table>
        </ItemTemplate>
    </asp:FormView>
    <asp:Repeater ID="listBuildHistory" runat="server">
        <HeaderTemplate>
            <table class="list">
                <tr><th>Build</th><th>Status</th><th>Quality</th><th>Requested By</th><th>Started</th><th>Finished</th><th></th></tr>
        </HeaderTemplate>
        <ItemTemplate>
                <tr>
                    <td><a href="buildDetails.aspx?buildUri=<%# Server.UrlEncode((string)Eval("BuildUri")) %>"><%# Eval("BuildNumber") %></a></td>
                    <td><%# Eval("BuildStatus") %></td>
                    <td><%# Eval("BuildQuality") %></td>
                    <td><%# Eval("RequestedBy") %></td>
                    <td><%# Eval("StartTime") %></td>
                    <td><%# Eval("FinishTime") %></td>
                    <td><a href="build.aspx?path=<%# Server.UrlEncode(CurrentBuild.BuildType.ServerPath) %>&amp;buildUri=<%# Server.UrlEncode((string)Eval("BuildUri")) %>" onclick="if (confirm('Delete this build?')) { var form = document.forms[0]; form.action = this.href; form.submit(); } return false;">Delete</a></td>
                </tr>
        </ItemTemplate>
        <FooterTemplate>
            </table>
        </FooterTemplate>
    </asp:Repeater>
</asp:Content>
