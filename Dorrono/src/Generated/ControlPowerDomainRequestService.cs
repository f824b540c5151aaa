/*
 * Defines the request for the device-scoped control_power_domain service: an optional domain id
 * and an optional enable flag, with the same presence tracking, dictionary-based JSON and UTF-8
 * byte conversions as the other payloads. ControlPowerDomainRequestService is the typed front end.
 * Call encodes a request, sends it through the session and decodes a ControlPowerDomainResponse.
 * Register turns a typed handler into a raw callback that decodes the request bytes and encodes
 * the handler's reply. On both sides, a decode that yields null becomes an
 * InvalidOperationException.
 */
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

namespace Dorrono.Generated;

/// <summary>
/// Each field has one flag, set through internal setters, and the property setters make it true
/// only while the matching property holds a value.
/// </summary>
public sealed class ControlPowerDomainRequestValidity
{
    [JsonPropertyName("domain_id")]
    public bool Domain_id { get; internal set; }

    [JsonPropertyName("enable")]
    public bool Enable { get; internal set; }

}

public sealed class ControlPowerDomainRequest : IDorronoJsonPayload<ControlPowerDomainRequest>, IDorronoPayload<ControlPowerDomainRequest>, IDorronoServiceRequest<ControlPowerDomainRequest, ControlPowerDomainResponse>
{
    private string? _Domain_id;
    private bool? _Enable;

    [JsonPropertyName("is_valid")]
    public ControlPowerDomainRequestValidity IsValid { get; } = new();

    [JsonPropertyName("domain_id")]
    public string? Domain_id
    {
        get
        {
            if (!IsValid.Domain_id) throw new InvalidOperationException("ControlPowerDomainRequest.Domain_id is not present in this payload");
            return _Domain_id;
        }
        set
        {
            _Domain_id = value;
            // A null domain id clears the flag, so the request is then sent without a domain_id
            // key.
            IsValid.Domain_id = value != null;
        }
    }
    [JsonPropertyName("enable")]
    public bool? Enable
    {
        get
        {
            if (!IsValid.Enable) throw new InvalidOperationException("ControlPowerDomainRequest.Enable is not present in this payload");
            return _Enable;
        }
        set
        {
            _Enable = value;
            IsValid.Enable = value.HasValue;
        }
    }
    public Dictionary<string, object> ToDictionary()
    {
        var dict = new Dictionary<string, object>();
        if (IsValid.Domain_id) dict["domain_id"] = Domain_id!;
        // Enable false is still present and is written as "enable":false; only an unset Enable
        // drops the key.
        if (IsValid.Enable) dict["enable"] = Enable!;
        return dict;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    public static ControlPowerDomainRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        var message = new ControlPowerDomainRequest();
        if (root.TryGetProperty("domain_id", out var jsonDomain_id))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(jsonDomain_id.GetRawText());
                if (value != null)
                {
                    message.Domain_id = value;
                    message.IsValid.Domain_id = true;
                }
            }
            catch (JsonException) { /* ignore */ }
        }
        // A string such as "true", or a null, fails the bool conversion and leaves Enable absent
        // instead of throwing.
        if (root.TryGetProperty("enable", out var jsonEnable))
        {
            try
            {
                var value = JsonSerializer.Deserialize<bool>(jsonEnable.GetRawText());
                message.Enable = value;
                message.IsValid.Enable = true;
            }
            catch (JsonException) { /* ignore */ }
        }
        return message;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static ControlPowerDomainRequest? FromDorronoPayloadBytes(byte[] payload) =>
        FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Call and Register pass their own Name constant and a scope literal instead of reading these
    /// descriptors, so the name and the device scope have to agree in all three places.
    /// </summary>
    public static string DorronoServiceName => "control_power_domain";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";
}

public static class ControlPowerDomainRequestService
{
    /// <summary>
    /// Must match ControlPowerDomainRequest.DorronoServiceName, so that Call and Register use the
    /// same name as the request type advertises.
    /// </summary>
    public const string Name = "control_power_domain";
    /// <summary>
    /// Call and Register pass the enum literal directly, not this constant, so a scope change has
    /// to touch those calls too.
    /// </summary>
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Blocks for the reply, with a default timeout of 1000 ms passed to CallRawServiceName. A
    /// reply whose root is not a JSON object decodes to null and is turned into an exception, so
    /// the returned response is never null.
    /// </summary>
    public static ControlPowerDomainResponse Call(Session client, ControlPowerDomainRequest request, uint timeoutMs = 1000)
    {
        var rawRequest = request.ToDorronoPayloadBytes();
        var rawResponse = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, rawRequest, ControlPowerDomainRequest.DorronoEncoding, timeoutMs);
        var response = ControlPowerDomainResponse.FromDorronoPayloadBytes(rawResponse.Payload);
        if (response == null)
        {
            throw new InvalidOperationException("typed service response must decode from payload bytes");
        }
        return response;
    }

    public static ServiceRegistration Register(Session client, Func<ControlPowerDomainRequest, ControlPowerDomainResponse> handler)
    {
        // Checking here makes a null handler fail at registration instead of on the first incoming
        // request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            var requestMessage = ControlPowerDomainRequest.FromDorronoPayloadBytes(requestPayload);
            if (requestMessage == null)
            {
                // A request whose root is not a JSON object throws here, so the handler never
                // receives null.
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            // The handler has to return a response object, because its result is serialized
            // straight into the reply bytes.
            return handler(requestMessage).ToDorronoPayloadBytes();
        }, null);
    }
}
