/*
 * Opens a new Z report through the "openZreport" method. The raw reply is returned without checks,
 * so callers must handle null and test IsSuccess themselves. Settings supply only the token.
 */
using ZalneVo.Ofd.Base;
using ZalneVo.Ofd.Data;
using ZalneVo.Ofd.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace ZalneVo.Ofd.Operations
{
    public class OpenZ
    {
        #region //// INFRASTRACTURE ////
        private readonly Settings _settings;
        private readonly ApiClient _client;
        private readonly ILogger _logger;

        public OpenZ(Settings settings, ILogger logger)
        {
            _settings = settings;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _client = new ApiClient(_settings, _logger);
        }
        #endregion

        /// <summary>
        /// Nothing is logged on an API error; callers read Message from the returned reply.
        /// </summary>
        public Response Do()
        {
            var req = new Request
            {
                Token = _settings.Token,
                Method = "openZreport"
            };
            return _client.PostWithReturn<Response>(req);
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
