/*
 * Describes a page request: page Index and Size, a list of sort rules, a text filter and an
 * active-items switch, with each Sort naming a property and a direction.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EVLALIX.Library.SystemModels
{
    [DataContract]
    public class Page
    {
        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public int Size { get; set; }

        [DataMember]
        public IList<Sort> SortList { get; set; }

        [DataMember]
        public string Filter { get; set; }

        [DataMember]
        public bool IsOnlyActiveItems { get; set; }

        /// <summary>
        /// Computed and not a DataMember, so it is never serialized; it is false when Filter is
        /// null, empty or only whitespace.
        /// </summary>
        public bool IsFilterActive
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Filter);
            }
        }
    }

    [DataContract]
    public class Sort
    {
        [DataMember]
        public string Property { get; set; }

        [DataMember]
        public SortDirection Direction { get; set; }
    }
}
