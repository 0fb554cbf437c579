/*
 * Period lengths from Year down to Day, stored in a byte.
 */
namespace EVLALIX.Controls.ListViews.Filter
{
    public enum PeriodFilter : byte
    {
        Year,
        Month,
        Week,
        Day
    }
}
