// Sign-in stand-in: the caller's application comes from a header.
namespace GALREVAN.Framework.ApiUtils.Utils;

public record Actor(Guid ApplicationId);

public interface IHttpRequestHelper
{
    (Actor, Guid?) GetRequestInfo(HttpRequest request);
}

public class HttpRequestHelper : IHttpRequestHelper
{
    /// <summary>
    /// A missing actor header gives an actor with Guid.Empty; the application id stays null when
    /// its header is absent.
    /// </summary>
    public (Actor, Guid?) GetRequestInfo(HttpRequest request) => (new(Header(request, "X-Actor-Application-Id") ?? Guid.Empty), Header(request, "X-Application-Id"));

    /// <summary>
    /// Missing or unparsable header values yield null rather than throwing.
    /// </summary>
    static Guid? Header(HttpRequest request, string name) => Guid.TryParse(request.Headers[name], out var id) ? id : null;
}
