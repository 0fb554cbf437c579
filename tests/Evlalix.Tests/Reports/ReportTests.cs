/*
 * Prints cafe cheques and kitchen order slips through the report classes, then checks the lines
 * each print writes to printers/<printer>.txt under the current folder. Each test switches to a
 * fresh temporary current folder and afterwards restores the old folder and deletes the new one.
 * The printers collection keeps these tests from running in parallel. NewOrder builds one order
 * and sets the static footer and QR settings; tests that need those off override them afterwards.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.XtraReports.UI;
using EVLALIX.Library.SystemModels;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using Evlalix.Cafe.Report;
using Xunit;

namespace Evlalix.Tests.Reports
{
    /// <summary>Tests that print into printers/ under the current folder run alone, one at a time.</summary>
    [CollectionDefinition("printers", DisableParallelization = true)]
    public class PrintersCollection { }

    /// <summary>Each test prints in its own temporary current folder.</summary>
    [Collection("printers")]
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor, so this captures the folder before the
        /// switch.
        /// </summary>
        private readonly string _oldFolder = Environment.CurrentDirectory;
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evlalix-print-" + Guid.NewGuid())).FullName;

        public ReportTests() { Environment.CurrentDirectory = _folder; }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldFolder;
            // The recursive delete also removes the printer files written during the test.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Returns one entry per printed line, and throws if nothing was printed to that printer.
        /// </summary>
        private static string[] Printed(string printer) => File.ReadAllLines(Path.Combine("printers", printer + ".txt"));

        /// <summary>
        /// A base model that reports itself deleted. An item built on it is left out of the printed
        /// cheque.
        /// </summary>
        private class Deleted : IBaseModel<Guid>
        {
            public Guid Id => Guid.NewGuid();
            public bool IsDeleted => true;
            public Guid rowguid => Id;
            public DateTime ChangeDate => DateTime.Now;
        }

        private static Order NewOrder()
        {
            // The footer holds a line break, so it prints as two lines. The QR text's {0} is
            // filled with the order number, 7.
            PrintSettings.ChequeFooter = "Спасибо!" + Environment.NewLine + "До встречи";
            PrintSettings.PrintQrCode = true;
            PrintSettings.QrCodeText = "https://t.me/bot?start={0}";
            // Number 7 prints zero-padded as 007, and cash of 300 equals 2 × 150 for the only
            // printed item.
            var order = new Order { Number = 7, Table = "Стол 5", Waiter = "Анна", Notes = "без лука", Cash = 300,
                Client = new Client { Name = "Иван", Phone = "+7 900", AddressLine = "Лесная, 1" } };
            // Only this item prints: the next one is cancelled and the third is built on a deleted
            // model. So the amount to pay is 300.
            order.Items.Add(new OrderItem { Food = "Плов", FoodPrice = 150, Quantity = 2, State = OrderItemState.Ordered });
            order.Items.Add(new OrderItem { Food = "Чай", FoodPrice = 50, Quantity = 1, State = OrderItemState.Cancelled });
            order.Items.Add(new OrderItem(new Deleted()) { Food = "Суп", FoodPrice = 90, Quantity = 1, State = OrderItemState.Ordered });
            return order;
        }

        [Fact]
        public void ChequePrint80_PrintsPreBillThenCheque_WithPrintedItemsClientNotesQrAndFooter()
        {
            var order = NewOrder();
            // With no printer name, the print goes to the default printer file.
            new ReportPrintTool(new ChequePrint80(order)).Print();
            Assert.NotNull(order.ClosedDate); // the pre-bill stamps its print time
            // Printed again after ClosedDate is set, this time to a named printer, the order comes
            // out as the cheque rather than the pre-bill.
            new ReportPrintTool(new ChequePrint80(order)).Print("Касса");

            var preBill = Printed("default");
            Assert.Equal("ZalneVo", preBill[0]);
            Assert.Contains("ПРЕЧЕК № 007", preBill);
            Assert.Contains("Имя Иван", preBill);
            Assert.Contains("Адрес Лесная, 1", preBill);
            Assert.Contains("без лука", preBill);
            Assert.Contains("Плов 2 150 300", preBill);
            Assert.DoesNotContain(preBill, l => l.Contains("Чай") || l.Contains("Суп"));
            Assert.Contains("К оплате 300", preBill);
            Assert.Contains("Наличными 300", preBill);
            Assert.Contains("[QR: https://t.me/bot?start=7]", preBill);
            // The footer lines come last, followed by one empty line.
            Assert.Equal(new[] { "Спасибо!", "До встречи", "" }, preBill.Skip(preBill.Length - 3));

            var cheque = Printed("Касса");
            Assert.Contains("Чек № 007", cheque);
            // The cheque's print line shows the ClosedDate stamped by the pre-bill, as
            // day.month.year and then the time.
            Assert.Contains(order.ClosedDate.Value.ToString("dd.MM.yyyy   HH:mm"), cheque.Single(l => l.StartsWith("Чек напечатан")));
        }

        [Fact]
        public void ChequePrint80_LeavesOutClientNotesQrAndFooterWhenNotSet()
        {
            var order = NewOrder();
            order.Client = null;
            order.Notes = null;
            PrintSettings.PrintQrCode = false;
            // Client, notes, QR and footer are all cleared, so none of them should print.
            PrintSettings.ChequeFooter = "";
            new ChequePrint80(order).Print();

            var text = string.Join("\n", Printed("default"));
            Assert.DoesNotContain("Иван", text);
            Assert.DoesNotContain("без лука", text);
            Assert.DoesNotContain("[QR", text);
            Assert.DoesNotContain("Спасибо", text);
            // After trimming, the text ends with the cash line and the separator, with nothing
            // after them.
            Assert.EndsWith("Наличными 300\n--------------------------------", text.TrimEnd());
        }

        [Fact]
        public void ChequePrint_NarrowCheque_ShowsTheSameOrder()
        {
            // The narrow layout puts quantity × price = sum on one line.
            new ReportPrintTool(new ChequePrint(NewOrder())).Print("Касса");

            var cheque = Printed("Касса");
            Assert.Contains("ПРЕЧЕК № 007", cheque);
            Assert.Contains("Имя Иван", cheque);
            Assert.Contains("без лука", cheque);
            Assert.Contains("2 x 150 = 300", cheque);
            Assert.DoesNotContain(cheque, l => l.Contains("Чай") || l.Contains("Суп"));
            Assert.Contains("К оплате 300", cheque);
            Assert.Contains("Наличными 300", cheque);
            Assert.Equal(new[] { "Спасибо!", "До встречи", "" }, cheque.Skip(cheque.Length - 3));
        }

        [Fact]
        public void PrintOrderItem_ChoosesLayoutByPrinterTypeOrRepx_AndPrinterByName()
        {
            var request = new OrderRequest { OrderNumber = 12, PrintNumber = 3, Shop = "Кухня", Table = "5", Waiter = "Анна" };
            request.Items.Add(new OrderItem { Food = "Плов", Quantity = 2, Notes = "острый" });

            // Printer type 1 with a blank name prints the narrow slip to the default printer. Type
            // 0 with a name and the reprint flag prints the wide slip, with its reprint line, to
            // that printer.
            PrintHelper.PrintOrderItem(1, request, " ");
            PrintHelper.PrintOrderItem(0, request, "Кухня", true);
            var narrow = Printed("default");
            // Order number 12 prints zero-padded as 012, followed by the request number, table and
            // waiter.
            Assert.Equal(new[] { "Кухня", "Заказ № 012", "Запрос № 3", "Стол: 5", "Официант: Анна" }, narrow.Take(5));
            Assert.Equal(new[] { "Плов", "x 2", "острый", "" }, narrow.Skip(narrow.Length - 4));
            Assert.DoesNotContain("ПОВТОРНО", narrow);
            var wide = Printed("Кухня");
            Assert.Equal(new[] { "Кухня", "ПОВТОРНО", "Заказ № 012", "Запрос № 3", "Стол 5", "Официант Анна" }, wide.Take(6));
            Assert.Contains("Плов x 2", wide);

            // The layout beside the program wins over the printer type, and names its controls.
            var repx = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OrderPrint.repx");
            // A layout file beside the test assembly names the wider layout class and sets
            // label_Reprint's text. With it present, type 1 prints with that layout and that text.
            File.WriteAllText(repx, "<XtraReportsLayoutSerializer ControlType=\"Evlalix.Cafe.Report.OrderPrint80, Evlalix.Cafe.Report\">" +
                "<Item Name=\"label_Reprint\" Text=\"ЕЩЁ РАЗ\" /></XtraReportsLayoutSerializer>");
            // finally deletes the layout file even if printing throws, so later prints use the
            // built-in layouts.
            try { PrintHelper.PrintOrderItem(1, request, "Бар", true); }
            finally { File.Delete(repx); }
            Assert.Equal(new[] { "Кухня", "ЕЩЁ РАЗ", "Заказ № 012" }, Printed("Бар").Take(3));
        }
    }
}
