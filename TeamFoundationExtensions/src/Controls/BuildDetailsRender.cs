/*
 * Writes an HTML fragment to the response for one team build, which it looks up through
 * BuildManager by the path in the query string. The fragment has a two-tab action bar, then a
 * details table built from the build type, label and owner. Last comes a tasks panel whose links
 * toggle work item creation on build error and continuous integration. Every element id ends with
 * the request's id, which keeps the ids of separate panels on one page apart.
 */
using System;
using System.Web;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.Build.Common;

namespace TeamFoundationExtensions.Controls
{
    /// <summary>
    /// Renders the details panel of a build type
    /// </summary>
    public static class BuildDetailsRender
    {
        public static void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            HttpResponse response = context.Response;

            int id;

            // TryParse leaves id at 0 when the parameter is missing or not a number, so only a
            // literal -1 ends the request at the check below, and 0 goes on.
            int.TryParse(context.Request.QueryString["id"], out id);

            if (id == -1)
            {
                return;
            }

            // An absent or empty path writes nothing and leaves an empty text/plain response.
            string buildPath = context.Request.QueryString["path"];

            if (String.IsNullOrEmpty(buildPath))
            {
                return;
            }

            // The query-string path is the key for the lookup, and every value written below comes
            // from this object and its BuildType.
            TeamBuild build = BuildManager.Instance.Builds.GetTeamBuild(buildPath);

            response.Write("<div class=\"actionBar\">");
            // Tabs and panels share one naming scheme: for id 7, tab actionBuild7 pairs with div
            // actionBuildDetails7, and actionTasks7 pairs with actionTasksDetails7.
            response.Write("<a class=\"actionActive\" id=\"actionBuild" + id + "\" onclick=\"Action(this, 'Build', " + id + ");\"><img src=\"images/CodeFile.gif\" />Details</a>");
            response.Write("<a class=\"action\" id=\"actionTasks" + id + "\" onclick=\"Action(this, 'Tasks', " + id + ");\"><img src=\"images/WorkItems.png\" />Tasks</a>");
            response.Write("</div>");

            // Only this panel gets an inline display: block, and the tasks panel relies on its
            // class alone.
            response.Write("<div id=\"actionBuildDetails" + id + "\" class=\"actionDetails\" style=\"display: block;\">");
            response.Write("<table>");
            response.Write("<tr>");
            response.Write("<td>Directory:</td>");
            // Build type text is HTML-encoded before it is written, so characters such as < or &
            // appear literally and are not read as markup.
            response.Write("<td>" + HttpUtility.HtmlEncode(build.BuildType.BuildDirectoryPath) + "</td>");
            response.Write("</tr>");
            response.Write("<tr>");
            response.Write("<td>Drop Path:</td>");
            // The drop location appears twice: attribute-encoded inside href and HTML-encoded as
            // the link text.
            response.Write("<td><a href=\"" + HttpUtility.HtmlAttributeEncode(build.BuildType.DropLocation) + "\">" + HttpUtility.HtmlEncode(build.BuildType.DropLocation) + "</a></td>");
            response.Write("</tr>");
            response.Write("<tr>");
            response.Write("<td>Description:</td>");
            response.Write("<td>" + HttpUtility.HtmlEncode(build.BuildType.Description) + "</td>");
            response.Write("</tr>");
            response.Write("<tr>");
            response.Write("<td valign=\"top\">Solution(s):</td>");
            response.Write("<td>");
            // Each solution gets its own line, and an empty collection leaves the cell blank.
            foreach (string solution in build.BuildType.ProjectSolution)
            {
                response.Write(HttpUtility.HtmlEncode(solution));
                response.Write("<br />");
            }
            response.Write("</td>");
            response.Write("</tr>");
            response.Write("<tr>");
            response.Write("<td>Label:</td>");
            response.Write("<td>" + HttpUtility.HtmlEncode(build.Label) + "</td>");
            response.Write("</tr>");
            response.Write("<tr>");
            response.Write("<td>Owner:</td>");
            response.Write("<td>" + HttpUtility.HtmlEncode(build.OwnerName) + "</td>");
            response.Write("</tr>");
            response.Write("<tr>");
            response.Write("<td>Server File:</td>");
            response.Write("<td>" + HttpUtility.HtmlEncode(build.BuildType.ServerPath) + "</td>");
            response.Write("</tr>");
            response.Write("</tr>");
            response.Write("</table>");
            response.Write("</div>");

            response.Write("<div id=\"actionTasksDetails" + id + "\" class=\"actionDetails\">");
            // The label offers the opposite of the current setting: when creation is skipped it
            // offers Enable, otherwise Disable. Both branches make the same Task call, whose first
            // argument is the enum name WorkItemGeneration, followed by the URL-encoded server
            // path.
            if (build.BuildType.SkipWorkItemCreation)
            {
                response.Write("<a href=\"#\" onclick=\"Task('" + Action.WorkItemGeneration + "', '" + context.Server.UrlEncode(build.BuildType.ServerPath) + "', this);\">Enable Work Item on Build Error</a><br />");
            }
            else
            {
                response.Write("<a href=\"#\" onclick=\"Task('" + Action.WorkItemGeneration + "', '" + context.Server.UrlEncode(build.BuildType.ServerPath) + "', this);\">Disable Work Item on Build Error</a><br />");
            }

            // A null ignore list counts as not ignored, so Disable is offered. Membership is
            // tested with the query-string path, while the link passes the build type's
            // ServerPath.
            if (BuildManager.Instance.ManagerState.IgnoredTeamProjects != null && BuildManager.Instance.ManagerState.IgnoredTeamProjects.Contains(buildPath))
            {
                response.Write("<a href=\"#\" onclick=\"Task('" + Action.ContinuousIntegration + "', '" + context.Server.UrlEncode(build.BuildType.ServerPath) + "', this);\">Enable Continuous Integration</a><br />");
            }
            else
            {
                response.Write("<a href=\"#\" onclick=\"Task('" + Action.ContinuousIntegration + "', '" + context.Server.UrlEncode(build.BuildType.ServerPath) + "', this);\">Disable Continuous Integration</a><br />");
            }

            response.Write("</div>");
        }
    }
}
