using System.Linq;
using Evlalix.Cafe.Core;
using Xunit;

namespace Evlalix.Tests.Cafe
{
    [Collection("Database")]
    public class SeedTests
    {
        [Fact]
        public void MyInitializerCreatesAndSeedsTheCafeDatabase()
        {
            CafeDb.New();
            using (var context = new CafeContext())
            {
                Assert.Equal(2, context.Cashiers.Count());
                Assert.Equal(5, context.Shops.Count());
                Assert.Single(context.TableHalls);
            }
        }
    }
}
