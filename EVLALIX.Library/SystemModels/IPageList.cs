namespace EVLALIX.Library.SystemModels
{
    /// <summary>
    /// Paging figures of a page of items, whatever the item type.
    /// </summary>
    public interface IPageList
    {
        int TotalCount { get; }

        int PagingCount { get; }

        int PageSize { get; }

        int PageIndex { get; }

        int PageCount { get; }

        int ItemsCount { get; }

        bool HasPreviousPage { get; }

        bool HasNextPage { get; }
    }
}
