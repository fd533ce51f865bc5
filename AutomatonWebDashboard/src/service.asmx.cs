using System;
using System.Web;
using System.Xml;
using System.Web.Services;
using System.Web.Services.Protocols;
using TeamFoundationExtensions;
using TeamFoundationExtensions.Types;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.VersionControl.Common;
using System.Xml.Serialization;

/// <summary>
/// This file implements a contract to receive notifications from Team Foundation Server.
/// For more information see the "TFS Eventing" topic in the product documentation.
/// </summary>
[WebService(Namespace = "http://schemas.microsoft.com/TeamFoundation/2005/06/Services/Notification/03")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[SoapDocumentService(RoutingStyle = SoapServiceRoutingStyle.RequestElement)]
public class Service : System.Web.Services.WebService
{
    #region WebMethods
    /// <summary>
    /// This receives notifications from Team Foundation when events occur.
    /// </summary>
    /// <param name="eventXml">An XML blob that can be parsed to identify the event
    /// that occured and any relevant parameters.</param>
    [WebMethod]
    [SoapDocumentMethod("http://schemas.microsoft.com/TeamFoundation/2005/06/Services/Notification/03/Notify",
            RequestNamespace = "http://schemas.microsoft.com/TeamFoundation/2005/06/Services/Notification/03")]
    public void Notify(string eventXml)
    {
        try
        {
            if (eventXml == null)
            {
                Log.Write("EventXML is null, unable to process incoming message");
                return;
            }

            // parse event xml
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(eventXml);

            string eventType = doc.DocumentElement.Name;

            switch (eventType)
            {
                //
                // Projects/Team Projects
                //
                case "ProjectCreatedEvent":
                case "ProjectDeletedEvent":
                    BuildManager.Instance.ReloadBuilds();
                    break;

                //
                // Check-ins
                //
                case "CheckinEvent":
                    XmlNodeReader xnr = new XmlNodeReader(doc);
                    XmlSerializer xs = new XmlSerializer(typeof(CheckinEvent));
                    CheckinEvent e = (CheckinEvent)xs.Deserialize(xnr);

                    BuildManager.Instance.BuildAsync(e);

                    break;

                //
                // Log everything else.
                //
                default:
                    Log.Write("UNKNOWN EVENT TYPE:  " + eventType);
                    break;
            }
        }
        catch (Exception ex)
        {
            Log.Write("Error:  " + ex.Message + ", " + ex.StackTrace);
        }
    }
    #endregion
}
