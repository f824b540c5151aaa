/*
 * Models the get_one_frame request with two optional string fields, and the static helper that
 * calls or serves the service on device route scope. The fields follow the same presence scheme as
 * the JSON types, with IsValid flags guarding the getters, but the gateway payload uses the
 * Protobuf message from Dorrono.GatewayRos. ToProtobufMessage copies present fields into that
 * message and FromProtobufMessage copies non-empty ones back, so empty strings do not survive a
 * round trip. The JSON methods convert the same fields to and from a dictionary-based JSON object.
 */
namespace Dorrono.Generated;

#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Dorrono.GatewayRos;

/// <summary>
/// Flags set when Camera_id or Image_format holds a non-null value. Both the JSON and Protobuf
/// conversions read them.
/// </summary>
public sealed class GetOneFrameRequestValidity
{
    [JsonPropertyName("camera_id")]
    public bool Camera_id { get; internal set; }
    [JsonPropertyName("image_format")]
    public bool Image_format { get; internal set; }
}

public sealed class GetOneFrameRequest : IDorronoJsonPayload<GetOneFrameRequest>, IDorronoPayload<GetOneFrameRequest>, IDorronoServiceRequest<GetOneFrameRequest, GetOneFrameResponse>
{
    private string? _Camera_id;
    private string? _Image_format;

    [JsonPropertyName("camera_id")]
    public string? Camera_id
    {
        get
        {
            // Throws for an absent field, including one dropped by FromProtobufMessage because its
            // string was empty.
            if (!IsValid.Camera_id)
            {
                throw new InvalidOperationException("GetOneFrameRequest.Camera_id is not present in this payload");
            }
            return _Camera_id;
        }
        set
        {
            _Camera_id = value;
            // Null clears presence, which also makes ToProtobufMessage leave CameraId unset.
            IsValid.Camera_id = value is not null;
        }
    }

    [JsonPropertyName("image_format")]
    public string? Image_format
    {
        get
        {
            if (!IsValid.Image_format)
            {
                throw new InvalidOperationException("GetOneFrameRequest.Image_format is not present in this payload");
            }
            return _Image_format;
        }
        set
        {
            _Image_format = value;
            IsValid.Image_format = value is not null;
        }
    }

    [JsonPropertyName("is_valid")]
    public GetOneFrameRequestValidity IsValid { get; } = new GetOneFrameRequestValidity();

    public Dictionary<string, object?> ToDictionary()
    {
        Dictionary<string, object?> payload = new Dictionary<string, object?>();
        // Only present fields are written. With just Image_format set to "jpeg", ToJson gives
        // {"image_format":"jpeg"}.
        if (IsValid.Camera_id)
        {
            payload["camera_id"] = Camera_id;
        }
        if (IsValid.Image_format)
        {
            payload["image_format"] = Image_format;
        }
        return payload;
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Unknown keys are ignored, and a non-string or null value for either key leaves that field
    /// absent without failing the parse.
    /// </summary>
    public static GetOneFrameRequest? FromJson(string json)
    {
        using JsonDocument document = JsonDocument.Parse(json);
        JsonElement root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        GetOneFrameRequest message = new GetOneFrameRequest();
        if (root.TryGetProperty("camera_id", out JsonElement Camera_idElement))
        {
            try
            {
                string? _Camera_id = JsonSerializer.Deserialize<string>(Camera_idElement.GetRawText());
                if (_Camera_id is not null)
                {
                    message.Camera_id = _Camera_id;
                    message.IsValid.Camera_id = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        if (root.TryGetProperty("image_format", out JsonElement Image_formatElement))
        {
            try
            {
                string? _Image_format = JsonSerializer.Deserialize<string>(Image_formatElement.GetRawText());
                if (_Image_format is not null)
                {
                    message.Image_format = _Image_format;
                    message.IsValid.Image_format = true;
                }
            }
            catch (JsonException)
            {
            }
        }

        return message;
    }

    public Dorrono.GatewayRos.GetOneFrameRequest ToProtobufMessage()
    {
        Dorrono.GatewayRos.GetOneFrameRequest message = new Dorrono.GatewayRos.GetOneFrameRequest();
        // The null check repeats the rule kept by the setters. Fields that fail it stay at the
        // Protobuf message's default.
        if (IsValid.Camera_id && Camera_id is not null)
        {
            message.CameraId = Camera_id;
        }
        if (IsValid.Image_format && Image_format is not null)
        {
            message.ImageFormat = Image_format;
        }
        return message;
    }

    public byte[] ToProtobufBytes()
    {
        return ToProtobufMessage().ToByteArray();
    }

    public static GetOneFrameRequest? FromProtobufMessage(Dorrono.GatewayRos.GetOneFrameRequest pb)
    {
        GetOneFrameRequest message = new GetOneFrameRequest();
        // Empty strings count as absent. A request built with Camera_id set to "" is sent by
        // ToProtobufMessage with CameraId "", and here IsNullOrEmpty makes the receiver leave
        // Camera_id unset, so its getter throws.
        if (!string.IsNullOrEmpty(pb.CameraId))
        {
            message.Camera_id = pb.CameraId;
            message.IsValid.Camera_id = true;
        }
        if (!string.IsNullOrEmpty(pb.ImageFormat))
        {
            message.Image_format = pb.ImageFormat;
            message.IsValid.Image_format = true;
        }
        return message;
    }

    public static GetOneFrameRequest? FromProtobufBytes(byte[] payload)
    {
        // Malformed Protobuf bytes return null instead of throwing; Register below turns that null
        // into InvalidOperationException.
        try
        {
            return FromProtobufMessage(Dorrono.GatewayRos.GetOneFrameRequest.Parser.ParseFrom(payload));
        }
        catch (InvalidProtocolBufferException)
        {
            return null;
        }
    }

    /// <summary>
    /// The gateway payload is the Protobuf form, matching DorronoEncoding below; the JSON methods
    /// are not used on this path.
    /// </summary>
    public byte[] ToDorronoPayloadBytes()
    {
        return ToProtobufBytes();
    }

    public static GetOneFrameRequest? FromDorronoPayloadBytes(byte[] payload)
    {
        return FromProtobufBytes(payload);
    }

    public static string DorronoServiceName { get; } = "get_one_frame";
    public static dorrono_topic_route_scope_t DorronoRouteScope { get; } = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    /// <summary>
    /// Protobuf here, unlike the JSON encoding of the get_gcode_list and get_log_list requests.
    /// Call sends this value with the payload.
    /// </summary>
    public static dorrono_encoding_t DorronoEncoding { get; } = dorrono_encoding_t.DORRONO_ENCODING_PROTOBUF;
    public static string DorronoDirection { get; } = "request";
}

public static class GetOneFrameRequestService
{
    public const string Name = "get_one_frame";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Sends the Protobuf request bytes with a default 1000 ms timeout and decodes the reply
    /// through GetOneFrameResponse.FromDorronoPayloadBytes. It throws InvalidOperationException
    /// when that yields null.
    /// </summary>
    public static GetOneFrameResponse Call(Session client, GetOneFrameRequest request, uint timeoutMs = 1000)
    {
        byte[] requestPayload = request.ToDorronoPayloadBytes();
        ServiceResponse result = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, requestPayload, GetOneFrameRequest.DorronoEncoding, timeoutMs);
        GetOneFrameResponse? response = GetOneFrameResponse.FromDorronoPayloadBytes(result.Payload);
        return response ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    public static ServiceRegistration Register(Session client, Func<GetOneFrameRequest, GetOneFrameResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        // The callback decodes the full requestPayload array, ignoring requestPayloadSize and the
        // encoding argument, then re-encodes the handler's response.
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE, (string topicName, string serviceName, byte[] requestPayload, nuint requestPayloadSize, dorrono_encoding_t encoding, object? userData) =>
        {
            GetOneFrameRequest? request = GetOneFrameRequest.FromDorronoPayloadBytes(requestPayload);
            if (request is null)
            {
                throw new InvalidOperationException("typed service request must decode from payload bytes");
            }
            GetOneFrameResponse response = handler(request);
            return response.ToDorronoPayloadBytes();
        });
    }
}
