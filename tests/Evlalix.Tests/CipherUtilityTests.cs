using System.Security.Cryptography;
using Xunit;
using ZalneVo.IE;

namespace Evlalix.Tests
{
    public class CipherUtilityTests
    {
        [Fact]
        public void Smoke()
        {
            Assert.True(true);
        }
    }
}
