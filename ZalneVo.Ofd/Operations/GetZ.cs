/*
 * Queries one Z report by its index through "getZreportInfo", sending the printer width from
 * settings. Its Response does not derive from ResponseBase because Message is a structured object
 * here, not text. IsSuccess repeats the base rule that Error must equal "false". The reply is
 * returned unchecked and may be null when the HTTP call fails. MessageInfo holds the report's
 * counters, receipt range, open and close times and the Paycheck string as the API sends them.
 */
using ZalneVo.Ofd.Base;
using ZalneVo.Ofd.Data;
using ZalneVo.Ofd.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace ZalneVo.Ofd.Operations
{
    public class GetZ
    {
        #region //// INFRASTRACTURE ////
        private readonly Settings _settings;
        private readonly ApiClient _client;
        private readonly ILogger _logger;

        public GetZ(Settings settings, ILogger logger)
        {
            _settings = settings;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _client = new ApiClient(_settings, _logger);
        }
        #endregion

        public Response Go(int zIndex)
        {
            var req = new Request();
            req.Method = "getZreportInfo";
            req.Token = _settings.Token;
            // The settings value always overwrites the Request default of 80, so that default only
            // matters for Request objects built elsewhere.
            req.PrinterSize = _settings.PrinterSize;
            // Serialized as "zReportId" because ApiClient camel-cases property names.
            req.ZReportId = zIndex;
            return _client.PostWithReturn<Response>(req);
        }

        public class Request : RequestBase
        {
            public int ZReportId { get; set; }
            public int PrinterSize { get; set; } = 80;
        }
        public class Response
        {
            public string Error { get; set; }
            /// <summary>
            /// Same rule as ResponseBase: any Error value other than exactly "false", including
            /// null, counts as failure.
            /// </summary>
            public bool IsSuccess { get => Error == "false"; }
            public MessageInfo Message { get; set; }
        }
        public class MessageInfo
        {
            public string Paycheck { get; set; }
            public int Number { get; set; }
            public int Count { get; set; }
            public int TotalRefundCount { get; set; }
            public string FirstReceiptSeq { get; set; }
            public string LastReceiptSeq { get; set; }
            public int TotalSaleCount { get; set; }
            public int TotalRefundCash { get; set; }
            public int TotalRefundCard { get; set; }
            public int TotalRefundVAT { get; set; }
            public string OpenTime { get; set; }
            public string TerminalID { get; set; }
            public int TotalSaleCard { get; set; }
            public string CloseTime { get; set; }
            public string AppletVersion { get; set; }
            public int TotalSaleCash { get; set; }
            public int TotalSaleVAT { get; set; }
        }
    }
}
