/*
 * Holds one page of results plus the counts a caller needs for page navigation, serialized as a
 * data contract. The second constructor carries only an outcome and message, leaving the counts at
 * zero and Collection null.
 */
using System;
using System.Collections.Generic;

namespace EVLALIX.Library.SystemModels
{
    using System.Runtime.Serialization;
    using EVLALIX.Library.Enums;

    /// <summary>
    /// The {0} is replaced by the element type name, so a list of Customer serializes as
    /// PageListOfCustomer.
    /// </summary>
    [DataContract(Name = "PageListOf{0}")]
    public class PageList<T> : ActionResult, IPageList
    {
        public PageList(Page page, int totalCount, int pagingCount, List<T> collection)
        {
            PageSize = page.Size;
            TotalCount = totalCount;
            PagingCount = pagingCount;
            PageIndex = page.Index;
            Collection = collection;
        }

        public PageList(ActionResults actionResult, string message) : base(actionResult, message)
        {
        }

        [DataMember]
        public int TotalCount { get; private set; }

        [DataMember]
        public int PagingCount { get; private set; }

        [DataMember]
        public int PageSize { get; private set; }

        [DataMember]
        public int PageIndex { get; private set; }

        [DataMember]
        public int PageCount
        {
            get
            {
                // This rounds PagingCount divided by PageSize up: 25 items at size 10 give 2 + 1 =
                // 3 pages. A zero size yields 1 instead of dividing by zero.
                return PageSize == 0 ? 1 : PagingCount / PageSize + (PagingCount % PageSize == 0 ? 0 : 1);
            }
            // The empty setter lets the serializer assign the member on read while the value stays
            // computed.
            private set
            {
            }
        }

        [DataMember]
        public List<T> Collection { get; private set; }

        [DataMember]
        public int ItemsCount
        {
            get
            {
                return Collection == null ? 0 : Collection.Count;
            }
            private set
            {
            }
        }

        [DataMember]
        public bool HasPreviousPage
        {
            get
            {
                // Page indexes start at 1, so page 1 has no previous page.
                return PageIndex > 1;
            }
            private set
            {
            }
        }

        [DataMember]
        public bool HasNextPage
        {
            get
            {
                // With PageCount 3, pages 1 and 2 have a next page and page 3 does not.
                return PageIndex < PageCount;
            }
            private set
            {
            }
        }
    }
}
