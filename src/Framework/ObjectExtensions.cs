/*
 * Copies objects between types via a JSON round trip, matching properties by name.
 */
using System.Text.Json;
namespace GALREVAN.Framework.Common;

public static class ObjectExtensions
{
    public static TDestination AutoMap<TSource, TDestination>(this TSource source) => JsonSerializer.Deserialize<TDestination>(JsonSerializer.Serialize(source));
}
