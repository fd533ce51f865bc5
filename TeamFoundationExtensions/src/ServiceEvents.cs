/*
 * Holds Team Foundation event type names as string constants, so code can name an event without
 * repeating the literal. Each constant's value equals its event name. The class is sealed and
 * holds nothing but constants.
 */
namespace TeamFoundationExtensions
{
    public sealed class ServiceEvents
    {
        public const string CHECKINEVENT = "CheckinEvent";
        public const string WORKITEMCHANGEDEVENT = "WorkItemChangedEvent";
        public const string BRANCHMOVEDEVENT = "BranchMovedEvent";
        public const string NODECREATEDEVENT = "NodeCreatedEvent";
        public const string NODEPROPERTIESCHANGEDEVENT = "NodePropertiesChangedEvent";
        public const string NODERENAMEDEVENT = "NodeRenamedEvent";
        public const string NODESDELETEDEVENT = "NodesDeletedEvent";
        public const string PROJECTCREATEDEVENT = "ProjectCreatedEvent";
        public const string PROJECTDELETEDEVENT = "ProjectDeletedEvent";

    }
}
