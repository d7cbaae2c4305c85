/*
 * Declares an empty generic broadcaster interface and its implementation.
 */
namespace GALREVAN.Framework.SignalRUtils;

public interface IBroadcaster<T>;
public class Broadcaster<T> : IBroadcaster<T>;
