/*
 * Registers the database and services, creates the SQLite schema, then serves controllers; each
 * request scope gets its own database context.
 */
using GALREVAN.BaseContact.Business.ResContact;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.SignalRUtils;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddApiVersioning()
    .AddSqlite<BaseDbContext>(builder.Configuration.GetConnectionString("Default"))
    .AddScoped<IResPartnerService, ResPartnerService>()
    .AddScoped<IResContactService, ResContactService>()
    .AddSingleton<IHttpRequestHelper, HttpRequestHelper>()
    .AddSingleton(typeof(IBroadcaster<>), typeof(Broadcaster<>))
    .AddControllers();

var app = builder.Build();
// EnsureCreated runs before any request so the tables exist, building the schema from the model
// without migrations.
using (var scope = app.Services.CreateScope())
    scope.ServiceProvider.GetRequiredService<BaseDbContext>().Database.EnsureCreated();
app.MapControllers();
app.Run();
