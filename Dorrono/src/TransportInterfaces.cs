using System;

namespace Dorrono;

/// <summary>
/// Registers a callback with the native core and returns the handle that owns the registration
/// through an out parameter; the status reports whether the handle is usable.
/// </summary>
public delegate dorrono_status_t HandleOwnedRegistration<THandle, in TCallback>(TCallback callback, out THandle handle)
    where THandle : struct
    where TCallback : Delegate;

/// <summary>
/// Publishing and subscribing work on raw bytes, and the caller supplies the encoding. Topics are
/// given either by explicit name or by a message name resolved through a route scope.
/// </summary>
public interface IRawMessageClient
{
    /// <summary>
    /// Publish a raw payload on the specified topic.
    /// </summary>
    /// <param name="topicName">Topic name to publish to.</param>
    /// <param name="payload">Raw payload bytes to publish.</param>
    /// <param name="encoding">Encoding format of the payload.</param>
    /// <param name="qos">Quality of Service level.</param>
    void PublishRaw(string topicName, byte[] payload, dorrono_encoding_t encoding, int qos);

    /// <summary>
    /// Publish a raw payload using a route scope.
    /// </summary>
    /// <param name="messageName">Message name to resolve.</param>
    /// <param name="routeScope">Route scope for topic resolution.</param>
    /// <param name="payload">Raw payload bytes to publish.</param>
    /// <param name="encoding">Encoding format of the payload.</param>
    /// <param name="qos">Quality of Service level.</param>
    void PublishRawName(
        string messageName,
        dorrono_topic_route_scope_t routeScope,
        byte[] payload,
        dorrono_encoding_t encoding,
        int qos);

    /// <summary>
    /// Subscribe to messages on a specific topic.
    /// </summary>
    /// <param name="topicName">Topic name to subscribe to.</param>
    /// <param name="callback">Callback invoked when messages are received.</param>
    /// <param name="userData">User data passed to callback.</param>
    /// <returns>Subscription handle for managing the subscription.</returns>
    Subscription SubscribeRaw(
        string topicName,
        Action<string, byte[], nuint, object?> callback,
        object? userData = null);

    /// <summary>
    /// Subscribe to messages using a route scope instead of a raw topic name.
    /// </summary>
    /// <param name="messageName">Message name to resolve.</param>
    /// <param name="routeScope">Route scope for topic resolution.</param>
    /// <param name="callback">Callback invoked when messages are received.</param>
    /// <param name="userData">User data passed to callback.</param>
    /// <returns>Subscription handle for managing the subscription.</returns>
    Subscription SubscribeRawName(
        string messageName,
        dorrono_topic_route_scope_t routeScope,
        Action<string, byte[], nuint, object?> callback,
        object? userData = null);
}

/// <summary>
/// Service calls and registrations keyed by a service name resolved through a route scope. The
/// timeout is in milliseconds, and the handler receives the request bytes with their length and
/// encoding.
/// </summary>
internal interface IRawServiceClient
{
    ServiceResponse CallRawServiceName(
        string serviceName,
        dorrono_topic_route_scope_t routeScope,
        byte[] requestPayload,
        dorrono_encoding_t encoding,
        uint timeoutMs);

    ServiceRegistration RegisterRawServiceName(
        string serviceName,
        dorrono_topic_route_scope_t routeScope,
        Func<string, string, byte[], nuint, dorrono_encoding_t, object?, object?> handler,
        object? userData);
}
