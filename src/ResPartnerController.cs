/*
 * Read-only HTTP endpoints for partner records, under a versioned route. Each action runs its work
 * inside the base class's ExecuteFunction, which passes in the calling actor and an optional
 * application id. Every handler uses that application id when present and otherwise the actor's
 * own, then hands the query to the partner service. The single-record endpoint can also attach the
 * partner's contacts.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.BaseContact.Business.ResContact;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.SignalRUtils;
using GALREVAN.ResContacts.Models;
namespace GALREVAN.ResPartners.Apis.Controllers;

[ApiVersion("1.0")]
[Route("v{api-version:apiVersion}/res-partner")]
[ApiController]
public class ResPartnerController : ApiControllerBase
{
    private readonly IResPartnerService _resPartnerService;
    private readonly IResContactService _resContactService;
    private readonly IBroadcaster<ResPartnerEntity> _resPartnerBroadcaster;

    public ResPartnerController(IResPartnerService resPartnerService, IResContactService resContactService, IBroadcaster<ResPartnerEntity> resPartnerBroadcaster,
     IHttpRequestHelper httpRequestHelper, ILogger<ResPartnerController> logger) :
        base(httpRequestHelper, logger)
    {
        _resPartnerService = resPartnerService;
        _resPartnerBroadcaster = resPartnerBroadcaster;
        _resContactService = resContactService;
    }

    [ProducesResponseType(typeof(ResponsePagination<ResPartnerViewModel>), 200)]
    [HttpGet]
    public async Task<IActionResult> GetAll([FromQuery] bool? isSmallStreet, [FromQuery] Guid? userId, [FromQuery] string type = "", [FromQuery] int page = 1, [FromQuery] int size = 20,
        [FromQuery] string sort = "", [FromQuery] string filter = "{ }") =>
        await ExecuteFunction(async (actor, applicationId) =>
        {
            // The filter JSON is read with the Web serializer options, so camelCase names such as
            // pageSize bind. The query-string values assigned next then overwrite the matching
            // fields. For example, filter {"pageSize":50} with no size parameter still ends with
            // PageSize 20.
            var queryModel = System.Text.Json.JsonSerializer.Deserialize<ResPartnerQueryModel>(filter, System.Text.Json.JsonSerializerOptions.Web);
            queryModel.Sort = sort;
            queryModel.PageSize = size;
            queryModel.CurrentPage = page;

            // Type becomes an empty string when omitted, because that is the parameter's default.
            // UserId and IsSmallStreet become null when absent, which also clears any values the
            // filter JSON gave them.
            queryModel.Type = type;
            queryModel.UserId = userId;
            queryModel.IsSmallStreet = isSmallStreet;
            return await _resPartnerService.GetAllAsync(applicationId ?? actor.ApplicationId, queryModel);
        });

    [ProducesResponseType(typeof(ResponsePagination<ResPartnerViewModel>), 200)]
    [HttpPost("filter")]
    public async Task<IActionResult> GetAll([FromBody] ResPartnerQueryModel queryModel) =>
        await ExecuteFunction(async (actor, applicationId) =>
        {
            return await _resPartnerService.GetAllAsync(applicationId ?? actor.ApplicationId, queryModel);
        });

    [ProducesResponseType(typeof(ResponseList<ResPartnerEntity>), 200)]
    [HttpGet("byuserid/{userid}")]
    public async Task<IActionResult> GetByUserId(Guid userid) =>
        await ExecuteFunction(async (actor, applicationId) =>
        {
            return await _resPartnerService.FindByUserIdAsync(applicationId ?? actor.ApplicationId, userid);
        }
    );

    [ProducesResponseType(typeof(ResponseObject<ResPartnerViewModel>), 200)]
    [HttpGet("{id:guid}")]
    public async Task<IActionResult> Get(Guid id, [FromQuery] bool includeContact) =>
        await ExecuteFunction(async (actor, applicationId) =>
        {
            // The id is resolved once so that the partner lookup and the contact lookup use the
            // same application.
            var appId = applicationId ?? actor.ApplicationId;
            var entity = await _resPartnerService.FindAsync(appId, id);

            var res = entity.AutoMap<ResPartnerEntity, ResPartnerViewModel>();
            // Contacts is only set when includeContact is true; otherwise it keeps whatever the
            // mapping produced.
            if (includeContact)
            {
                // Contacts are looked up by the partner id's string form, used as the reference
                // key.
                res.Contacts = await _resContactService.GetContactsByRefAsync(appId, id.ToString());
            }


            return res;
        }
    );

    [ProducesResponseType(typeof(ResponseObject<bool>), 200)]
    [HttpGet("{code}/is-available")]
    public async Task<IActionResult> CheckCodeIsAvailble(string code) =>
        await ExecuteFunction(async (user, applicationId) =>
        {
            return await _resPartnerService.IsCodeAvailable(applicationId ?? user.ApplicationId, null, code);
        }
    );

    [ProducesResponseType(typeof(ResponseObject<bool>), 200)]
    [HttpGet("{type}/{code}/is-available")]
    public async Task<IActionResult> CheckCodeByTypeIsAvailble(string type, string code) =>
        await ExecuteFunction(async (user, applicationId) =>
        {
            return await _resPartnerService.IsCodeByTypeAvailable(applicationId ?? user.ApplicationId, type, null, code);
        }
    );
}
