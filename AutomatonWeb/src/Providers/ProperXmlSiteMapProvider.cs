/*
 * XmlSiteMapProvider subclass whose BuildSiteMap defers entirely to the base implementation.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;


namespace Automaton.Web.Providers
{
    public class ProperXmlSiteMapProvider : XmlSiteMapProvider
    {

        public override System.Web.SiteMapNode BuildSiteMap()
        {
            return base.BuildSiteMap();
        }

        /// <summary>
        /// Recurses depth-first into each child, so every node in the subtree is visited.
        /// </summary>
        private void ModifyNode(SiteMapNode node)
        {
            foreach (SiteMapNode childNode in node.ChildNodes)
                ModifyNode(childNode);
        }
    }
}
