/*
 * Reduces an action result to a yes-or-no success check.
 */
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;

namespace EVLALIX.Controls.Helpers
{
    public class ActionResultHelper
    {
        public static bool IsSuccess(ActionResult actionResult)
        {
            // A null result short-circuits to false before the comparison runs.
            if (actionResult == null || actionResult != ActionResults.Success)
                return false;

            return true;
        }
    }
}
