/*
 * Configures and launches a web admin page at setup time. During Install it reads the IIS site's
 * metabase path and virtual directory from the context parameters, builds the site URL from the
 * site's first server binding, and, when an stsadm path is given and the site sends a SharePoint
 * custom header, runs stsadm to exclude that URL. The URL is kept in a static field so that
 * Commit, which runs after Install, can open the admin page in the browser. Any failure in Install
 * shows a message box and lets installation continue.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.DirectoryServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;

namespace AutomatonInstaller
{
  [RunInstaller(true)]
  public class AutomatonInstaller : Installer
  {
    #region Class member variables

    private IContainer components;
    /// <summary>
    /// Stays empty unless Install builds a URL, and Commit checks for that.
    /// </summary>
    private static string _url = "";

    #endregion Class member variables

    #region Constructors

    public AutomatonInstaller()
    {
      InitializeComponent();
    }

    #endregion Constructors

    #region Public methods

    public override void Commit(IDictionary savedState)
    {
      base.Commit(savedState);

      // If Install built no URL, Commit opens a fixed localhost address. Otherwise it appends the
      // admin page to the derived site URL.
      if (string.IsNullOrEmpty(_url))
      {
        _url = "http://localhost/Automaton/admin/default.aspx";
      }
      else
      {
        _url += "/admin/default.aspx";
      }

      Process.Start(_url);
    }

    public override void Install(IDictionary stateSaver)
    {
      var name = Context.Parameters["name"];
      var stsadmPath = Context.Parameters["stsadm"];
      var vdir = Context.Parameters["vdir"];
      var sitePath = Context.Parameters["site"];

      if (!string.IsNullOrEmpty(sitePath))
      {
        try
        {
          sitePath = sitePath.Replace("/LM", ""); // for metabase path

          var sitePathEntry = new DirectoryEntry("IIS://localhost" + sitePath);
          var serverBindings = (string)sitePathEntry.Properties["ServerBindings"][0];

          // A binding has the form "ip:port:host". For example, ":8080:intranet" gives port "8080"
          // and host "intranet". If there is no second colon, Substring throws, and the outer
          // catch reports it.
          var begin = serverBindings.IndexOf(":")+1;
          var end = serverBindings.IndexOf(":", begin);
          var port = serverBindings.Substring(begin, end-begin);
          var hostname = serverBindings.Substring(serverBindings.LastIndexOf(":")+1);

          if (string.IsNullOrEmpty(hostname))
          {
            hostname = "localhost";
          }

                    if (port == "80")
                    {
                        _url = "http://" + hostname + "/" + vdir;
                    }
                    else
                    {
                        _url = "http://" + hostname + ":" + port + "/" + vdir;
                    }

          // exclude sharepoint
          if (!string.IsNullOrEmpty(stsadmPath))
          {
            try
            {
              var exclude = false;
              var customHeaders = new DirectoryEntry("IIS://localhost" + sitePath);

              // The site counts as SharePoint once any custom header contains that marker.
              foreach (string headerValue in customHeaders.Properties["HttpCustomHeaders"])
              {
                if (headerValue.Contains("MicrosoftSharePointTeamServices"))
                {
                  exclude = true;
                  break;
                }
              }

              if (exclude)
              {
                // Quotes are removed from the URL so it stays one quoted argument. stsadm is
                // started but not awaited.
                var excludeProcess = new ProcessStartInfo(stsadmPath, "-o addpath -url \"" + _url.Replace("\"", "") + "\" -type exclusion");
                excludeProcess.CreateNoWindow = true;
                excludeProcess.WindowStyle = ProcessWindowStyle.Hidden;
                Process.Start(excludeProcess);
              }
            }
            catch (Exception ex)
            {
              MessageBox.Show("Problem occurred trying to exclude the virtual directory from the SharePoint Portal. Installation will continue, but you might have to manually configure path exclusion as your web site is running SharePoint.\r\n\r\nException: " + ex.Message, "Error occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show("Problem occurred trying to find the installation web path. Installation will continue, but is unable to launch the Automaton dashboard upon completion.\r\n\r\nException: " + ex.Message, "Error occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }

      // This runs whether the URL lookup succeeded, failed, or was skipped.
      base.Install(stateSaver);
    }

    #endregion Public methods

    #region Protected methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion Protected methods

    #region Component Designer generated code

    private void InitializeComponent()
    {
      components = new Container();
    }

    #endregion Component Designer generated code
  }
}
