/*
 * Declares an authentication manager class that has no members yet.
 */
namespace EVLALIX.Core.SystemCore
{
    public class AuthenticationManager
    {
    }
}
