/*
 * Holds a single process-wide rounding precision; because it is static, every reader sees the last
 * value set.
 */
namespace Evlalix.Cafe.Library
{
    public class AppSettings
    {
        #region Properties

        public static int RoundingPrecision { get; set; }

        #endregion
    }
}
