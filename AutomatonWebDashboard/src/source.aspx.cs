/*
 * Shows one version-control file as HTML-escaped text, given its server path in the path query
 * value. The file is downloaded to a temp file, read whole and then deleted. When the ViewSource
 * setting is off, a warning resource is shown instead of the text.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.TeamFoundation.VersionControl.Common;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard
{
	public class Source : System.Web.UI.Page
	{
		#region Controls

		protected System.Web.UI.WebControls.Label lblSourcePath;
		protected System.Web.UI.WebControls.Label lblSource;

		#endregion

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (BuildManager.Instance.Server == null)
			{
				return;
			}

			string serverPath = Request.QueryString["path"];

			if (String.IsNullOrEmpty(serverPath))
			{
				return;
			}

			// get a temp file name
			string file = System.IO.Path.GetTempFileName();

			// GetTempFileName has already created an empty file with a unique name; the finally
			// block deletes it on every path, including the early return.
			try
			{
				// download the item
				BuildManager.Instance.VersionControl.DownloadFile(serverPath, file);

				if (!System.IO.File.Exists(file))
				{
					return;
				}

				// read the file
				string sourceText = System.IO.File.ReadAllText(file);

				if (Configuration.Current.Settings.ViewSource)
				{
					this.lblSource.Text = ParseTextToHtml(sourceText);
				}
				else
				{
					this.lblSource.Text = Automaton.Web.Dashboard.Properties.Resources.ViewSourceDisabledWarning;
				}

				this.Page.Title += " - " + Server.HtmlEncode(VersionControlPath.GetFileName(serverPath));

				this.lblSourcePath.Text = Server.HtmlEncode(serverPath);
			}
			finally
			{
				// delete the temp file
				System.IO.File.Delete(file);
			}
		}

		/// <summary>
		/// Escapes &amp; first so the entities added later are not escaped again, and replaces \r\n
		/// before \n so a Windows line end gives a single break. Spaces become &amp;nbsp; after the
		/// breaks are inserted, and each tab becomes three &amp;nbsp;; for example, "a &lt; b"
		/// becomes a&amp;nbsp;&amp;lt;&amp;nbsp;b.
		/// </summary>
		protected string ParseTextToHtml(string text)
		{
			// escape characters
			
			string html = text.Replace("&", "&amp;");
			html = html.Replace("<", "&lt;");
			html = html.Replace(">", "&gt;");
			html = html.Replace("\r\n", "<br/>");
			html = html.Replace("\n", "<br/>");
			html = html.Replace(" ", "&nbsp;");
			html = html.Replace("\t", "&nbsp;&nbsp;&nbsp;");

			return html;
		}
	}
}
