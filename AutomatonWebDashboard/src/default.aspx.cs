/*
 * Lists the builds held by the shared BuildManager instance and lets the user start or stop one
 * from the list. Each rendered row links back to default.aspx with the build's server path in the
 * query string, adding stop=true when that build is running. When Utility.CurrentTeamBuildPath
 * names a known build, the load handler stops or starts it and redirects to the bare page. The
 * list is bound on the first request and rebound after each edit, cancel or update command, which
 * move the selected row.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.VersionControl.Client;
using Microsoft.TeamFoundation.VersionControl.Common;
using System.Web.UI;
using System.Web.UI.WebControls;
using TeamFoundationExtensions;
using TeamFoundationExtensions.Controls;

namespace Automaton.Web.Dashboard
{
    public class Default : Page
    {
        protected RepeaterList buildsList;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // not connected to TFS
            if (BuildManager.Instance.Server == null)
            {
                // Returning here skips both the build action and the list binding.
                return;
            }

            // stopping build?
            bool stop = !string.IsNullOrEmpty(Request.QueryString["stop"]);

            // stop is true for any non-empty stop value, so "stop=false" also stops the build.
            if (!string.IsNullOrEmpty(Utility.CurrentTeamBuildPath))
            {
                TeamBuild team = BuildManager.Instance.GetBuild(Utility.CurrentTeamBuildPath);

                // With no matching build, nothing runs and no redirect happens, so the list is
                // bound below as usual.
                if (team != null)
                {
                    if (stop)
                    {
                        BuildManager.Instance.StopBuild(team);
                    }
                    else
                    {
                        BuildManager.Instance.StartBuildAsync(team);
                    }

                    // Redirecting to the bare URL drops the query string, so refreshing the page
                    // does not repeat the start or stop. Response.Redirect also ends the response,
                    // so BindList is not reached.
                    Response.Redirect("default.aspx");
                }
            }

            // On postbacks the list is not rebound here; the command handlers rebind it
            // themselves.
            if (!IsPostBack)
            {
                BindList();
            }
        }

        private void BindList()
        {
            buildsList.DataSource = BuildManager.Instance.Builds;
            buildsList.DataBind();
        }

        protected void buildsList_EditCommand(object source, RepeaterCommandEventArgs e)
        {
            // Marks the clicked row as selected by its item index. The rebind makes the list
            // reflect the change; -1 clears the selection.
            buildsList.SelectedIndex = e.Item.ItemIndex;
            BindList();
        }

        protected void buildsList_CancelCommand(object source, RepeaterCommandEventArgs e)
        {
            buildsList.SelectedIndex = -1;
            BindList();
        }

        protected void buildsList_UpdateCommand(object source, RepeaterCommandEventArgs e)
        {
            System.Web.UI.WebControls.TextBox textBox = (System.Web.UI.WebControls.TextBox)e.Item.FindControl("BuildName");
            buildsList.SelectedIndex = -1;
            BindList();
        }

        protected void buildsList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no build, so only data rows get a link.
            if (e.Item.ItemType == ListItemType.Item ||
                e.Item.ItemType == ListItemType.AlternatingItem)
            {
                TeamFoundationExtensions.TeamBuild team = (TeamFoundationExtensions.TeamBuild)e.Item.DataItem;
                System.Web.UI.WebControls.HyperLink operation = (System.Web.UI.WebControls.HyperLink)e.Item.FindControl("linkOperation");

                // A Running build gets a stop link, and any other activity gets a force-build
                // link. For example, the path "$/A" becomes "default.aspx?stop=true&path=%24%2fA".
                if (team.BuildActivity == TeamBuildActivity.Running)
                {
                    operation.NavigateUrl = "default.aspx?stop=true&path=" + Server.UrlEncode(team.BuildType.ServerPath);
                    // HyperLink renders Text without encoding, so the img markup appears as the
                    // link's content.
                    operation.Text = "<img src=\"images/Stop.gif\" width=\"16\" height=\"15\" style=\"border: 0px;\" alt=\"Stop Build\" />";
                }
                else
                {
                    operation.NavigateUrl = "default.aspx?path=" + Server.UrlEncode(team.BuildType.ServerPath);
                    operation.Text = "<img src=\"images/Run.gif\" width=\"16\" height=\"15\" style=\"border: 0px;\" alt=\"Force Build\" />";
                }
            }
        }
    }
}
