/*
 * Response records nest, so ExecuteFunction passes any list or page through unwrapped.
 */
namespace GALREVAN.Framework.ApiUtils.Responses;

public record Response(string Message = null);
public record ResponseObject<T>(T Data) : Response;
public record ResponseList<T>(List<T> Data) : Response;
public record ResponsePagination<T>(List<T> Data, int TotalCount) : ResponseList<T>(Data);
