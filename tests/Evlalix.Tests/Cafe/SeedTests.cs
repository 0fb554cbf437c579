/*
 * Runs CafeDb.New with a temporary folder as the current directory and checks what it seeded. The
 * folder holds "Menu/Напитки" with two empty images. The finally block restores the directory and
 * deletes the folder even if New throws, and the checks run afterwards against the database. The
 * seeded names are upper-cased, and "_category.png" becomes the category's image rather than a
 * second food.
 */
using System;
using System.IO;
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
            var oldFolder = Environment.CurrentDirectory;
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evlalix-cafe-" + Guid.NewGuid())).FullName;
            var menu = Directory.CreateDirectory(Path.Combine(folder, "Menu", "Напитки")).FullName;
            File.WriteAllText(Path.Combine(menu, "Чай.png"), "");
            File.WriteAllText(Path.Combine(menu, "_category.png"), "");
            try
            {
                Environment.CurrentDirectory = folder;
                CafeDb.New();
            }
            finally
            {
                Environment.CurrentDirectory = oldFolder;
                Directory.Delete(folder, true);
            }
            using (var context = new CafeContext())
            {
                Assert.Equal(2, context.Cashiers.Count());
                Assert.Equal(5, context.Shops.Count());
                Assert.Single(context.TableHalls);
                var category = context.FoodCategories.Single();
                Assert.Equal("НАПИТКИ", category.Name);
                // The image id is the path relative to the current directory, not the full
                // temporary path.
                Assert.Equal(Path.Combine("Menu", "Напитки", "_category.png"), category.ImageId);
                Assert.Equal("ЧАЙ", context.Foods.Single().Name);
            }
        }
    }
}
