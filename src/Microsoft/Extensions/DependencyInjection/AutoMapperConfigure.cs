/*
 * Declares the mapping rules that turn TELTELIN hard-hat and AI writes into stored log models, and
 * hard-hat commands into vendor request bodies. AddTELTELIN builds the shared mapper from this
 * profile. For AI stats, Channel joins the two ids with an underscore, so AIId 7 and Node 2 give
 * "7_2".
 */
using AutoMapper;
using VelraTro.AutoMapper;
using VelraTro.Security.Hardware.TELTELIN.Request;
using VelraTro.Security.Model;

namespace Microsoft.Extensions.DependencyInjection
{
    class AutoMapperConfigure : AutoMapperConfiguration
    {
        public override void Configure()
        {
            // Any positive Charging value counts as charging: 1 maps to true, and 0 maps to false.
            CreateMap<WriteHardHatRealtimeRequest, HardHatRealtimeLog>()
                .ForMember(d => d.IsCharging, opt => opt.MapFrom(s => s.Charging > 0));
            // SOS writes map member to member by matching names, with no custom rules.
            CreateMap<WriteHardHatSOSRequest, HardHatSOSAlarmLog>();

            //request
            CreateMap<SendHardHatVoiceRequest, SendVoiceRequest>()
                .ForMember(d => d.Data, opt => opt.MapFrom(s => string.Join(",", s.Channels)));
            // Like the voice map above, Channels are flattened into one comma-separated Data
            // string, so channels "3" and "5" become "3,5".
            CreateMap<SetHardHatRateRequest, SetRateRequest>()
                .ForMember(d => d.Data, opt => opt.MapFrom(s => string.Join(",", s.Channels)));

            // Like the other counts, Fire and Smoke raise their flag above zero; the four image
            // fields stay unset here and are filled from the saved snapshot.
            CreateMap<WriteAIRequest, AIStats>()
                .ForMember(d => d.Channel, opt => opt.MapFrom(s => $"{s.AIId}_{s.Node}"))
                .ForMember(d => d.IsInside, opt => opt.MapFrom(s => s.Inside > 0))
                .ForMember(d => d.IsFire, opt => opt.MapFrom(s => s.Fire > 0))
                .ForMember(d => d.IsSmoke, opt => opt.MapFrom(s => s.Smoke > 0))
                .ForMember(d => d.IsAlarm, opt => opt.MapFrom(s => s.Status > 0))
                .ForMember(d => d.ImageUrl, opt => opt.Ignore())
                .ForMember(d => d.ImageMD5, opt => opt.Ignore())
                .ForMember(d => d.ImageWidth, opt => opt.Ignore())
                .ForMember(d => d.ImageHeight, opt => opt.Ignore());
        }
    }
}
