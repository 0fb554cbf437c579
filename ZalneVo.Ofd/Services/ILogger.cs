/*
 * Reporting hooks through which operations surface errors, warnings and messages.
 */
using System;

namespace ZalneVo.Ofd.Services
{
    public interface ILogger
    {
        void LogException(Exception e);
        void LogWarning(string warning);
        void LogMessage(string message);
    }
}
