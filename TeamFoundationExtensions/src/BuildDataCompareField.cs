/*
 * Enumerates six build attributes that can be chosen as a comparison field.
 */
namespace TeamFoundationExtensions
{
    public enum BuildDataCompareField
    {
        BuildNumber,
        
        BuildType,

        RequestedBy,

        TeamProject,

        StartTime,

        BuildQuality
    }
}
