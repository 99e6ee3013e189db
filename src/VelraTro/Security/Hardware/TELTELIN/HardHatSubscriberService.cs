/*
 * Consumes the hard-hat realtime and SOS messages from CAP, converts each request into its log
 * model and hands it to the hardware service registered for hard hats from this producer. Both
 * handlers share ExecuteAsync, which resolves that service on each call and reads its result as a
 * bool. A false result becomes a FailException, so the message handling ends in an error rather
 * than completing quietly.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.CAP;
using VelraTro.Security.Hardware.TELTELIN.Request;
using VelraTro.Security.Model;
using VelraTro.Services;
using Microsoft.Extensions.Logging;
using ICapPublisher = VelraTro.CAP.ICapPublisher;

namespace VelraTro.Security.Hardware.TELTELIN
{
    public class HardHatSubscriberService : BaseSubscriberService, IHardHatSubscriberService
    {
        #region Private fields

        private readonly ILogger _logger;
        private readonly IServiceProvider _provider;
        private readonly ICapPublisher _capPublisher;

        #endregion

        #region Constructors

        public HardHatSubscriberService(ILogger<HardHatSubscriberService> logger,
                                        ICapPublisher capPublisher,
                                        IServiceProvider provider) : base(provider)
        {
            _logger = logger;
            _provider = provider;
            _capPublisher = capPublisher;
        }

        #endregion

        #region Public methods

        [CapSubscribe("ReceiveHardHatRealtimeByTELTELIN")]
        public async Task RealtimeAsync(WriteHardHatRealtimeRequest request)
        {
            // A request for which HasVal returns false is dropped without error and nothing is
            // recorded.
            if (request.HasVal())
            {
                // The string "Realtime" tells the resolved service which kind of record the model
                // is; SOSAsync passes "SOS" together with an alarm log model.
                var result = await ExecuteAsync("Realtime", request.Convert<HardHatRealtimeLog>());
                if (false == result)
                {
                    throw new FailException("记录失败");
                }
            }
        }

        [CapSubscribe("ReceiveHardHatSOSByTELTELIN")]
        public async Task SOSAsync(WriteHardHatSOSRequest request)
        {
            if (request.HasVal())
            {
                var result = await ExecuteAsync("SOS", request.Convert<HardHatSOSAlarmLog>());
                if (false == result)
                {
                    throw new FailException("记录失败");
                }
            }
        }

        #endregion

        #region Private methods

        private async Task<bool> ExecuteAsync<TModel>(string dataType, TModel model) where TModel : IHardwareEntity
        {
            // The lookup key is the device type plus Constant.ProviderName, so every TELTELIN
            // hard-hat message goes to the same service.
            var service = _provider.GetHardwareService(new DeviceModel()
            {
                DeviceType = DeviceType.HardHat_Actual,
                ProducerCode = Constant.ProviderName
            });

            var result = await service.ExecuteAsync(dataType, model);
            return result.ChangeType<bool>();
        }

        #endregion
    }
}
