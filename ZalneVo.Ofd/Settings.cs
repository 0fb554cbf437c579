/*
 * Holds the fiscal integration settings of one cash register, which Session loads per cashier and
 * caches. Display names supply the field labels, and StringLength requires the marked text fields
 * to have 1 to 250 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalneVo.Ofd
{
	/// <summary>
	/// Use gates every fiscal operation in Session; when it is false, they return without
	/// contacting the service.
	/// </summary>
	public class Settings
	{
		//Main settings
		[Display(Name = "Использовать")]
		public bool Use { get; set; }

		[StringLength(250, MinimumLength = 1)]
		[Display(Name = "Адрес API")]
		public string API_URL { get; set; } = "http://localhost:8347/uzpos";

		[StringLength(250, MinimumLength = 1)]
		[Display(Name = "Токен")]
		public string Token { get; set; } = "YOUR_API_TOKEN";

		//KKM settings
		[Display(Name = "Виртуал касса")]
		public string CashNumber { get; set; }

		[StringLength(250, MinimumLength = 1)]
		[Display(Name = "Название компании")]
		public string CompanyName { get; set; } = "Example\u00A0MCHJ";

		[StringLength(250, MinimumLength = 1)]
		[Display(Name = "Адрес компании")]
		public string CompanyAddress { get; set; } = "Tashkent";

		[StringLength(250, MinimumLength = 1)]
		[Display(Name = "ИНН")]
		public string CompanyINN { get; set; } = "123456";

		/// <summary>
		/// Width of the receipt printer paper, 80 by default.
		/// </summary>
		[Display(Name = "Размер бумаги чек принтера")]
		public int PrinterSize { get; set; } = 80;

		//Service settings
		[Display(Name = "MXIK, за обслуживание")]
		public string ServiceClassCode { get; set; }

		/// <summary>
		/// Sent as the service line's package code. Whether that line is added depends only on
		/// ServiceClassCode being non-blank, so this value may be null in a sent request.
		/// </summary>
		[Display(Name = "Код единицы, за обслуживание")]
		public string ServicePackageCode { get; set; }
	}
}
