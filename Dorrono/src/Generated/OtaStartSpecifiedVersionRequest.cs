/*
 * Defines the request for the ota_start_specified_version service, its per-field presence flags,
 * and typed helpers to call or serve the service. The request type stores four optional fields
 * whose getters throw when their flag is clear. It converts to and from JSON carrying only present
 * fields, and wraps that JSON in UTF-8 bytes. OtaStartSpecifiedVersionRequestService works on
 * those bytes: Call encodes a request and decodes the reply into OtaStartSpecifiedVersionResponse,
 * while Register decodes incoming requests, runs the handler and encodes its response. Both use
 * device route scope.
 */
using System.Text.Json.Serialization;
using System.Text.Json;
using Dorrono;

namespace Dorrono.Generated;

/// <summary>
/// Holds one flag per request field. The setters are internal, so outside code can read the flags,
/// but only the property setters and FromJson in this assembly change them.
/// </summary>
public sealed class OtaStartSpecifiedVersionRequestValidity
{
    [JsonPropertyName("app_type")]
    public bool App_type { get; internal set; }

    [JsonPropertyName("version")]
    public bool Version { get; internal set; }

    [JsonPropertyName("job_id")]
    public bool Job_id { get; internal set; }

    [JsonPropertyName("auto_download")]
    public bool Auto_download { get; internal set; }
}

/// <summary>
/// Device-scoped service request. Reading a field whose flag is clear throws
/// InvalidOperationException, and assigning null clears that flag.
/// </summary>
public sealed class OtaStartSpecifiedVersionRequest : IDorronoJsonPayload<OtaStartSpecifiedVersionRequest>, IDorronoServiceRequest<OtaStartSpecifiedVersionRequest, OtaStartSpecifiedVersionResponse>
{
    private string? _App_type;
    private string? _Version;
    private string? _Job_id;
    private bool? _Auto_download;
    [JsonPropertyName("app_type")]
    public string? App_type
    {
        get => IsValid.App_type
            ? _App_type
            : throw new InvalidOperationException("OtaStartSpecifiedVersionRequest.App_type is not present in this payload");
        set
        {
            _App_type = value;
            IsValid.App_type = value is not null;
        }
    }
    [JsonPropertyName("version")]
    public string? Version
    {
        get => IsValid.Version
            ? _Version
            : throw new InvalidOperationException("OtaStartSpecifiedVersionRequest.Version is not present in this payload");
        set
        {
            _Version = value;
            IsValid.Version = value is not null;
        }
    }
    [JsonPropertyName("job_id")]
    public string? Job_id
    {
        get => IsValid.Job_id
            ? _Job_id
            : throw new InvalidOperationException("OtaStartSpecifiedVersionRequest.Job_id is not present in this payload");
        set
        {
            _Job_id = value;
            IsValid.Job_id = value is not null;
        }
    }
    /// <summary>
    /// Auto_download is bool?, so false counts as present and only null makes it absent.
    /// </summary>
    [JsonPropertyName("auto_download")]
    public bool? Auto_download
    {
        get => IsValid.Auto_download
            ? _Auto_download
            : throw new InvalidOperationException("OtaStartSpecifiedVersionRequest.Auto_download is not present in this payload");
        set
        {
            _Auto_download = value;
            IsValid.Auto_download = value.HasValue;
        }
    }

    /// <summary>
    /// Copies only flagged fields; for example, a request with only Version set yields a single
    /// key, version.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dictionary = new Dictionary<string, object?>();
        if (IsValid.App_type)
        {
            dictionary["app_type"] = App_type;
        }
        if (IsValid.Version)
        {
            dictionary["version"] = Version;
        }
        if (IsValid.Job_id)
        {
            dictionary["job_id"] = Job_id;
        }
        if (IsValid.Auto_download)
        {
            dictionary["auto_download"] = Auto_download;
        }
        return dictionary;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Returns null for a non-object root and throws JsonException for unparsable text. A field of
    /// the wrong type, such as "auto_download":"true" given as a string, is caught and left absent
    /// while the other fields still load.
    /// </summary>
    public static OtaStartSpecifiedVersionRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }
        var obj = new OtaStartSpecifiedVersionRequest();
        if (root.TryGetProperty("app_type", out var app_typeElement))
        {
            try
            {
                var app_typeValue = JsonSerializer.Deserialize<string>(app_typeElement.GetRawText());
                if (app_typeValue is not null)
                {
                    obj.App_type = app_typeValue;
                    obj.IsValid.App_type = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("version", out var versionElement))
        {
            try
            {
                var versionValue = JsonSerializer.Deserialize<string>(versionElement.GetRawText());
                if (versionValue is not null)
                {
                    obj.Version = versionValue;
                    obj.IsValid.Version = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("job_id", out var job_idElement))
        {
            try
            {
                var job_idValue = JsonSerializer.Deserialize<string>(job_idElement.GetRawText());
                if (job_idValue is not null)
                {
                    obj.Job_id = job_idValue;
                    obj.IsValid.Job_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }
        if (root.TryGetProperty("auto_download", out var auto_downloadElement))
        {
            try
            {
                var auto_downloadValue = JsonSerializer.Deserialize<bool>(auto_downloadElement.GetRawText());
                obj.Auto_download = auto_downloadValue;
                obj.IsValid.Auto_download = true;
            }
            catch (JsonException)
            {
            }
        }
        return obj;
    }

    public byte[] ToDorronoPayloadBytes() => System.Text.Encoding.UTF8.GetBytes(ToJson());

    public static OtaStartSpecifiedVersionRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(System.Text.Encoding.UTF8.GetString(payload));

    public static string DorronoServiceName => "ota_start_specified_version";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    /// <summary>
    /// Marks this type as the request side of the service pair.
    /// </summary>
    public static string DorronoDirection => "request";

    [JsonPropertyName("is_valid")]
    public OtaStartSpecifiedVersionRequestValidity IsValid { get; } = new();
}

public static class OtaStartSpecifiedVersionRequestService
{
    /// <summary>
    /// Call and Register pass Name and the device scope directly, so both must stay equal to
    /// DorronoServiceName and DorronoRouteScope on the request type.
    /// </summary>
    public const string Name = "ota_start_specified_version";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Blocks on the session's raw call for up to timeoutMs (1000 ms by default), then decodes the
    /// reply payload. A non-object reply becomes InvalidOperationException and unparsable JSON
    /// escapes as JsonException. Exceptions from CallRawServiceName are not caught here.
    /// </summary>
    public static OtaStartSpecifiedVersionResponse Call(Session client, OtaStartSpecifiedVersionRequest request, uint timeoutMs = 1000)
    {
        var encoded = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, encoded, OtaStartSpecifiedVersionRequest.DorronoEncoding, timeoutMs);
        var decoded = OtaStartSpecifiedVersionResponse.FromDorronoPayloadBytes(response.Payload);
        return decoded ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    public static ServiceRegistration Register(Session client, Func<OtaStartSpecifiedVersionRequest, OtaStartSpecifiedVersionResponse> handler)
    {
        // Checked up front, so a null handler fails at registration instead of on the first
        // request.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
        {
            // Decodes the whole requestPayload array. A non-object body throws
            // InvalidOperationException out of the callback without calling handler. Otherwise the
            // handler's response is encoded to UTF-8 JSON bytes and returned as the reply.
            var decoded = OtaStartSpecifiedVersionRequest.FromDorronoPayloadBytes(requestPayload);
            if (decoded is null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            return handler(decoded).ToDorronoPayloadBytes();
        });
    }
}
