<%@ Page Language="C#" MasterPageFile="~/master.master" Inherits="Automaton.Web.Dashboard.BuildDetails" Title="Automaton - Build Details" %>
<asp:Content ContentPlaceHolderID="contentMain" runat="server">
    <asp:FormView ID="formViewBuildData" runat="server">
        <ItemTemplate>
            <h1><%# Eval("BuildNumber") %></h1>
            <table>
                <tr><td>Team Project:</td><td><%# Eval("TeamProject") %></td></tr>
                <tr><td>Build Type:</td><td><%# Eval("BuildType") %></td></tr>
                <tr><td>Status:</td><td><%# Eval("BuildStatus") %></td></tr>
                <tr><td>Quality:</td><td><%# Eval("BuildQuality") %></td></tr>
                <tr><td>Build Machine:</td><td><%# Eval("BuildMachine") %></td></tr>
                <tr><td>Requested By:</td><td><%# Eval("RequestedBy") %></td></tr>
                <tr><td>Started:</td><td><%# Eval("StartTime") %></td></tr>
                <tr><td>Finished:</td><td><%# Eval("FinishTime") %></td></tr>
                <tr><td>Drop Location:</td><td><%# Eval("DropLocation") %></td></tr>
                <tr><td>Log:</td><td><%# Eval("LogLocation") %></td></tr>
            </table>
        </ItemTemplate>
    </asp:FormView>
    <h2>Changesets</h2>
    <asp:Repeater ID="listChangeSets" runat="server">
        <HeaderTemplate><table class="list"><tr><th>Changeset</th><th>Checked In By</th><th>Comment</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><a href="changes.aspx?id=<%# Eval("ChangeSetId") %>"><%# Eval("ChangeSetId") %></a></td><td><%# Eval("CheckedInBy") %></td><td><%# Eval("Comment") %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
    <h2>Work Items</h2>
    <asp:Repeater ID="listWorkItems" runat="server">
        <HeaderTemplate><table class="list"><tr><th>ID</th><th>Type</th><th>Title</th><th>Status</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("WorkItemId") %></td><td><%# Eval("Type") %></td><td><%# Eval("Title") %></td><td><%# Eval("Status") %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
    <h2>Test Results</h2>
    <asp:Repeater ID="listTestResults" runat="server">
        <HeaderTemplate><table class="list"><tr><th>Run</th><th>Total</th><th>Passed</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("RunId") %></td><td><%# Eval("TotalTests") %></td><td><%# Eval("PassedTests") %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
    <h2>Code Coverage</h2>
    <asp:Repeater ID="listCodeCoverage" runat="server">
        <HeaderTemplate><table class="list"><tr><th>Module</th><th>Blocks Covered</th><th>Blocks Not Covered</th><th>Not Covered</th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("Name") %></td><td><%# Eval("BlocksCovered") %></td><td><%# Eval("BlocksNotCovered") %></td><td><%# CalculatePercentage(Eval("BlocksCovered"), Eval("BlocksNotCovered")) %></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:Content>
