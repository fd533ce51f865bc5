/*
 * Orders BuildData objects for non-generic sorts such as ArrayList.Sort, by the one field that
 * SortBy names. The default is StartTime, ascending. Reverse is applied by swapping the two
 * arguments before the field comparison, so every field can be sorted descending without changing
 * any case.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.TeamFoundation.Build.Proxy;

namespace TeamFoundationExtensions
{
    public class BuildDataComparer : IComparer
    {
        private BuildDataCompareField _sortBy = BuildDataCompareField.StartTime;
        private bool _reverse = false;

        [DefaultValue(BuildDataCompareField.StartTime)]
        public BuildDataCompareField SortBy
        {
            get { return _sortBy; }
            set { _sortBy = value; }
        }

        [DefaultValue(false)]
        public bool Reverse
        {
            get { return _reverse; }
            set { _reverse = value; }
        }

        #region " Ctors "

        public BuildDataComparer() { }

        public BuildDataComparer(bool reverse)
        {
            _reverse = reverse;
        }

        public BuildDataComparer(BuildDataCompareField sortBy)
        {
            _sortBy = sortBy;
        }

        public BuildDataComparer(BuildDataCompareField sortBy, bool reverse)
        {
            _sortBy = sortBy;
            _reverse = reverse;
        }

        #endregion

        /// <summary>
        /// Only x is type-checked. When x is not a BuildData, including when it is null, the pair
        /// counts as equal and the order is left as it was.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (!(x is BuildData))
                return 0;

            // Swapping before the switch inverts every case at once. For example, with Reverse
            // true, start times 09:00 and 10:00 are compared as 10:00 against 09:00, which gives a
            // positive result, so later builds sort first.
            if (_reverse)
            {
                object xx = x;
                x = y;
                y = xx;
            }

            switch (_sortBy)
            {
                case BuildDataCompareField.StartTime:
                    return DateTime.Compare(((BuildData)x).StartTime, ((BuildData)y).StartTime);
                
                case BuildDataCompareField.BuildNumber:
                    // String.Compare orders build numbers as text, not as numbers, so "Build_10"
                    // sorts before "Build_9". A null value sorts before any string.
                    return String.Compare(((BuildData)x).BuildNumber, ((BuildData)y).BuildNumber);
                
                case BuildDataCompareField.BuildQuality:
                    return String.Compare(((BuildData)x).BuildQuality, ((BuildData)y).BuildQuality);
                
                case BuildDataCompareField.BuildType:
                    return String.Compare(((BuildData)x).BuildType, ((BuildData)y).BuildType);
                
                case BuildDataCompareField.RequestedBy:
                    return String.Compare(((BuildData)x).RequestedBy, ((BuildData)y).RequestedBy);
                
                case BuildDataCompareField.TeamProject:
                    return String.Compare(((BuildData)x).TeamProject, ((BuildData)y).TeamProject);

                // An enum value with no case here reports equality, so the order is left
                // unchanged.
                default:
                    return 0;
            }
        }
    }
}
