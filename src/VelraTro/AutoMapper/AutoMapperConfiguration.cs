using AutoMapper;

namespace VelraTro.AutoMapper
{
    /// <summary>
    /// A driver's mapping profile: Configure holds its CreateMap calls.
    /// </summary>
    public abstract class AutoMapperConfiguration : Profile
    {
        /// <summary>
        /// The mapper that Convert&lt;T&gt;() uses, built when a driver is registered.
        /// </summary>
        public static IMapper Mapper { get; set; }

        protected AutoMapperConfiguration()
        {
            Configure();
        }

        public abstract void Configure();
    }
}
