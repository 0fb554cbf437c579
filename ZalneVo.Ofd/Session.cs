/*
 * Reads the selected cashier's fiscal settings from the database once and caches them in a static
 * field that every method shares until ReloadSettings clears it. The fiscal operations do nothing
 * when no settings exist or Use is off. OpenZ and CloseZ open and close the Z-report on the fiscal
 * service, and CloseZ then fetches and prints the report. SendSale builds a sale request from a
 * stored order, adds a service line for any payment beyond the item totals, and sends it. It then
 * stores the fiscal response, marks the order registered and prints the receipt, and SendSaleAsync
 * runs it on a background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZalneVo.Ofd.Data;
using ZalneVo.Ofd.Operations;
using ZalneVo.Ofd.Services;
using ZalneVo.Ofd.Views;

namespace ZalneVo.Ofd
{
	public class Session
	{
		/// <summary>
		/// Both values are read from the shared application settings on every access. A missing
		/// cashier id becomes 0, which the methods below treat as no register selected.
		/// </summary>
		internal static string ConnectionString => Evlalix.Cafe.Core.AppSettings.ConnectionString;
		internal static int CashierId => Evlalix.Cafe.Core.AppSettings.CashierId.GetValueOrDefault(0);
		/// <summary>
		/// Loaded lazily for CashierId and cleared only by ReloadSettings, so a change of cashier
		/// takes effect only after ReloadSettings is called.
		/// </summary>
		private static Settings _settings = null;

		/// <summary>
		/// One logger is passed to every operation object, and OpenSaleView uses it for its own
		/// errors.
		/// </summary>
		private static ILogger _logger = new MessageBoxLogger();

		public static Settings GetSettings()
		{
			try
			{
				// Unlike IsUsed, a missing cashier throws here instead of giving a negative
				// result.
				if (CashierId == 0)
					throw new Exception("Касса не выбрана.");

				if (_settings == null)
					_settings = SettingsService.GetFromDb(CashierId);

				// Gives null both when no settings row exists and when Use is false, so callers
				// cannot tell these two cases apart.
				if (_settings == null || !_settings.Use)
					return null;

				return _settings;
			}
			catch (Exception e)
			{

				throw e;
			}
		}

		public static bool IsUsed()
		{
			try
			{
				if (CashierId == 0)
					return false;

				if (_settings == null)
					_settings = SettingsService.GetFromDb(CashierId);

				if (_settings == null)
					return false;

				return _settings.Use;
			}
			catch (Exception e)
			{

				throw e;
			}
		}

		/// <summary>
		/// Only drops the cache; the next method that needs settings reads them from the database
		/// again.
		/// </summary>
		internal static void ReloadSettings()
		{
			_settings = null;
		}

		public static void OpenZ()
		{
			try
			{
				if (_settings == null)
					_settings = SettingsService.GetFromDb(CashierId);

				if (_settings == null || !_settings.Use)
					return;

				var operation = new OpenZ(_settings, _logger);
				var response = operation.Do();

				if (!response.IsSuccess) {
					// An already open Z-report counts as success, so calling OpenZ twice does not
					// throw. Any other failure message is thrown.
					if(response.Message.Contains("ERROR_ZREPORT_IS_ALREADY_OPEN") == false)
                    {
						throw new Exception(response.Message);
                    }
				}
			}
			catch (Exception e)
			{

				throw e;
			}
		}

		public static void CloseZ()
		{
			try
			{
				if (_settings == null)
					_settings = SettingsService.GetFromDb(CashierId);

				if (_settings == null || !_settings.Use)
					return;

				var operation = new CloseZ(_settings, _logger);
				var response = operation.Do();

				if (!response.IsSuccess) {
					throw new Exception(response.Message);
				}
				else
				{
					// The report is requested only after a successful close. A failed fetch is
					// skipped without an error, so the close still counts as done.
					var getter = new GetZ(_settings, _logger);
					var getterResponse = getter.Go(1);

					if (getterResponse.IsSuccess) {
						PdfPrinter.Print(Convert.FromBase64String(getterResponse.Message.Paycheck));
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		internal static void SendSale(int chequeId)
        {
			try
			{
				if (_settings == null)
					_settings = SettingsService.GetFromDb(CashierId);

				if (_settings == null || !_settings.Use)
					return;

				using (var db = new DatabaseContext(ConnectionString))
				{
					// Returns if a sale record for this order already exists, so repeated calls do
					// not register the same cheque twice.
					if (db.OFD.Any(a => a.DocID == chequeId && a.DocType == "sale"))
						return;

					var order = db.Orders.FirstOrDefault(f => f.Id == chequeId);
					// Money is sent in hundredths and quantities in thousandths, truncated by the
					// int cast. For example, Cashless 10.50 plus Online 2.00 gives ReceivedCard
					// 1250, and Quantity 1.5 gives Amount 1500. Only items with a positive
					// quantity are included.
					var request = new Sale.Request
					{
						StaffName = "Кассыр",
						Method = "sale",
						Params = new Sale.Request.Param
						{
							PaycheckNumber = order.Id.ToString(),
							ReceivedCard = (int)((order.Cashless + order.Online) * 100), 
							ReceivedCash = (int)(order.Cash * 100),
							Items = order.Items
											.Where(item => item.Quantity > 0)
											.Select(item => new Sale.Request.Item
											{
												Name = item.Food.Name,
												Barcode = "",
												ClassCode = item.Food.IdentityCode,
												PackageCode = item.Food.PackageCode?.ToString() ?? "",
												Price = (int)(item.Amount * 100),
												Amount = (int)(item.Quantity * 1000),
												Discount = 0,
												VatPercent = item.Food.VAT ?? 0
											}).ToList()
						}
					};
					// An order with no positive-quantity items is not sent and gets no OFD record.
					if (request.Params.Items.Count == 0)
						return;


					// Any payment beyond the sum of all item amounts, including items filtered out
					// above, becomes a service line. For example, Cash 100, Cashless 20 and Online
					// 0 against items worth 110 give 10, sent as Price 1000 for one unit (Amount
					// 1000).
					var serviceAmount = order.Cash + order.Cashless + order.Online - order.Items.Sum(s => s.Amount);
					if (serviceAmount != 0 && !string.IsNullOrWhiteSpace(_settings.ServiceClassCode))
					{
						request.Params.Items.Add(new Sale.Request.Item
						{
							Name = "За обслуживание",
							Barcode = "",
							ClassCode = _settings.ServiceClassCode,
							PackageCode = _settings.ServicePackageCode,
							Price = (int)(serviceAmount * 100),
							Amount = 1000,
							Discount = 0,
							VatPercent = 0
						});
					}

					var operation = new Sale(_settings, _logger);
					var response = operation.Send(request);

					// A rejected sale stores nothing, so the order stays unregistered and can be
					// sent again.
					if (!response.IsSuccess)
                    {
						new SaleRegisterErrorForm(response.Message).ShowDialog();
						return;
                    }

					// The receipt arrives as Base64. The OFD record and the order flag are saved
					// in one SaveChanges before printing.
					var pBytes = Convert.FromBase64String(response.Paycheck);
					db.OFD.Add(new Data.OFD
					{
						DocType = "sale",
						VCNumber = _settings.CashNumber ?? "?",
						DocID = chequeId,
						FiscalSign = response.Info.FiscalSign,
						TerminalId = response.Info.TerminalId,
						ReceiptSeq = response.Info.ReceiptSeq,
						QrCodeURL = response.Info.QrCodeURL,
						Paycheck = pBytes,
						SendTime = DateTime.Now
					});
					order.OfdRegistered = true;
					db.SaveChanges();
					PdfPrinter.Print(pBytes);
				}
			}
			catch (Exception e)
			{
				// The error is shown to the user and then thrown on to the caller.
				new SaleRegisterErrorForm(e.Message).ShowDialog();
				throw e;
			}
		}

		/// <summary>
		/// The task is not returned, so an exception from SendSale reaches no caller; only the
		/// dialog that SendSale shows reports it.
		/// </summary>
		public static void SendSaleAsync(int chequeId)
		{
			Task.Factory.StartNew(() =>
			{
				SendSale(chequeId);
			});
		}

		public static void GetLastSale()
		{
			try
			{
				if (_settings == null)
					_settings = SettingsService.GetFromDb(CashierId);

				if (_settings == null || !_settings.Use)
					return;

				var operation = new GetLastSale(_settings, _logger);
				operation.Go();
			}
			catch (Exception e)
			{

				throw e;
			}
		}

		public static void OpenSaleView(int docId)
		{
			try
			{
				using (var db = new DatabaseContext(ConnectionString))
				{
					// Collects both sale and refund records for the order. With none stored, a
					// single sale view is still opened for the id.
					var docs = db.OFD
						.Where(f => f.DocID == docId && (f.DocType == "sale" || f.DocType == "refund"));

					if (!docs.Any()) {
						new SaleView(docId, "sale").ShowDialog();
						return;
					}

					foreach (var doc in docs)
						new SaleView(doc.DocID, doc.DocType).ShowDialog();
				}
			}
			catch (Exception e)
			{
				// Errors here are only logged, not thrown, unlike the other methods.
				_logger.LogException(e);
			}
		}
	}
}
