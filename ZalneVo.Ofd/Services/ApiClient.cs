/*
 * Posts any request object as camel-cased JSON to the API URL in settings and deserializes the
 * reply into the asked-for type. Calls block on the async HTTP methods. A non-success status is
 * logged with its body and turned into null, so callers see one null for every HTTP-level failure.
 * Network exceptions are not caught and reach the caller.
 */
using ZalneVo.Ofd.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Net.Http;
using System.Text;

namespace ZalneVo.Ofd.Services
{
    public class ApiClient
    {
        private readonly HttpClient _client;
        private readonly Settings _settings;
        private readonly ILogger _logger;

        public ApiClient(Settings settings, ILogger logger)
        {
            // Each ApiClient, and so each operation instance, owns its own HttpClient.
            _client = new HttpClient();
            _settings = settings;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }
        public T PostWithReturn<T>(object model)
            where T : class
        {
            // With no API_URL the empty string makes the Uri constructor throw UriFormatException
            // before anything is sent.
            var url = new Uri(_settings.API_URL ?? "");

            var serializeSettings = new JsonSerializerSettings();
            // Camel casing turns Token into "token" and ZReportId into "zReportId".
            serializeSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();

            var json = JsonConvert.SerializeObject(model, serializeSettings);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            // Blocking on Result wraps network failures in an AggregateException that is not
            // caught here.
            var response = _client.PostAsync(url, content).Result;

            var answer = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                _logger.LogWarning($"! {response.StatusCode}: {answer}");
                // default(T) is null because T is constrained to a class.
                return default(T);
            }

            // Newtonsoft matches property names case-insensitively by default, so camel-cased
            // reply fields still bind to the PascalCase properties.
            return JsonConvert.DeserializeObject<T>(answer);
        }
    }
}
