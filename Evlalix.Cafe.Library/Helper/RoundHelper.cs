
/*
 * Round returns its argument unchanged, so callers get no rounding here.
 */
namespace Evlalix.Cafe.Library.Helper
{
    public static class RoundHelper
    {
        public static decimal Round(decimal value) => value;
    }
}
