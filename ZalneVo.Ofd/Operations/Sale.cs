/*
 * Sends a sale receipt to the API. The caller builds the Request with its Method, staff name,
 * payment amounts and items. Send then stamps the token, company details and printer width from
 * settings onto it before posting. Each item's VAT is derived from its price and rate and sent
 * with it. The reply is returned unchecked: null on HTTP failure, otherwise test IsSuccess and
 * read Paycheck and Info.
 */
using ZalneVo.Ofd.Base;
using ZalneVo.Ofd.Data;
using ZalneVo.Ofd.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace ZalneVo.Ofd.Operations
{
    public class Sale
    {
        #region //// INFRASTRACTURE ////
        private readonly Settings _settings;
        private readonly ApiClient _client;
        private readonly ILogger _logger;
        
        public Sale(Settings settings, ILogger logger )
        {
            _settings = settings;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _client = new ApiClient(_settings, _logger);
        }
        #endregion

        /// <summary>
        /// Mutates the caller's request in place, overwriting any company or printer values it
        /// already had.
        /// </summary>
        public Response Send(Request request)
        {
            // Method is not set here, so the caller must supply it.
            request.Token = _settings.Token;
            request.CompanyName = _settings.CompanyName;
            request.CompanyINN = _settings.CompanyINN;
            request.CompanyAddress = _settings.CompanyAddress;
            request.PrinterSize = _settings.PrinterSize;

            return _client.PostWithReturn<Response>(request);
        }

        public class Request : RequestBase
        {
            public string CompanyName { get; set; }
            public string CompanyAddress { get; set; }
            public string CompanyINN { get; set; }
            public string StaffName { get; set; }
            public Param Params { get; set; }
            public int PrinterSize { get; set; } = 80;

            public class Param
            {
                public string PaycheckNumber { get; set; }
                
                public List<Item> Items { get; set; }

                public int ReceivedCash { get; set; }

                public int ReceivedCard { get; set; }
            }

            public class Item
            {
                public string Name { get; set; }

                public string Barcode { get; set; }

                public string ClassCode { get; set; }

                public string PackageCode { get; set; }

                public int Discount { get; set; }

                public int Amount { get; set; }
                
                public int Price { get; set; }
                
                public int VatPercent { get; set; }

                /// <summary>
                /// VAT is taken out of a VAT-inclusive price with integer division: Price 1120 at
                /// 12 gives 1120*12/112 = 120, and Price 1000 at 12 gives 12000/112 = 107 after
                /// truncation. A VatPercent of 0 yields 0. Newtonsoft serializes this get-only
                /// property, so it is sent as "vat".
                /// </summary>
                public int Vat { get => Price * VatPercent / (100 + VatPercent); }
            }
        }
        public class Response : ResponseBase
        {
            public string Paycheck { get; set; }
            public ChequeInfo Info { get; set; }
            public class ChequeInfo
            {
                public string TerminalId { get; set; }
                public string ReceiptSeq { get; set; }
                public string FiscalSign { get; set; }
                public string QrCodeURL { get; set; }
                public string DateTime { get; set; }
            }
        }
    }
}
