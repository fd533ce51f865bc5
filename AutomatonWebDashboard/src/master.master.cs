using System;
using System.Net;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Automaton.Web.Resources;

using Microsoft.TeamFoundation.Build.Proxy;
using Microsoft.TeamFoundation.VersionControl.Common;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard
{
	public class MasterPage : System.Web.UI.MasterPage
	{

		#region Controls

		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.Menu Menu1;
		protected System.Web.UI.WebControls.SiteMapDataSource SiteMapDataSource1;
		protected System.Web.UI.WebControls.ContentPlaceHolder contentMain;
		protected System.Web.UI.WebControls.Label labelError;
		protected System.Web.UI.WebControls.HyperLink reportBugsLink;
		protected System.Web.UI.WebControls.Label lblVersion;

		#endregion

		/// <summary>
		/// This is the Team Build proxy assembly's version, not this site's, and it is shown in
		/// lblVersion.
		/// </summary>
		System.Version version = typeof(TeamBuild).Assembly.GetName().Version;

		protected override void OnInit(EventArgs e)
		{
			/* We need to check if the Team Foundation server is available. 
			 * Once no servers are available for connection we hide the content and display a warning
			 */
			this.lblVersion.Text = this.version.ToString();
			
			if (BuildManager.Instance.Server == null)
			{
				DisplayError(null);
			}
			else
			{
				try
				{
					// accessing a property on the server object inside the server interface class will cause the web request to fail
					bool authenticated = BuildManager.Instance.Server.HasAuthenticated;
				}
				catch (System.Net.WebException x)
				{
					DisplayError(x);
				}
			}

			base.OnInit (e);
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Added only on the first request; on postbacks the menu's view state keeps the item.
			if (!this.Page.IsPostBack && this.Page.User.IsInRole("Administrators"))
			{
				MenuItem admin = new MenuItem("Admin", "", "", "~/admin/");
				this.Menu1.Items.Add(admin);
			}

		}

		private void DisplayError(Exception ex)
		{
			// The label text holds markup, so the line breaks render in the page.
			labelError.Text = "Unable to connect to the Team Foundation Server. Please validate the configuration.<br /><br />";

			if (ex != null)
			{
				labelError.Text += ex.Message;
			}

			labelError.Visible = true;

			// Hiding the placeholder suppresses the whole page body, so content pages show nothing
			// but this message.
			this.contentMain.Visible = false;
		}
	}
}
