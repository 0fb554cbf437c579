/*
 * Order of a sort; Ascending is 0, so it is the default value.
 */
namespace EVLALIX.Library.SystemModels
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
