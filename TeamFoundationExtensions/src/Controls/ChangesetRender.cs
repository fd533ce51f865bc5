/*
 * Writes an HTML fragment for one changeset, chosen by the id query string and fetched through the
 * shared BuildManager's version control connection. The output is an action bar of four links
 * followed by four detail divs: source files, work items, check-in notes and policy warnings.
 * Every link id and div id is suffixed with the changeset id, so fragments for several changesets
 * can sit on one page. Each onclick calls a client-side Action function with the section name and
 * the id. Text values are HTML-encoded, and the server path in the source link is URL-encoded.
 */
using System;
using System.Web;
using System.Web.UI;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.TeamFoundation.VersionControl.Common;
using Microsoft.TeamFoundation.VersionControl.Client;

namespace TeamFoundationExtensions.Controls
{
    /// <summary>
    /// Renders the contents of a changeset
    /// </summary>
    public static class ChangesetRender
    {
        public static void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            System.Web.HttpResponse r = context.Response;

            int id;
            // TryParse leaves id at 0 for a missing or non-numeric value. The id < 1 check
            // therefore rejects bad input as well as zero and negative ids, and the response body
            // stays empty.
            int.TryParse(context.Request.QueryString["id"], out id);
            if (id < 1)
                return;

            Changeset changeset = BuildManager.Instance.VersionControl.GetChangeset(id);

            r.Write("<div class=\"actionBar\">");
            // The Source Files link starts with class actionActive. This matches its detail div,
            // the only one written with display: block, so that section is the one shown first.
            r.Write("<a class=\"actionActive\" id=\"actionSourceFiles" + id + "\" onclick=\"Action(this, 'SourceFiles', " + id + ");\"><img src=\"images/CodeFile.gif\" />Source Files</a>");
            r.Write("<a class=\"action\" id=\"actionWorkItems" + id + "\" onclick=\"Action(this, 'WorkItems', " + id + ");\"><img src=\"images/WorkItems.png\" />Work Items</a>");
            r.Write("<a class=\"action\" id=\"actionCheckInNotes" + id + "\" onclick=\"Action(this, 'CheckInNotes', " + id + ");\"><img src=\"images/CheckInNotes.png\" />Check-in Notes</a>");
            r.Write("<a class=\"action\" id=\"actionPolicyWarnings" + id + "\" onclick=\"Action(this, 'PolicyWarnings', " + id + ");\"><img src=\"images/Warning.gif\" /> Policy Warnings</a>");
            r.Write("</div>");

            // Source Files
            r.Write("<div id=\"actionSourceFilesDetails" + id + "\" class=\"actionDetails\" style=\"display: block;\">");
            r.Write("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\" class=\"actionTable\">");
            r.Write("<tr><th>Name</th><th>Change</th><th>Folder</th></tr>");
            // Each change in the changeset produces one row with its file name, change type and
            // folder. For example, $/Proj/src/Main.cs gives the name Main.cs and the folder
            // $/Proj/src.
            foreach (Microsoft.TeamFoundation.VersionControl.Client.Change change in changeset.Changes)
            {
                string serverFile = change.Item.ServerItem;
                string fileName = VersionControlPath.GetFileName(serverFile);
                string fileFolder = VersionControlPath.GetFolderName(serverFile);

                r.Write("<tr>");

                string extension = VersionControlPath.GetExtension(serverFile);
                // Only paths with an extension get a link to source.aspx. A path such as
                // $/Proj/src has no extension, so its name is written as plain text instead.
                if (extension.Length > 0)
                    r.Write("<td><a href=\"source.aspx?path=" + HttpUtility.UrlEncode(change.Item.ServerItem) + "\">" + HttpUtility.HtmlEncode(fileName) + "</a></td>");
                else
                    r.Write("<td>" + HttpUtility.HtmlEncode(fileName) + "</td>");

                r.Write("<td>" + HttpUtility.HtmlEncode(change.ChangeType.ToString()) + "</td>");
                r.Write("<td>" + HttpUtility.HtmlEncode(fileFolder) + "</td>");
                r.Write("</tr>");
            }
            r.Write("</table>");
            r.Write("</div>");

            // Work Items
            r.Write("<div id=\"actionWorkItemsDetails" + id + "\" class=\"actionDetails\">");
            r.Write("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\" class=\"actionTable\">");
            r.Write("<tr><th>Work Item Type</th><th>ID</th><th>Title</th><th>State</th></tr>");
            // Each associated work item produces one row. Id is an int and is written as is, while
            // the type name, title and state are HTML-encoded.
            foreach (WorkItem workItem in changeset.WorkItems)
            {
                r.Write("<tr>");
                r.Write("<td>" + HttpUtility.HtmlEncode(workItem.Type.Name) + "</td>");
                r.Write("<td>" + workItem.Id + "</td>");
                r.Write("<td>" + HttpUtility.HtmlEncode(workItem.Title) + "</td>");
                r.Write("<td>" + HttpUtility.HtmlEncode(workItem.State) + "</td>");
                r.Write("</tr>");
            }
            r.Write("</table>");
            r.Write("</div>");
            
            // Checkin Notes
            r.Write("<div id=\"actionCheckInNotesDetails" + id + "\" class=\"actionDetails\">");
            // Each check-in note field is written as a bold name line followed by its value line.
            foreach (CheckinNoteFieldValue note in changeset.CheckinNote.Values)
            {
                r.Write("<strong>" + HttpUtility.HtmlEncode(note.Name) + "</strong><br />");
                r.Write(HttpUtility.HtmlEncode(note.Value) + "<br />");
            }
            r.Write("</div>");

            // Policy Warnings
            r.Write("<div id=\"actionPolicyWarningsDetails" + id + "\" class=\"actionDetails\">");
            // The override comment is written before the failure table. The table has no header
            // row and holds one row per policy failure message.
            r.Write("<strong>Override reason:</strong><br />" + HttpUtility.HtmlEncode(changeset.PolicyOverride.Comment) + "<br />");
            r.Write("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\" class=\"actionTable\">");
            foreach (PolicyFailureInfo policy in changeset.PolicyOverride.PolicyFailures)
            {
                r.Write("<tr><td>");
                r.Write(HttpUtility.HtmlEncode(policy.Message));
                r.Write("</td></tr>");
            }
            r.Write("</table>");
            r.Write("</div>");
        }
    }
}
