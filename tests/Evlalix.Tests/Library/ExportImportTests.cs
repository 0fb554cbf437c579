/*
 * Exercises the import/export library in three ways. It exports orders into an Orders folder, one
 * file per opening day, and reads them back. It checks that a file is refused when its serialized
 * content holds a type the binder does not accept. It round-trips bytes and strings through the
 * generic cipher helper. MakeOrder gives each order a single item, so the item sum can be checked
 * after the round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;
using ZalneVo.IE;
using ZalneVo.IE.Models;

namespace Evlalix.Tests.Library
{
    public class ExportImportTests
    {
        private static Order MakeOrder(int id, DateTime opened)
        {
            // Three at 50 gives the item sum of 150 that is asserted after import.
            return new Order
            {
                Id = id, Table = "Стол " + id, Waiter = "Анна", OpenDate = opened, ClosedDate = opened.AddHours(1), Cash = 150m,
                Items = new List<OrderItem> { new OrderItem { Id = Guid.NewGuid(), OrderId = id, Food = "Чай", FoodPrice = 50m, Quantity = 3m, State = "Заказано" } }
            };
        }

        [Fact]
        public void ExportWritesOneFilePerDayAndImportReadsTheSameOrders()
        {
            var dir = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N"));
            // Orders 1 and 2 open on the same day, even though order 2 closes after midnight, and
            // order 3 opens on the next day. So exactly two files are expected, named by the
            // opening date as day, month and year.
            var orders = new List<Order> { MakeOrder(1, new DateTime(2024, 5, 1, 10, 0, 0)), MakeOrder(2, new DateTime(2024, 5, 1, 23, 30, 0)), MakeOrder(3, new DateTime(2024, 5, 2, 9, 0, 0)) };

            Export.ExportOrders(orders, dir);

            var folder = Path.Combine(dir, "Orders");
            // File names are sorted so the comparison does not depend on the order in which the
            // directory is listed.
            Assert.Equal(new[] { "01052024", "02052024" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            var back = Import.GetOrders(folder).OrderBy(o => o.Id).ToList();
            Assert.Equal(new[] { 1, 2, 3 }, back.Select(o => o.Id));
            Assert.Equal("Стол 2", back[1].Table);
            Assert.Equal(150m, back[2].Items.Single().Sum);
            // A folder that does not exist yields an empty list, not an exception.
            Assert.Empty(Import.GetOrders(Path.Combine(dir, "missing")));
        }

        [Fact]
        public void ImportRefusesAFileHoldingATypeTheBinderDoesNotAllow()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N"))).FullName;
            var file = Path.Combine(dir, "03052024");
            // A day-named file is built with the library's own serializer and compressor, but it
            // holds a StringBuilder instead of orders.
            File.WriteAllBytes(file, ByteCompressor.CompressBytes(Serializer.Serialize(new StringBuilder("x"))));

            // The import rethrows the failure with the file path in its message. The binder's
            // complaint, which names the refused type, is kept as the inner exception.
            var ex = Assert.Throws<Exception>(() => Import.GetOrders(dir));
            Assert.Contains(file, ex.Message);
            Assert.Contains("StringBuilder", ex.InnerException.Message);
        }

        [Fact]
        public void CipherUtilityRoundTripsBytesAndStringsAndAWrongPasswordFails()
        {
            var bytes = Encoding.UTF8.GetBytes("заказ 42");
            // The same password and salt must restore the original bytes, and the encrypted output
            // must differ from the input.
            var encrypted = CipherUtility.Encrypt<AesManaged>(bytes, "secret", "saltsalt");
            Assert.NotEqual(bytes, encrypted);
            Assert.Equal(bytes, CipherUtility.Decrypt<AesManaged>(encrypted, "secret", "saltsalt"));

            // The string overload returns text that decrypts back to the same string, here with a
            // different algorithm type.
            var text = CipherUtility.Encrypt<TripleDESCryptoServiceProvider>("Data Source=cafe.db", "secret", "saltsalt");
            Assert.Equal("Data Source=cafe.db", CipherUtility.Decrypt<TripleDESCryptoServiceProvider>(text, "secret", "saltsalt"));

            // ThrowsAny also accepts types derived from CryptographicException, so any such
            // failure on the wrong password passes.
            Assert.ThrowsAny<CryptographicException>(() => CipherUtility.Decrypt<AesManaged>(encrypted, "wrong", "saltsalt"));
        }
    }
}
