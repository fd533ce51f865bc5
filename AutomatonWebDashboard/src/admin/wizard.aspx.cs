/*
 * Runs a setup wizard over a MultiView with four declared views: the server connection, an
 * optional messenger account, a summary of the choices, and a last view. Next moves to the
 * following view and then acts on the step just left, so each step's input is checked before going
 * on. A failed check moves the index back and shows lblMessage. Passwords are copied into
 * encrypted view state as their steps pass, and the final step reads them back to save the
 * configuration, enable the messenger and subscribe to server events.
 */
using System;
using System.Net;
using System.Web.UI;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard.Admin
{
	public class Wizard : System.Web.UI.Page
	{
		#region Controls

		protected System.Web.UI.WebControls.MultiView MultiView1;
		protected System.Web.UI.WebControls.View View1;
		protected System.Web.UI.WebControls.TextBox txtServer;
		protected System.Web.UI.WebControls.TextBox txtUserName;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.TextBox txtDomain;
		protected System.Web.UI.WebControls.View View2;
		protected System.Web.UI.WebControls.TextBox txtMessengerAccount;
		protected System.Web.UI.WebControls.TextBox txtMessengerPassword;
		protected System.Web.UI.WebControls.View View3;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl listSettings;
		protected System.Web.UI.HtmlControls.HtmlGenericControl listSettingsDetails;
		protected System.Web.UI.WebControls.Label lblServer;
		protected System.Web.UI.WebControls.Label lblUserName;
		protected System.Web.UI.WebControls.Label lblDomain;
		protected System.Web.UI.HtmlControls.HtmlGenericControl listMessenger;
		protected System.Web.UI.HtmlControls.HtmlGenericControl listMessengerDetails;
		protected System.Web.UI.WebControls.Label lblMessengerAccount;
		protected System.Web.UI.WebControls.View View4;
		protected System.Web.UI.WebControls.Label lblMessage;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.Button btnNext;
		protected System.Web.UI.WebControls.Button btnCancel;


		#endregion

		protected void Page_Init(object sender, System.EventArgs e)
		{
			// the passwords are kept in view state between the steps
			this.ViewStateEncryptionMode = ViewStateEncryptionMode.Always;
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Cleared on every request because the click handlers, which run after Load, set it
			// only when a step fails; the label's text would otherwise persist through view state
			// and an old error would stay visible.
			this.lblMessage.Text = "";
			this.lblMessage.Visible = false;
		}

		/// <summary>
		/// Copies the wizard input into Configuration.Current and saves it. The passwords come from
		/// view state, so the connection step must have succeeded first. The messenger password is
		/// read only when an account was given, which is the same condition under which step two
		/// stored it.
		/// </summary>
		private void SaveConfiguration()
		{
			Configuration.Current.Server.Name = txtServer.Text;
			Configuration.Current.Server.UserName = txtUserName.Text;
			Configuration.Current.Server.Password = this.ViewState["Password"].ToString();
			Configuration.Current.Server.Domain = txtDomain.Text;

			if (txtMessengerAccount.Text.Length > 0)
			{
				Configuration.Current.Messenger.Account = txtMessengerAccount.Text;
				Configuration.Current.Messenger.Password = this.ViewState["MessengerPassword"].ToString();
			}

			Configuration.Save();
		}

		private void SubscribeEvents()
		{
			string url = "{0}://{1}:{2}{3}/Service.asmx";
			url = String.Format(url, Request.Url.Scheme, System.Environment.MachineName, Request.Url.Port, Request.ApplicationPath);

			// subscribe to the events
			TeamFoundationExtensions.TeamEvents events = new TeamFoundationExtensions.TeamEvents();
			events.Subscribe(url);
		}

		private void EnableMessenger()
		{
			if (txtMessengerAccount.Text.Length > 0)
			{
				BuildManager.Instance.Messenger.Enabled = true;
			}

		}

		protected void btnNext_Click(object sender, System.EventArgs e)
		{
			this.btnBack.Enabled = true;

			// The index moves first, so the switch below sees the step just completed as
			// ActiveViewIndex - 1.
			if (this.MultiView1.ActiveViewIndex < (this.MultiView1.Views.Count - 1))
			{
				this.MultiView1.ActiveViewIndex += 1;
			}

			// With four views, Views.Count - 3 is 1, so the button reads Finish once the summary
			// view (index 2) or a later one is showing.
			if (this.MultiView1.ActiveViewIndex > (this.MultiView1.Views.Count - 3))
			{
				this.btnNext.Text = "Finish";
			}
			else
			{
				
				this.btnNext.Text = "Next";
			}

			switch ((this.MultiView1.ActiveViewIndex - 1))
			{
				// Creating the server with the entered credentials is the connection check; any
				// exception keeps the user on the first view, with Back disabled again.
				case 0:
					try
					{
						ICredentials credentials = new System.Net.NetworkCredential(
							txtUserName.Text, txtPassword.Text, txtDomain.Text);
						TeamFoundationExtensions.Factory.CreateServer(txtServer.Text, credentials);
						// Stored only after a connection with this password succeeded.
						this.ViewState["Password"] = txtPassword.Text;

						// set vars for next screen
						lblServer.Text = txtServer.Text;
						lblUserName.Text = txtUserName.Text;
						lblDomain.Text = txtDomain.Text;
					}
					catch (Exception x)
					{
						lblMessage.Text = "Failed to connect to specified server.<br /><br />" + x.Message;
						lblMessage.Visible = true;
						btnBack.Enabled = false;
						this.MultiView1.ActiveViewIndex -= 1;
					}
					break;
				// An empty account hides the messenger part of the summary and stores no password.
				case 1:
					if (txtMessengerAccount.Text.Length > 0)
					{
						listMessenger.Visible = true;
						lblMessengerAccount.Text = txtMessengerAccount.Text;
						this.ViewState["MessengerPassword"] = txtMessengerPassword.Text;
					}
					else
					{
						listMessenger.Visible = false;
					}
					break;
				// On success, all buttons are hidden, so the final view offers no further step; on
				// failure, the index returns to the summary view.
				case 2:
					try
					{
						SaveConfiguration();
						EnableMessenger();
						SubscribeEvents();
						this.btnBack.Visible = false;
						this.btnNext.Visible = false;
						this.btnCancel.Visible = false;
					}
					catch (Exception x)
					{
						lblMessage.Text = "Failed to apply configuration settings.<br /><br />" + x.Message;
						lblMessage.Visible = true;
						this.MultiView1.ActiveViewIndex -= 1;
					}
					break;
			}
		}

		protected void btnBack_Click(object sender, System.EventArgs e)
		{
			// Back stops at the first view, where it is disabled.
			if (this.MultiView1.ActiveViewIndex > 0)
			{
				this.MultiView1.ActiveViewIndex -= 1;
			}

			if (this.MultiView1.ActiveViewIndex == 0)
			{
				this.btnBack.Enabled = false;
			}
			
			this.btnNext.Text = "Next";

		}

		protected void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("./");
		}
	}
}
