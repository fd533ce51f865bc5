/*
 * Lists recent version-control changesets for every team project or for the one chosen in a
 * drop-down. When the query string carries an id, it shows that single changeset instead. The
 * first load fills the project list once and binds the history, and a change of project rebinds
 * through BindForm with the selected server path.
 */
using System;
using System.Collections;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Automaton.Web.Resources;

using Microsoft.TeamFoundation.VersionControl.Client;

using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard
{

	public class Changes : System.Web.UI.Page
	{

		#region Controls

		protected System.Web.UI.WebControls.Literal Literal2;
		protected System.Web.UI.WebControls.Literal Literal3;
		protected System.Web.UI.WebControls.Literal Literal4;
		protected System.Web.UI.WebControls.Literal Literal1;
		protected System.Web.UI.WebControls.DropDownList listProjects;
		protected System.Web.UI.WebControls.Repeater changeList;

		#endregion

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (BuildManager.Instance.Server == null)
			{
				return;
			}

			if (!this.IsPostBack)
			{
				// check the query string
				if (!String.IsNullOrEmpty(Request.QueryString["id"]))
				{
					// int.Parse throws on a non-numeric id.
					int changesetId = int.Parse(Request.QueryString["id"]);
					Microsoft.TeamFoundation.VersionControl.Client.Changeset cs = BuildManager.Instance.VersionControl.GetChangeset(changesetId);

					this.changeList.DataSource = new Microsoft.TeamFoundation.VersionControl.Client.Changeset[]{cs};
					this.changeList.DataBind();

					StringBuilder sb = new StringBuilder();

					// The startup script calls ViewDetails on the element whose id is expand
					// followed by the changeset id, 10 ms after load; for changeset 42, that is
					// expand42.
					sb.Append("var clickTimerId;");
					sb.Append("timerID = setTimeout('ClickExpand()', 10);");
					sb.Append("function ClickExpand() {");
					sb.Append("ViewDetails(document.getElementById('expand" + changesetId + "'));");
					sb.Append("}");

					ClientScript.RegisterStartupScript(typeof(Changes), "ClickExpand", sb.ToString(), true);

					// Returning here keeps BindForm from replacing the single changeset with the
					// full history.
					return;
				}

				BindForm("");
			}
		}

		private void BindForm(string teamProjectPath)
		{
			// set the item count
			int itemCount = 50;

			// The count defaults to 50; items=0 means no limit and maps to int.MaxValue, while a
			// non-numeric value throws.
			if (!String.IsNullOrEmpty(Request.QueryString["items"]))
			{
				itemCount = int.Parse(Request.QueryString["items"]);

				if (itemCount == 0)
				{
					itemCount = int.MaxValue;
				}
			}

			string location = "$/";

			// Index 0 is the [All] entry inserted below, so that entry and an empty path both
			// query from the root $/.
			if (!String.IsNullOrEmpty(teamProjectPath) && this.listProjects.SelectedIndex > 0)
			{
				location = teamProjectPath;
			}

			// get all the history for the specific project
			IEnumerable changesets = BuildManager.Instance.VersionControl.QueryHistory(location, VersionSpec.Latest, 0, RecursionType.Full, null, null, null, itemCount, true, false);

			// The project list is filled only on the first load, and view state keeps it and its
			// selection across postbacks. [All] is inserted after DataBind because binding clears
			// the items.
			if(!this.IsPostBack)
			{
				this.listProjects.DataSource = BuildManager.Instance.VersionControl.GetAllTeamProjects(true);
				this.listProjects.DataValueField = "ServerItem";
				this.listProjects.DataTextField = "Name";
				this.listProjects.DataBind();

				// add all option
				this.listProjects.Items.Insert(0, "[All]");
			}

			// bind the repeater
			this.changeList.DataSource = changesets;
			this.changeList.DataBind();
		}

		protected string RemoveDomainName(object name)
		{
			string clean = name.ToString();

			if (clean.Contains(@"\"))
			{
				clean = clean.Substring(clean.IndexOf(@"\") + 1);
			}

			return clean;
		}

		protected void listProjects_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindForm(this.listProjects.SelectedValue);
		}

	}
}
