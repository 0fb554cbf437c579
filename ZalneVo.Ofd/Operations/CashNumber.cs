/*
 * Asks the API to assign a cash number through the "setCashNumber" method. The caller gets the
 * number as the reply's Message text. It gets null when the HTTP call fails or the API reports an
 * error; API errors are also shown to the user through the logger. Each instance builds its own
 * ApiClient from the given settings.
 */
using ZalneVo.Ofd.Base;
using ZalneVo.Ofd.Data;
using ZalneVo.Ofd.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace ZalneVo.Ofd.Operations
{
    public class CashNumber
    {
        #region //// INFRASTRACTURE ////
        private readonly Settings _settings;
        private readonly ApiClient _client;
        private readonly ILogger _logger;

        public CashNumber(Settings settings, ILogger logger)
        {
            _settings = settings;
            // A logger is required because failures are reported only through it, never thrown.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _client = new ApiClient(_settings, _logger);
        }
        #endregion

        public string Get() 
        {
            var req = new Request
            {
                Token = _settings.Token,
                Method = "setCashNumber"
            };
            var resp = _client.PostWithReturn<Response>(req);
            // Null here means ApiClient already logged a non-success HTTP status, or the body
            // deserialized to nothing.
            if (resp == null)
                return null;
            if (resp.IsSuccess)
            {
                return resp.Message;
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
        }
        #endregion
    }
}
