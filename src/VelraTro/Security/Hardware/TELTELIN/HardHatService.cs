/*
 * Implements the TELTELIN hard-hat hardware service. Realtime and SOS logs go to the injected
 * IHardHatHandle, whose DownstreamService the constructor points back at this instance. Rate and
 * voice commands are mapped to vendor request bodies and POSTed as JSON through the named
 * "TELTELIN" HTTP client. A command's result comes only from the HTTP status: 200 is success, and
 * a few known failure codes are logged with the vendor's meaning.
 */
using VelraTro.Json;
using VelraTro.Security.Hardware.TELTELIN.Abstractions;
using VelraTro.Security.Hardware.TELTELIN.Request;
using VelraTro.Security.Model;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.TELTELIN
{
    [HardwareProducer(Constant.ProviderName)]
    [HardwareVersion("5.0")]
    public class HardHatService : HardHatServiceBase
    {
        private readonly IHardHatHandle _handle;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IServiceProvider _provider;
        private readonly ILogger _logger;
        public HardHatService(IHardHatHandle handle, ILoggerFactory loggerFactory, IHttpClientFactory httpClientFactory, IServiceProvider provider) : base(loggerFactory)
        {
            this._logger = loggerFactory.CreateLogger<HardHatService>();
            this._provider = provider;
            this._httpClientFactory = httpClientFactory;
            this._handle = handle;
            handle.DownstreamService = this;
        }

        public override Task<bool> SetRateAsync(SetHardHatRateRequest request)
        {
            // The mapping turns Channels into a comma-separated Data string before the body is
            // posted.
            return this.ExecuteAsync("/api/device/uploadRate", request.Convert<SetRateRequest>());
        }
        public override Task<bool> SendVoiceAsync(SendHardHatVoiceRequest request)
        {
            return this.ExecuteAsync("/api/device/sendVoice", request.Convert<SendVoiceRequest>());
        }
        public override Task<bool> RealtimeAsync(HardHatRealtimeLog item)
        {
            // Both log writes are passed to the handle unchanged.
            return _handle.WriteAsync(item);
        }

        public override Task<bool> SOSAsync(HardHatSOSAlarmLog item)
        {
            return _handle.WriteAsync(item);
        }

        protected override IModelBinderFactory GetModelBinderFactory()
        {
            return _provider.GetService<Abstractions.IModelBinderFactory>();
        }

        /// <summary>
        /// Posts the request and reads back a typed response; a non-success status throws instead
        /// of returning.
        /// </summary>
        private async Task<TResponse> ExecuteAsync<TRequest, TResponse>(string requestUri, TRequest request)
        {
            TResponse _response;

            // Uses the named "TELTELIN" client, so the base address and any policies come from its
            // registration.
            using (var client = this._httpClientFactory.CreateClient(Constant.ProviderName))
            {
                using (var content = new StringContent(JsonConvert.SerializeObject(request, Constant.WebApiSerializerSettings)))
                {
                    using (var response = await client.PostAsync(requestUri, content))
                    {
                        // Runs after the client's retries, so it sees only the last response.
                        response.EnsureSuccessStatusCode();
                        var json = await response.Content.ReadAsStringAsync();
                        // Drops any text in front of the JSON when the body ends with a closing
                        // bracket, so OK{"code":0} becomes {"code":0}. A body ending in "}" cannot
                        // pass the array check below, so it is never trimmed a second time.
                        int pos = 0;
                        if (json.EndsWith("}") && json.Contains("{"))
                        {
                            pos = json.IndexOf("{");
                            // A position of 0 means the body already starts with the bracket, so
                            // nothing is removed.
                            if (pos > 0)
                            {
                                json = json.Remove(0, pos);
                            }
                        }

                        if (json.EndsWith("]") && json.Contains("["))
                        {
                            pos = json.IndexOf("[");
                            if (pos > 0)
                            {
                                json = json.Remove(0, pos);
                            }
                        }

                        _response = JsonConvert.DeserializeObject<TResponse>(json, Constant.WebApiSerializerSettings);
                    }
                }
            }

            return _response;
        }

        /// <summary>
        /// Unlike the typed overload, this one does not throw on a failure status; it turns the
        /// status into a bool instead.
        /// </summary>
        private async Task<bool> ExecuteAsync<TRequest>(string requestUri, TRequest request)
        {
            bool result = false;
            // The URL, the request body and the vendor's meaning, one to a line.
            string messageFormat = string.Join(Environment.NewLine, "Url：{0}", "Request：{1}", "Message：{2}");
            using (var client = this._httpClientFactory.CreateClient(Constant.ProviderName))
            {
                var requestContent = JsonConvert.SerializeObject(request, Constant.WebApiSerializerSettings);
                // Sent as UTF-8 with an application/json content type.
                using (var content = new StringContent(requestContent, Encoding.UTF8, "application/json"))
                {
                    using (var response = await client.PostAsync(requestUri, content))
                    {
                        // Only 200 counts as success, so another 2xx status such as 204 returns
                        // false. The client's policy retries 404, 408 and 5xx, so a 408 reaches
                        // this switch only after those retries are used up.
                        switch (response.StatusCode)
                        {
                            case HttpStatusCode.OK:
                                result = true;
                                break;
                            // These five statuses carry vendor-defined meanings and are logged
                            // with the URL and request body; any other status returns false
                            // without a log.
                            case HttpStatusCode.Unauthorized:
                                result = false;
                                _logger.LogError(string.Format(messageFormat, response.RequestMessage.RequestUri.AbsoluteUri, requestContent, "鉴权失败"));
                                break;
                            case HttpStatusCode.MethodNotAllowed:
                                result = false;
                                _logger.LogError(string.Format(messageFormat, response.RequestMessage.RequestUri.AbsoluteUri, requestContent, "签名验证失败"));
                                break;
                            case HttpStatusCode.ProxyAuthenticationRequired:
                                result = false;
                                _logger.LogError(string.Format(messageFormat, response.RequestMessage.RequestUri.AbsoluteUri, requestContent, "参数错误"));
                                break;
                            case HttpStatusCode.RequestTimeout:
                                result = false;
                                _logger.LogError(string.Format(messageFormat, response.RequestMessage.RequestUri.AbsoluteUri, requestContent, "数据上传时间超时"));
                                break;
                            case HttpStatusCode.Conflict:
                                result = false;
                                _logger.LogError(string.Format(messageFormat, response.RequestMessage.RequestUri.AbsoluteUri, requestContent, "非法imei"));
                                break;
                            default:
                                result = false;
                                break;
                        }
                    }
                }
            }
            return result;
        }
    }
}
