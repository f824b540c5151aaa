namespace Dorrono.Generated;

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;


/// <summary>
/// One flag per field. Because the setters are internal, outside code changes a flag only by
/// assigning the matching GetParameterRequest property.
/// </summary>
public sealed class GetParameterRequestValidity
{
    [JsonPropertyName("node_name")]
    public bool Node_name { get; internal set; }

    [JsonPropertyName("name")]
    public bool Name { get; internal set; }
}

public sealed class GetParameterRequest : IDorronoJsonPayload<GetParameterRequest>, IDorronoServiceRequest<GetParameterRequest, GetParameterResponse>
{
    private string? _Node_name;
    [JsonPropertyName("node_name")]
    public string? Node_name
    {
        get
        {
            // An absent field throws instead of returning null, so check IsValid.Node_name first
            // when the field may be missing.
            if (!IsValid.Node_name)
                throw new InvalidOperationException("GetParameterRequest.Node_name is not present in this payload");
            return _Node_name;
        }
        set
        {
            _Node_name = value;
            // Assigning null clears the flag, which makes the getter throw and drops the key from
            // ToDictionary.
            IsValid.Node_name = value is not null;
        }
    }
    private string? _Name;
    [JsonPropertyName("name")]
    public string? Name
    {
        get
        {
            if (!IsValid.Name)
                throw new InvalidOperationException("GetParameterRequest.Name is not present in this payload");
            return _Name;
        }
        set
        {
            _Name = value;
            IsValid.Name = value is not null;
        }
    }

    [JsonPropertyName("is_valid")]
    public GetParameterRequestValidity IsValid { get; } = new();

    /// <summary>
    /// Builds the wire object from present fields only; with Node_name "motor" and Name unset,
    /// ToJson yields {"node_name":"motor"}. IsValid is never added, so "is_valid" never reaches the
    /// payload.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var payload = new Dictionary<string, object?>();
        if (IsValid.Node_name)
            payload["node_name"] = Node_name;
        if (IsValid.Name)
            payload["name"] = Name;
        return payload;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static GetParameterRequest? FromJson(string json)
    {
        // Malformed text throws JsonException here, outside the per-field catches. A valid root
        // that is not an object returns null, and unknown properties are ignored.
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;

        var model = new GetParameterRequest();
        if (root.TryGetProperty("node_name", out var node_nameValue))
        {
            try
            {
                // A JSON null decodes to null and is skipped. A non-string value throws
                // JsonException, which is swallowed. Either way the field stays absent and the
                // rest of the request still decodes.
                var decoded = JsonSerializer.Deserialize<string>(node_nameValue.GetRawText());
                if (decoded is not null)
                {
                    model.Node_name = decoded;
                    model.IsValid.Node_name = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        if (root.TryGetProperty("name", out var nameValue))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(nameValue.GetRawText());
                if (decoded is not null)
                {
                    model.Name = decoded;
                    model.IsValid.Name = true;
                }
            }
            catch (JsonException)
            {
                // Ignored.
            }
        }
        return model;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static GetParameterRequest? FromDorronoPayloadBytes(byte[] payload)
        => FromJson(Encoding.UTF8.GetString(payload));


    // DORRONO generated metadata used by service helpers.
    public static string DorronoServiceName => "get_parameter";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";

}

public static class GetParameterRequestService
{
    /// <summary>
    /// Repeats DorronoServiceName; both must be changed together.
    /// </summary>
    public const string Name = "get_parameter";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Missing fields in the reply do not fail here; they throw only when read. A reply whose root
    /// is not an object decodes to null and becomes InvalidOperationException, while malformed JSON
    /// surfaces as JsonException from the parser.
    /// </summary>
    public static GetParameterResponse Call(Session client, GetParameterRequest request, uint timeoutMs = 1000)
    {
        var payload = request.ToDorronoPayloadBytes();
        var reply = client.CallRawServiceName(Name, RouteScope, payload, GetParameterRequest.DorronoEncoding, timeoutMs);
        var typed = GetParameterResponse.FromDorronoPayloadBytes(reply.Payload);
        if (typed is null) throw new InvalidOperationException("typed service response must decode from payload bytes");
        return typed;
    }

    public static ServiceRegistration Register(Session client, Func<GetParameterRequest, GetParameterResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        // Only the request payload argument is used. The handler's typed response is encoded the
        // same way as outgoing requests.
        return client.RegisterRawServiceName(Name, RouteScope, (_, _, requestPayload, _, _, _) =>
        {
            var typedRequest = GetParameterRequest.FromDorronoPayloadBytes(requestPayload);
            if (typedRequest is null) throw new InvalidOperationException("typed service request must decode from payload bytes");
            return handler(typedRequest).ToDorronoPayloadBytes();
        });
    }
};
