/*
 * Shows one team build definition with its build history and an RSS link, and lets the user pick
 * another definition from a drop-down. The first load takes the definition from
 * Utility.CurrentTeamBuildPath, while a postback takes it from the drop-down; both go through
 * BindForm, which fills the list, the form and the sorted history. A postback from the same
 * session that carries a build URI deletes that build and redirects back to the definition's page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Automaton.Web.Resources;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard
{
	public class Build : System.Web.UI.Page
	{
		/// <summary>
		/// Set by BindForm to the selected definition; it is null before that or when no definition
		/// matches.
		/// </summary>
		private TeamBuild _build;

		#region	Controls

			protected System.Web.UI.WebControls.Label lblError;
			protected System.Web.UI.WebControls.DropDownList listBuilds;
			protected System.Web.UI.WebControls.HyperLink linkFeed;
			protected System.Web.UI.WebControls.Repeater listBuildHistory;
			protected System.Web.UI.WebControls.FormView formViewBuild;

		#endregion

		public TeamBuild CurrentBuild { get { return _build; } }

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (BuildManager.Instance.Server == null)
			{
				return;
			}

			if (!String.IsNullOrEmpty(Utility.CurrentTeamBuildPath))
			{
				if (!this.IsPostBack)
				{
					BindForm(Utility.CurrentTeamBuildPath);
				}
			}
			else
			{
				if (!this.IsPostBack)
				{
					BindForm(null);
				}
			}

			if (!this.IsPostBack)
			{
				// a delete is only taken from this page posted back in the same session
				this.ViewState["SessionID"] = this.Session.SessionID;
			}

			// Failure text from DeleteBuild becomes an exception, left to the application's error
			// handling. On success, the redirect ends this response and loads the page again for
			// the same definition.
			if (this.IsPostBack && this.Session.SessionID.Equals(this.ViewState["SessionID"]) && !String.IsNullOrEmpty(Utility.CurrentTeamBuildUri))
			{
				string failures;
				BuildManager.Instance.BuildController.DeleteBuild(Utility.CurrentTeamBuildUri, out failures);

				if (!String.IsNullOrEmpty(failures))
				{
					throw new ApplicationException(failures);
				}

				this.Response.Redirect("build.aspx?path=" + Server.UrlEncode(Utility.CurrentTeamBuildPath));
			}
		}

		/// <summary>
		/// Joins the names with &lt;br /&gt; between them and none after the last one; an empty
		/// array gives an empty string.
		/// </summary>
		public string RenderSolutions(string[] solutions)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			for (int i = 0; i < solutions.Length; i++)
			{
				sb.Append(solutions[i]);

				if (i < (solutions.Length - 1))
				{
					sb.AppendFormat("<br />");
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Build the main form
		/// </summary>
		/// <param name="selectedProject">If specified it will select the project in the initial build list</param>
		private void BindForm(string selectedProject)
		{
			// clear list
			listBuilds.Items.Clear();

			// return if no builds are found
			if (BuildManager.Instance.Builds.Count == 0)
			{
				return;
			}

			// bind all build for the build choose list
			foreach (TeamBuild build in BuildManager.Instance.Builds)
			{
				System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(String.Format("{0} / {1}", build.BuildType.TeamProject, build.BuildType.Name), build.BuildType.ServerPath);

				// Only the first definition with a matching server path is taken, because _build
				// starts null on each request and is set once here.
				if (build.BuildType.ServerPath == selectedProject)
				{
					if (_build == null)
					{
						_build = build;
						item.Selected = true;
					}
				}

				listBuilds.Items.Add(item);
			}

			// With no requested path, the first definition is chosen; the count check above
			// guarantees the list is non-empty.
			if (String.IsNullOrEmpty(selectedProject))
			{
				listBuilds.Items[0].Selected = true;
				_build = BuildManager.Instance.Builds[0];
			}

			// check if the build was able to loaded
			if (_build == null)
			{
				// A requested path that matches no definition ends here, and the history and form
				// are cleared instead of bound.
				lblError.Visible = true;
				lblError.Text = "Unable to load the build";
				listBuildHistory.Controls.Clear();
				formViewBuild.Controls.Clear();
				return;
			}

			lblError.Visible = false;

			// bind the form
			TeamBuildCollection builds = new TeamBuildCollection();
			// FormView binds to a collection, so the single build is wrapped in one.
			builds.Add(_build);
			formViewBuild.DataSource = builds;
			formViewBuild.DataBind();

			// bind all builds.
			Microsoft.TeamFoundation.Build.Proxy.BuildData[] data = BuildManager.Instance.BuildStore.GetListOfBuilds(_build.BuildType.TeamProject, _build.BuildType.Name);
			Array.Sort(data, new BuildDataComparer(true));
			listBuildHistory.DataSource = data;
			listBuildHistory.DataBind();

			// set the rss feed link
			linkFeed.NavigateUrl = "rss.ashx?type=buildhistory&format=xhtml&path=" +  Server.UrlEncode(_build.BuildType.ServerPath);
		}

		protected void listBuilds_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedValue is the definition's server path, which BindForm set as each item's
			// value, so it feeds straight back in as the selected project.
			BindForm(listBuilds.SelectedValue);
		}


	}
}
