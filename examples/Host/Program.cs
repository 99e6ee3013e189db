// The platform's part, as far as the driver needs it: MVC on Newtonsoft.Json, CAP, the driver's
// registration, the two handles and the hardware endpoint through which the platform hands a raw
// body to a driver.
using System;
using System.IO;
using Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.Security;
using VelraTro.Security.Model;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers().AddNewtonsoftJson();
builder.Services.AddCap(options =>
{
    options.UsePostgreSql(builder.Configuration.GetConnectionString("CAP"));
    options.RegisterExtension(new Stubs.InMemoryMessageQueueExtension());
});
builder.Services.AddTELTELIN(builder.Configuration["TELTELIN:BaseAddress"]);
builder.Services.AddSingleton<IAIHandle, PlatformHandle>();
builder.Services.AddSingleton<IHardHatHandle, PlatformHandle>();

var app = builder.Build();
app.MapControllers();
app.MapPost("/hardware/{deviceType}/{dataType}", async (DeviceType deviceType, string dataType, HttpRequest request, IServiceProvider provider) =>
{
    using (var body = new MemoryStream())
    {
        await request.Body.CopyToAsync(body);
        return await provider.GetHardwareService(new DeviceModel { DeviceType = deviceType, ProducerCode = "TELTELIN" }).ExecuteAsync(dataType, body.ToArray());
    }
});
app.Run();
