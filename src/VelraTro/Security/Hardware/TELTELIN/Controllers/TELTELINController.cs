/*
 * Receives hardware pushes over HTTP and forwards them to the CAP message bus. Each action
 * publishes the bound request under a fixed topic name and answers 200 OK, leaving storage to the
 * subscribers of those topics.
 */
using System;
using System.Threading.Tasks;
using VelraTro.CAP;
using VelraTro.Security.Hardware.TELTELIN.Request;
using VelraTro.Swagger;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace VelraTro.Security.Hardware.TELTELIN.Controllers
{
    /// <summary>
    /// 安全帽
    /// </summary>
    [Hidden]
    [Route("teltelin")]
    [ApiController]
    [AllowAnonymous]
    public class TELTELINController : ControllerBase
    {
        private readonly ICapPublisher _capPublisher;
        private readonly IServiceProvider _provider;

        public TELTELINController(ICapPublisher capPublisher, IServiceProvider provider)
        {
            _provider = provider;
            _capPublisher = capPublisher;
        }

        /// <summary>
        /// AI 识别信息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost("AI/Update")]
        public async Task<IActionResult> AIUpdateAsync(WriteAIRequest request)
        {
            // Publishes only when at least one violation or hazard count is positive; Persons and
            // Status are not part of the sum. With NoHats 2 and the rest 0 the sum is 2 and the
            // message goes out; with all five at 0 nothing is published, but the caller still gets
            // 200.
            if ((request.NoHats + request.NoVests + request.Inside + request.Fire + request.Smoke) > 0)
            {
                await _capPublisher.PublishAsync("ReceiveAIStatsByTELTELIN", request);
            }

            return Ok();
        }

        /// <summary>
        /// 安全帽实时信息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost("HardHat/Update")]
        public async Task<IActionResult> HardHatUpdateAsync(WriteHardHatRealtimeRequest request)
        {
            // This topic name matches the CapSubscribe topic on
            // HardHatSubscriberService.RealtimeAsync; the SOS action below pairs with SOSAsync in
            // the same way.
            await _capPublisher.PublishAsync("ReceiveHardHatRealtimeByTELTELIN", request);

            return Ok();
        }

        /// <summary>
        /// 报警求救消息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost("HardHat/SOS")]
        public async Task<IActionResult> HardHatSOSAsync(WriteHardHatSOSRequest request)
        {
            await _capPublisher.PublishAsync("ReceiveHardHatSOSByTELTELIN", request);

            return Ok();
        }
    }
}
