/*
 * Shows the details of the build named by Utility.CurrentTeamBuildUri: its build data, change
 * sets, work items, test results and code coverage. Each list is fetched from
 * BuildManager.Instance.BuildStore and bound to its own control. Test results and coverage are
 * gathered over every platform and flavor pair the store returns for the build.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.TeamFoundation.Build.Proxy;
using TeamFoundationExtensions;

namespace Automaton.Web.Dashboard
{
	public class BuildDetails : System.Web.UI.Page
	{
	
		#region Controls
	
		protected System.Web.UI.WebControls.FormView formViewBuildData;
		protected System.Web.UI.WebControls.Repeater listChangeSets;
		protected System.Web.UI.WebControls.Repeater listWorkItems;
		protected System.Web.UI.WebControls.Repeater listTestResults;
		protected System.Web.UI.WebControls.Repeater listCodeCoverage;
		#endregion
	
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (BuildManager.Instance.Server == null)
			{
				return;
			}

			string teamBuildUri = Utility.CurrentTeamBuildUri;

			if (String.IsNullOrEmpty(teamBuildUri))
			{
				return;
			}

			BuildData data = BuildManager.Instance.BuildStore.GetBuildDetails(teamBuildUri);
			// FormView binds to a collection, so the single result is wrapped in an array.
			BuildData[] buildData = new BuildData[] {data};

			this.formViewBuildData.DataSource = buildData;
			this.formViewBuildData.DataBind();

			ChangeSetData[] changeSets = BuildManager.Instance.BuildStore.GetChangeSetsForBuild(teamBuildUri);

			// Empty results leave the repeater unbound.
			if (changeSets.Length > 0)
			{
				this.listChangeSets.DataSource = changeSets;
				this.listChangeSets.DataBind();
			}

			WorkItemData[] items = BuildManager.Instance.BuildStore.GetWorkItemsForBuild(teamBuildUri);

			if (items.Length > 0)
			{
				this.listWorkItems.DataSource = items;
				this.listWorkItems.DataBind();
			}

			// Get any test results and code coverage data.
			PlatformFlavorData[] platformFlavors = BuildManager.Instance.BuildStore.GetPlatformFlavorsForBuild(teamBuildUri);

			System.Collections.Generic.List<TestResultData> allTestResults = new System.Collections.Generic.List<TestResultData>();
			System.Collections.Generic.List<CodeCoverageData> allCodeCoverage = new System.Collections.Generic.List<CodeCoverageData>();

			// Each pair's results are added to one list, and the repeater is rebound whenever that
			// list grows, so after the loop it shows them all; for example, pairs with 3 and 2
			// test results end with 5 rows.
			foreach (PlatformFlavorData pfd in platformFlavors)
			{
				TestResultData[] testResults = BuildManager.Instance.BuildStore.GetTestResultsForBuild(teamBuildUri,
					pfd.PlatformName, pfd.FlavorName);

				if (testResults.Length > 0)
				{
					allTestResults.AddRange(testResults);
					this.listTestResults.DataSource = allTestResults;
					this.listTestResults.DataBind();
				}

				CodeCoverageData[] codeCoverage = BuildManager.Instance.BuildStore.GetCodeCoverageForBuild(teamBuildUri,
					pfd.PlatformName, pfd.FlavorName);

				if (codeCoverage.Length > 0)
				{
					allCodeCoverage.AddRange(codeCoverage);
					this.listCodeCoverage.DataSource = allCodeCoverage;
					this.listCodeCoverage.DataBind();
				}
			} // foreach
		}

		/// <summary>
		/// Returns the not-covered count as a percentage of the total: covered 75 and notCovered 25
		/// give 25 * 100 / 100 = 25, shown as "25 %". A zero notCovered returns "0 %" before
		/// dividing, which also keeps a zero total from being divided. Both values must parse as
		/// int, or int.Parse throws.
		/// </summary>
		protected string CalculatePercentage(object covered, object notCovered)
		{
			int coveredInt = int.Parse(covered.ToString());
			int notCoveredInt = int.Parse(notCovered.ToString());
			int totalInt = coveredInt + notCoveredInt;

			if (notCoveredInt == 0)
			{
				return "0 %";
			}

			double percentage = (notCoveredInt * 100.00) / totalInt;

			// The ##.## format rounds to two decimals and drops trailing zeros, so 25 shows as 25
			// and 33.333 as 33.33.
			return percentage.ToString("##.##") + " %";
		}
	}
}
