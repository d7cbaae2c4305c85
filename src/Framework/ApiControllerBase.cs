/*
 * Runs an action with the caller's actor and application read from headers, returns 200 with its
 * result, and turns any exception into 400 with the message.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.ApiUtils.Utils;
namespace GALREVAN.Framework.ApiUtils.Controllers;

public abstract class ApiControllerBase(IHttpRequestHelper httpRequestHelper, ILogger logger) : ControllerBase
{
    protected async Task<IActionResult> ExecuteFunction<T>(Func<Actor, Guid?, Task<T>> function)
    {
        try
        {
            var (actor, applicationId) = httpRequestHelper.GetRequestInfo(Request);
            var result = await function(actor, applicationId);
            // Results that already are Response records pass through; others are wrapped so bodies
            // carry a data field.
            return Ok(result as Response ?? new ResponseObject<T>(result));
        }
        catch (Exception e)
        {
            logger.LogError(e, e.Message);
            return BadRequest(new Response(e.Message));
        }
    }
}
