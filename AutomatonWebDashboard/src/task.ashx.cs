/*
 * Toggles one of two settings of a build type for the dashboard's build panel. It answers in plain
 * text with the wording the panel's link should show next. Work item generation is flipped on the
 * cached TeamBuildType and written back by CheckIn, which edits and checks in the type's
 * TFSBuild.proj through a new workspace. Continuous integration is flipped in BuildManager's saved
 * ignore list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using Microsoft.TeamFoundation.VersionControl.Client;
using Microsoft.TeamFoundation.VersionControl.Common;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard
{
	/// <summary>
	/// Carries out a build panel's task: ?action=&lt;Action&gt;&amp;path=&lt;server path&gt;, and
	/// answers with the link's new wording.
	/// </summary>
	public class BuildTask : IHttpHandler
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			context.Response.ContentType = "text/plain";

			TeamBuild build = BuildManager.Instance.GetBuild(Utility.CurrentTeamBuildPath);
			// Enum.Parse here is case-sensitive and throws on a missing or unknown action. An
			// Action value other than the two handled below writes no answer.
			TeamFoundationExtensions.Action action = (TeamFoundationExtensions.Action)Enum.Parse(typeof(TeamFoundationExtensions.Action), context.Request.QueryString["action"]);

			switch (action)
			{
				case TeamFoundationExtensions.Action.WorkItemGeneration:
					// The flag is flipped in memory first, so that Save inside CheckIn writes the
					// new value into the file.
					build.BuildType.SkipWorkItemCreation = !build.BuildType.SkipWorkItemCreation;
					CheckIn(build.BuildType);
					context.Response.Write(build.BuildType.SkipWorkItemCreation ? "Enable Work Item on Build Error" : "Disable Work Item on Build Error");
					break;

				case TeamFoundationExtensions.Action.ContinuousIntegration:
					List<string> ignored = BuildManager.Instance.ManagerState.IgnoredTeamProjects;
					// Remove returns false when the path was not listed, so this one call either
					// re-enables a listed type or adds an unlisted one. The list holds
					// TFSBuild.proj server paths, which is what BuildAsync checks.
					if (!ignored.Remove(build.BuildType.ServerPath))
					{
						ignored.Add(build.BuildType.ServerPath);
					}
					BuildManager.Instance.SaveManagerState();
					// The answer names the opposite of the new state, the action the next click
					// performs.
					context.Response.Write(ignored.Contains(build.BuildType.ServerPath) ? "Enable Continuous Integration" : "Disable Continuous Integration");
					break;
			}
		}

		/// <summary>
		/// Writes the build type into its TFSBuild.proj and checks it in.
		/// </summary>
		private void CheckIn(TeamBuildType type)
		{
			VersionControlServer versionControl = BuildManager.Instance.VersionControl;

			// Each call works in its own folder under the temp path, named by a new GUID.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			string file = Path.Combine(folder, VersionControlPath.GetFileName(type.ServerPath));
			Directory.CreateDirectory(folder);
			versionControl.DownloadFile(type.ServerPath, file);
			type.Save(file);

			// A uniquely named workspace, owned by the configured user, is mapped from the file's
			// server folder to the temp folder. PendEdit can then match the local file to its
			// server item.
			Workspace workspace = versionControl.CreateWorkspace("Automaton" + Guid.NewGuid().ToString("N"), Configuration.Current.Server.FullUserName);
			workspace.Map(VersionControlPath.GetFolderName(type.ServerPath), folder);
			workspace.PendEdit(file);
			workspace.CheckIn(String.Format("Automaton: SkipWorkItemCreation set to {0}", type.SkipWorkItemCreation));

			Directory.Delete(folder, true);
		}
	}
}
