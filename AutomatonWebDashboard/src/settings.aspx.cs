/*
 * Shows the stored server and messenger settings and lets the user switch the server event
 * subscription, the messenger service and source viewing. Each request creates a TeamEvents and an
 * event service. The first load picks the enable or disable view by whether the configured user
 * has any subscriptions, and after that only the click handlers change the view. Bind refreshes
 * the messenger and view-source captions after each change.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Automaton.Web.Resources;

using Microsoft.TeamFoundation.Server;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard
{
	public class Settings : System.Web.UI.Page
	{
		#region Controls

		#region Connection Details

		protected System.Web.UI.WebControls.Label lblServer;
		protected System.Web.UI.WebControls.Label lblUserName;
		protected System.Web.UI.WebControls.Label lblDomain;

		#endregion

		#region Events

		protected System.Web.UI.WebControls.MultiView multiViewEvents;
		protected System.Web.UI.WebControls.View viewEnable;
		protected System.Web.UI.WebControls.Image Image2;
		protected System.Web.UI.WebControls.Button btnEnable;
		protected System.Web.UI.WebControls.View viewDisable;
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.Button btnDisable;
		protected System.Web.UI.WebControls.Label lblStatus;

		#endregion

		#region Messenger

		protected System.Web.UI.WebControls.Label lblMessengerAccount;
		protected System.Web.UI.WebControls.Label lblMessengerStatus;
		protected System.Web.UI.WebControls.Image imgStatus;
		protected System.Web.UI.WebControls.Button btnMessenger;

		#endregion

		#region View Source

		protected System.Web.UI.WebControls.Label lblViewSource;
		protected System.Web.UI.WebControls.Button btnViewSource;

		#endregion 

		#endregion

		private IEventService _service;

		private TeamEvents _events;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Without a server, the setup wizard is shown instead; Redirect with true ends the
			// response, so the rest of Load does not run.
			if (BuildManager.Instance.Server == null)
			{
				Response.Redirect("wizard.aspx", true);
			}

			// Created on every request because the click handlers, which run after Load, use it.
			_events = new TeamEvents();

			if (!this.Page.IsPostBack)
			{
				// These labels are set only on the first load, and view state carries them across
				// postbacks.
				lblServer.Text = Configuration.Current.Server.Name;
				lblUserName.Text = Configuration.Current.Server.UserName;
				lblDomain.Text = Configuration.Current.Server.Domain;
				lblMessengerAccount.Text = Configuration.Current.Messenger.Account;

				// Initially bind all the information.
				this.Bind();
			}

			// get the event service
			_service = Factory.CreateEventService(BuildManager.Instance.Server);

			// View 0 offers Enable and view 1 offers Disable.
			if (!this.IsPostBack)
			{
				Subscription[] subscriptions = _service.EventSubscriptions(Configuration.Current.Server.FullUserName);

				if (subscriptions.Length == 0)
				{
					this.multiViewEvents.ActiveViewIndex = 0;
				}
				else
				{
					this.multiViewEvents.ActiveViewIndex = 1;
				}
			}

			// Cleared before the click handlers run, so a status message shows only for the action
			// just taken.
			lblStatus.Text = String.Empty;
		}

		protected void btnEnable_Click(object sender, System.EventArgs e)
		{
			// get url
			string url = "{0}://{1}:{2}{3}/Service.asmx";
			// Built the same way as in the wizard, from the request's scheme and port, the machine
			// name and the application path.
			url = String.Format(url, Request.Url.Scheme, System.Environment.MachineName, Request.Url.Port, Request.ApplicationPath);

			// subscribe to the events
			_events.Subscribe(url);
			
			// display message
			lblStatus.Text = "Subscribed to events successfully.";
			
			// set view
			this.multiViewEvents.ActiveViewIndex = 1;

			// update controls
			Bind();
		}

		protected void btnDisable_Click(object sender, System.EventArgs e)
		{
			// Unsubscribe returns the removed subscriptions, and each one appends a status line
			// with its event type and ID.
			Subscription[] subscriptions = _events.Unsubscribe();

			foreach (Subscription sub in subscriptions)
			{
				lblStatus.Text += String.Format("Unsubscribed to: {0}({1})<br />", sub.EventType, sub.ID);
			}

			// set view
			this.multiViewEvents.ActiveViewIndex = 0;

			Bind();
		}

		/// <summary>
		/// Sets the captions from the live messenger state and the configured view-source flag, so
		/// it must run after either one changes.
		/// </summary>
		private void Bind()
		{
			if (BuildManager.Instance.Messenger.Enabled)
			{
				btnMessenger.Text = "Stop Service";
				lblMessengerStatus.Text = "Connected";
				imgStatus.ImageUrl = "~/images/Enabled.gif";
			}
			else
			{
				btnMessenger.Text = "Start Service";
				lblMessengerStatus.Text = "Disconnected";
				imgStatus.ImageUrl = "~/images/Disabled.gif";
			}

			if (Configuration.Current.Settings.ViewSource)
			{
				btnViewSource.Text = "Disable View Source";
				lblViewSource.Text = "enabled";
			}
			else
			{
				btnViewSource.Text = "Enable View Source";
				lblViewSource.Text = "disabled";
			}
		}

		protected void btnMessenger_Click(object sender, System.EventArgs e)
		{
			// toggle the messenger switch
			BuildManager.Instance.Messenger.Enabled = !BuildManager.Instance.Messenger.Enabled;
			// This toggle changes only the running messenger state; unlike the view-source toggle,
			// nothing here passes it to Configuration.Save.
			Bind();
		}

		protected void btnViewSource_Click(object sender, System.EventArgs e)
		{
			Configuration.Current.Settings.ViewSource = !Configuration.Current.Settings.ViewSource;
			Bind();
			// Saving writes the new view-source flag through Configuration.Save.
			Configuration.Save();
		}
	}
}
