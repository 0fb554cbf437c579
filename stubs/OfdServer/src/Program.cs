// Stand-in for the fiscal module (a device behind an HTTP API) that ZalneVo.Ofd posts to: one
// URL, camel-cased JSON with "token" and "method"; answers carry "error" ("false" on success) and
// "message". State is kept in memory per token: the shift (Z report), receipt numbers, Z totals and
// the last paycheck. Start: mono OfdServer.exe http://localhost:8347/ [allowed tokens...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OfdServer
{
    class Z
    {
        public int Number, Count, SaleCash, SaleCard, SaleVat;
        public string FirstSeq, LastSeq, OpenTime, CloseTime;
    }

    class Till
    {
        public string CashNumber, TerminalId;
        public List<Z> Zs = new List<Z>();
        public Z Open => Zs.LastOrDefault(z => z.CloseTime == null);
        public int Seq;
        public JObject LastSale;
    }

    public static class Program
    {
        static readonly Dictionary<string, Till> Tills = new Dictionary<string, Till>();
        static List<string> _tokens;
        static string _prefix;

        public static void Main(string[] args)
        {
            _prefix = args.Length > 0 ? args[0] : "http://localhost:8347/";
            _tokens = args.Skip(1).ToList();
            var listener = new HttpListener();
            listener.Prefixes.Add(_prefix);
            listener.Start();
            Console.WriteLine("listening " + _prefix);
            while (true)
            {
                var ctx = listener.GetContext();
                string answer;
                try
                {
                    JObject req, resp;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        resp = Handle(req = JObject.Parse(reader.ReadToEnd()));
                    // getZreportInfo's message is an object for the caller, errors included.
                    if ((string)req["method"] == "getZreportInfo" && resp["message"].Type == JTokenType.String)
                        resp["message"] = new JObject { ["error"] = resp["message"] };
                    answer = resp.ToString(Formatting.None);
                }
                catch (JsonException e)
                {
                    ctx.Response.StatusCode = 400;
                    answer = Fail("ERROR_BAD_REQUEST: " + e.Message).ToString(Formatting.None);
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        static JObject Fail(string message) => new JObject { ["error"] = "true", ["message"] = message };
        static JObject Ok(object message) => new JObject { ["error"] = "false", ["message"] = JToken.FromObject(message) };
        static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        static string Money(long tiyin) => (tiyin / 100m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>A stable (not random) number from a text: FNV-1a over its UTF-8 bytes.</summary>
        static long Stable(string s)
        {
            ulong h = 14695981039346656037;
            foreach (var b in Encoding.UTF8.GetBytes(s))
                h = (h ^ b) * 1099511628211;
            return (long)(h % 1000000000000);
        }

        static JObject Handle(JObject req)
        {
            var token = (string)req["token"];
            if (string.IsNullOrWhiteSpace(token))
                return Fail("ERROR_TOKEN_IS_EMPTY");
            if (_tokens.Count > 0 && !_tokens.Contains(token))
                return Fail("ERROR_UNKNOWN_TOKEN");
            if (!Tills.TryGetValue(token, out var till))
                Tills[token] = till = new Till { CashNumber = "VC" + (Stable(token) % 100000000).ToString("D8"), TerminalId = "EP" + Stable("terminal" + token).ToString("D12") };
            int printerSize = (int?)req["printerSize"] ?? 80;

            switch ((string)req["method"])
            {
                case "setCashNumber":
                    return Ok(till.CashNumber);
                case "openZreport":
                    if (till.Open != null)
                        return Fail("ERROR_ZREPORT_IS_ALREADY_OPEN");
                    till.Zs.Add(new Z { Number = till.Zs.Count + 1, OpenTime = Now });
                    return Ok("Z" + till.Zs.Count);
                case "closeZreport":
                    if (till.Open == null)
                        return Fail("ERROR_ZREPORT_IS_NOT_OPEN");
                    var closing = till.Open;
                    closing.CloseTime = Now;
                    return Ok(closing.Number.ToString());
                case "getZreportInfo":
                    // 1 is the latest Z report (open or just closed), 2 the one before, and so on.
                    int index = till.Zs.Count - ((int?)req["zReportId"] ?? 1);
                    if (index < 0 || index >= till.Zs.Count)
                        return Fail("ERROR_ZREPORT_NOT_FOUND");
                    return Ok(ZInfo(till, till.Zs[index], printerSize));
                case "sale":
                    return Sale(till, req, printerSize);
                case "printLastPaycheck":
                    if (till.LastSale == null)
                        return Fail("ERROR_NO_PAYCHECK");
                    var last = Ok("OK");
                    last.Merge(till.LastSale);
                    return last;
                default:
                    return Fail("ERROR_UNKNOWN_METHOD: " + (string)req["method"]);
            }
        }

        static object ZInfo(Till till, Z z, int printerSize)
        {
            var lines = new List<string>
            {
                "Z REPORT No " + z.Number, "Terminal: " + till.TerminalId, "Opened: " + z.OpenTime, "Closed: " + (z.CloseTime ?? "-"),
                "Receipts: " + z.Count + " (" + z.FirstSeq + " - " + z.LastSeq + ")",
                "Sales cash: " + Money(z.SaleCash), "Sales card: " + Money(z.SaleCard), "Sales VAT: " + Money(z.SaleVat), "Refunds: 0",
            };
            return new
            {
                paycheck = PdfPaycheck.Build(printerSize, lines), number = z.Number, count = z.Count, totalRefundCount = 0,
                firstReceiptSeq = z.FirstSeq, lastReceiptSeq = z.LastSeq, totalSaleCount = z.Count,
                totalRefundCash = 0, totalRefundCard = 0, totalRefundVAT = 0, openTime = z.OpenTime, terminalID = till.TerminalId,
                totalSaleCard = z.SaleCard, closeTime = z.CloseTime, appletVersion = "OfdServer 1.0", totalSaleCash = z.SaleCash, totalSaleVAT = z.SaleVat,
            };
        }

        static JObject Sale(Till till, JObject req, int printerSize)
        {
            var z = till.Open;
            if (z == null)
                return Fail("ERROR_ZREPORT_IS_NOT_OPEN");
            var p = req["params"] as JObject;
            var items = (p?["items"] as JArray)?.OfType<JObject>().ToList();
            if (items == null || items.Count == 0)
                return Fail("ERROR_ITEMS_ARE_EMPTY");

            var lines = new List<string> { (string)req["companyName"], (string)req["companyAddress"], "INN: " + (string)req["companyINN"],
                "Cashier: " + (string)req["staffName"], "Paycheck No " + (string)p["paycheckNumber"], "" };
            long total = 0, vat = 0;
            foreach (var item in items)
            {
                // Price is the line's sum in tiyin with VAT inside it; amount is the quantity in thousandths.
                long price = (long?)item["price"] ?? 0, vatPercent = (long?)item["vatPercent"] ?? 0;
                long itemVat = price * vatPercent / (100 + vatPercent);
                total += price;
                vat += itemVat;
                lines.Add((string)item["name"]);
                lines.Add("  " + (((decimal?)item["amount"] ?? 0) / 1000).ToString(System.Globalization.CultureInfo.InvariantCulture) + " x " + Money(price) + "   VAT " + vatPercent + "% " + Money(itemVat));
            }
            int cash = (int?)p["receivedCash"] ?? 0, card = (int?)p["receivedCard"] ?? 0;
            string seq = (++till.Seq).ToString(), dateTime = Now;
            string sign = Stable(till.TerminalId + seq + total + dateTime).ToString("D12");
            string qr = _prefix + "check?t=" + till.TerminalId + "&r=" + seq + "&c=" + DateTime.Now.ToString("yyyyMMddHHmmss") + "&s=" + sign;
            lines.AddRange(new[] { "", "Total: " + Money(total), "incl. VAT: " + Money(vat), "Cash: " + Money(cash), "Card: " + Money(card),
                "Terminal: " + till.TerminalId, "Receipt: " + seq, "Fiscal sign: " + sign, dateTime, qr });

            z.Count++;
            z.FirstSeq = z.FirstSeq ?? seq;
            z.LastSeq = seq;
            z.SaleCash += cash;
            z.SaleCard += card;
            z.SaleVat += (int)vat;
            till.LastSale = new JObject
            {
                ["paycheck"] = PdfPaycheck.Build(printerSize, lines),
                ["info"] = JObject.FromObject(new { terminalId = till.TerminalId, receiptSeq = seq, fiscalSign = sign, qrCodeURL = qr, dateTime }),
            };
            var answer = Ok("OK");
            answer.Merge(till.LastSale);
            return answer;
        }
    }
}
