/*
 * Fetches the last sale's receipt through "printLastPaycheck". It prints the base64 PDF it gets
 * back and returns the receipt details. A failed API reply is logged and yields null. A print
 * failure is logged but still returns the details, so a receipt can be recorded even when nothing
 * printed. The nested Response mirrors Sale.Response field for field.
 */
using ZalneVo.Ofd.Base;
using ZalneVo.Ofd.Data;
using ZalneVo.Ofd.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace ZalneVo.Ofd.Operations
{
    public class GetLastSale
    {
        #region //// INFRASTRACTURE ////
        private readonly Settings _settings;
        private readonly ApiClient _client;
        private readonly ILogger _logger;

        public GetLastSale(Settings settings, ILogger logger)
        {
            _settings = settings;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _client = new ApiClient(_settings, _logger);
        }
        #endregion

        public Response.ChequeInfo Go()
        {
            var req = new Request
            {
                Token = _settings.Token,
                Method = "printLastPaycheck"
            };
            var resp = _client.PostWithReturn<Response>(req);
            if (resp == null)
                return null;
            if (resp.IsSuccess)
            {
                // PdfPrinter swallows its own errors, so this catch mainly sees a null or
                // malformed base64 Paycheck from Convert.FromBase64String.
                try
                {
                    PdfPrinter.Print(Convert.FromBase64String(resp.Paycheck));
                }
                catch (Exception e)
                {
                    _logger.LogWarning(e.Message);
                }
                // Info is returned even if printing failed above.
                return resp.Info;
            }
            else
            {
                _logger.LogWarning(resp.Message);
                return null;
            }
        }

        #region //// INFRASTRACTURE ////

        public class Request : RequestBase
        {
        }
        public class Response : ResponseBase
        {
            public string Paycheck { get; set; }
            public ChequeInfo Info { get; set; }
            /// <summary>
            /// DateTime is kept as the API's raw string; no parsing is done here.
            /// </summary>
            public class ChequeInfo
            {
                public string TerminalId { get; set; }
                public string ReceiptSeq { get; set; }
                public string FiscalSign { get; set; }
                public string QrCodeURL { get; set; }
                public string DateTime { get; set; }
            }
        }
        #endregion
    }
}
