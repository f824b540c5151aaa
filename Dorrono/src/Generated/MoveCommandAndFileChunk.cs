/*
 * Defines JSON message classes for a pub/sub and service layer, plus static helpers that send and
 * receive them. Each message keeps its fields in private nullable slots and tracks which fields
 * are present through a companion Validity object. Getters throw for absent fields, and setters
 * mark a field present only when given a non-null value. Encoding runs ToDictionary, which keeps
 * only present fields, then ToJson, then UTF-8 bytes. Decoding runs the reverse path and drops any
 * field whose JSON fails to convert, rather than failing the whole message. The PubSub and Service
 * classes wrap that byte path around the raw client calls for a fixed topic or service name in the
 * global route scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>
/// Presence flags for GetRtspUrlResponse, one per field. The setters are internal, so code outside
/// this assembly can only read them. They are not written by ToJson, because ToJson serializes the
/// dictionary rather than the object.
/// </summary>
public sealed class GetRtspUrlResponseValidity
{
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("rtsp_url")]
    public bool Rtsp_url { get; internal set; }
    [JsonPropertyName("expires_in_sec")]
    public bool Expires_in_sec { get; internal set; }
}

/// <summary>
/// Plain JSON payload with four optional fields. Unlike MoveCommand and FileChunk, it carries no
/// static topic description members.
/// </summary>
public sealed class GetRtspUrlResponse : IDorronoJsonPayload<GetRtspUrlResponse>, IDorronoPayload<GetRtspUrlResponse>
{
    /// <summary>
    /// A backing slot is read only when the matching IsValid flag is true. A slot that is null with
    /// its flag false means "absent", which differs from a present default such as false or 0.
    /// </summary>
    private bool? _Success;
    private string? _Message;
    private string? _Rtsp_url;
    private uint? _Expires_in_sec;

    [JsonPropertyName("success")]
    public bool? Success
    {
        // Reading an absent field throws InvalidOperationException instead of returning null.
        // Callers should test IsValid.Success first, for example after FromJson("{}").
        get => IsValid.Success ? _Success : throw new InvalidOperationException("GetRtspUrlResponse.Success is not present in this payload");
        // Assigning null clears presence. That both removes the field from ToDictionary and ToJson
        // and makes the getter throw.
        set { _Success = value; IsValid.Success = value is not null; }
    }

    [JsonPropertyName("message")]
    public string? Message
    {
        get => IsValid.Message ? _Message : throw new InvalidOperationException("GetRtspUrlResponse.Message is not present in this payload");
        set { _Message = value; IsValid.Message = value is not null; }
    }

    [JsonPropertyName("rtsp_url")]
    public string? Rtsp_url
    {
        get => IsValid.Rtsp_url ? _Rtsp_url : throw new InvalidOperationException("GetRtspUrlResponse.Rtsp_url is not present in this payload");
        set { _Rtsp_url = value; IsValid.Rtsp_url = value is not null; }
    }

    [JsonPropertyName("expires_in_sec")]
    public uint? Expires_in_sec
    {
        get => IsValid.Expires_in_sec ? _Expires_in_sec : throw new InvalidOperationException("GetRtspUrlResponse.Expires_in_sec is not present in this payload");
        set { _Expires_in_sec = value; IsValid.Expires_in_sec = value is not null; }
    }

    /// <summary>
    /// The flag object is created once per message and never replaced. It is marked "is_valid", but
    /// ToJson does not emit it.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public GetRtspUrlResponseValidity IsValid { get; } = new GetRtspUrlResponseValidity();

    /// <summary>
    /// Builds the wire shape by turning only flagged fields into keys. A message with only Success
    /// = true produces {"success": true}; absent fields are omitted, not written as null.
    /// </summary>
    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Success) { dict["success"] = Success; }
        if (IsValid.Message) { dict["message"] = Message; }
        if (IsValid.Rtsp_url) { dict["rtsp_url"] = Rtsp_url; }
        if (IsValid.Expires_in_sec) { dict["expires_in_sec"] = Expires_in_sec; }
        return dict;
    }

    /// <summary>
    /// Uses default JsonSerializer options, so key names come straight from the dictionary keys and
    /// values keep their runtime types.
    /// </summary>
    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>
    /// Malformed JSON makes JsonDocument.Parse throw JsonException, which is not caught here.
    /// Well-formed JSON whose root is not an object (an array, a number or null) yields null
    /// instead. Unknown properties are ignored, and the document is disposed when the method
    /// returns.
    /// </summary>
    public static GetRtspUrlResponse? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != JsonValueKind.Object) { return null; }
        var msg = new GetRtspUrlResponse();
        // Each field is decoded on its own from its raw text. A value of the wrong kind, such as
        // "success":"yes" or JSON null for this bool, raises JsonException. That exception is
        // swallowed, so the field stays absent while the other fields still load.
        if (document.RootElement.TryGetProperty("success", out var success_property)) { try { var value = JsonSerializer.Deserialize<bool>(success_property.GetRawText()); msg.Success = value; msg.IsValid.Success = true; } catch (JsonException) { } }
        // For string fields, a JSON null deserializes without error to null, and the `is { }
        // value` pattern rejects it. So "message": null leaves Message absent.
        if (document.RootElement.TryGetProperty("message", out var message_property)) { try { if (JsonSerializer.Deserialize<string>(message_property.GetRawText()) is { } value) { msg.Message = value; msg.IsValid.Message = true; } } catch (JsonException) { } }
        if (document.RootElement.TryGetProperty("rtsp_url", out var rtsp_url_property)) { try { if (JsonSerializer.Deserialize<string>(rtsp_url_property.GetRawText()) is { } value) { msg.Rtsp_url = value; msg.IsValid.Rtsp_url = true; } } catch (JsonException) { } }
        // Default options do not read numbers from strings. So "expires_in_sec":"60" fails and
        // stays absent, whereas 60 yields 60.
        if (document.RootElement.TryGetProperty("expires_in_sec", out var expires_in_sec_property)) { try { var value = JsonSerializer.Deserialize<uint>(expires_in_sec_property.GetRawText()); msg.Expires_in_sec = value; msg.IsValid.Expires_in_sec = true; } catch (JsonException) { } }
        return msg;
    }

    /// <summary>
    /// Returns the UTF-8 bytes of ToJson. FromDorronoPayloadBytes reverses this, so a round trip
    /// keeps exactly the present fields.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    /// <summary>
    /// Decodes the whole array. A caller holding a larger buffer must trim it first, as the
    /// Subscribe helpers do.
    /// </summary>
    public static GetRtspUrlResponse? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}

public sealed class MotionPoseValidity
{
    [JsonPropertyName("x")]
    public bool X { get; internal set; }
    [JsonPropertyName("y")]
    public bool Y { get; internal set; }
    [JsonPropertyName("z")]
    public bool Z { get; internal set; }
}

/// <summary>
/// A single point with three optional coordinates. It is used on its own and as the element type of
/// MoveCommand.Points, where each element is decoded through this class's FromJson.
/// </summary>
public sealed class MotionPose : IDorronoJsonPayload<MotionPose>, IDorronoPayload<MotionPose>
{
    private double? _X;
    private double? _Y;
    private double? _Z;

    [JsonPropertyName("x")]
    public double? X
    {
        get => IsValid.X ? _X : throw new InvalidOperationException("MotionPose.X is not present in this payload");
        set { _X = value; IsValid.X = value is not null; }
    }

    [JsonPropertyName("y")]
    public double? Y
    {
        get => IsValid.Y ? _Y : throw new InvalidOperationException("MotionPose.Y is not present in this payload");
        set { _Y = value; IsValid.Y = value is not null; }
    }

    [JsonPropertyName("z")]
    public double? Z
    {
        get => IsValid.Z ? _Z : throw new InvalidOperationException("MotionPose.Z is not present in this payload");
        set { _Z = value; IsValid.Z = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public MotionPoseValidity IsValid { get; } = new MotionPoseValidity();

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.X) { dict["x"] = X; }
        if (IsValid.Y) { dict["y"] = Y; }
        if (IsValid.Z) { dict["z"] = Z; }
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static MotionPose? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != JsonValueKind.Object) { return null; }
        var msg = new MotionPose();
        // Example: {"x":1.5,"y":"a"} gives X = 1.5 present. Y is absent because the string fails
        // to convert, and Z is absent because it is missing. ToJson then writes {"x":1.5}.
        if (document.RootElement.TryGetProperty("x", out var x_property)) { try { var value = JsonSerializer.Deserialize<double>(x_property.GetRawText()); msg.X = value; msg.IsValid.X = true; } catch (JsonException) { } }
        if (document.RootElement.TryGetProperty("y", out var y_property)) { try { var value = JsonSerializer.Deserialize<double>(y_property.GetRawText()); msg.Y = value; msg.IsValid.Y = true; } catch (JsonException) { } }
        if (document.RootElement.TryGetProperty("z", out var z_property)) { try { var value = JsonSerializer.Deserialize<double>(z_property.GetRawText()); msg.Z = value; msg.IsValid.Z = true; } catch (JsonException) { } }
        return msg;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static MotionPose? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}

public sealed class MoveCommandValidity
{
    [JsonPropertyName("device_id")]
    public bool Device_id { get; internal set; }
    [JsonPropertyName("points")]
    public bool Points { get; internal set; }
    [JsonPropertyName("speed")]
    public bool Speed { get; internal set; }
}

/// <summary>
/// Topic message published on "cmd/move" with global route scope. The static Dorrono members
/// describe the topic: JSON encoding, publish direction, QoS 1 and no retain.
/// </summary>
public sealed class MoveCommand : IDorronoJsonPayload<MoveCommand>, IDorronoPayload<MoveCommand>, IDorronoTopicMessage<MoveCommand>
{
    private string? _Device_id;
    /// <summary>
    /// The list is stored by reference, so changes made to it after assignment show up in later
    /// ToDictionary calls.
    /// </summary>
    private List<MotionPose>? _Points;
    private double? _Speed;

    [JsonPropertyName("device_id")]
    public string? Device_id
    {
        get => IsValid.Device_id ? _Device_id : throw new InvalidOperationException("MoveCommand.Device_id is not present in this payload");
        set { _Device_id = value; IsValid.Device_id = value is not null; }
    }

    [JsonPropertyName("points")]
    public List<MotionPose>? Points
    {
        // Returns the stored list itself, not a copy.
        get => IsValid.Points ? _Points : throw new InvalidOperationException("MoveCommand.Points is not present in this payload");
        set { _Points = value; IsValid.Points = value is not null; }
    }

    [JsonPropertyName("speed")]
    public double? Speed
    {
        get => IsValid.Speed ? _Speed : throw new InvalidOperationException("MoveCommand.Speed is not present in this payload");
        set { _Speed = value; IsValid.Speed = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public MoveCommandValidity IsValid { get; } = new MoveCommandValidity();

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Device_id) { dict["device_id"] = Device_id; }
        // Each pose is flattened through its own ToDictionary, so an element keeps only its
        // present coordinates. An empty list still writes "points": [].
        if (IsValid.Points && Points is not null) { var items = new List<object?>(); foreach (var item in Points) { items.Add(item.ToDictionary()); } dict["points"] = items; }
        if (IsValid.Speed) { dict["speed"] = Speed; }
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static MoveCommand? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != JsonValueKind.Object) { return null; }
        var msg = new MoveCommand();
        if (document.RootElement.TryGetProperty("device_id", out var device_id_property)) { try { if (JsonSerializer.Deserialize<string>(device_id_property.GetRawText()) is { } value) { msg.Device_id = value; msg.IsValid.Device_id = true; } } catch (JsonException) { } }
        // Points is set only when "points" is a JSON array and every element decodes to a
        // MotionPose. One element that is not an object, as in [{"x":1}, 5], makes
        // MotionPose.FromJson return null; the loop then stops and Points stays absent. An element
        // object with bad coordinates still counts, with those coordinates absent. An empty array
        // gives an empty list that is present. A non-array value is skipped without error.
        if (document.RootElement.TryGetProperty("points", out var points_property) && points_property.ValueKind == JsonValueKind.Array) { var values = new List<MotionPose>(); var valid = true; foreach (var item_element in points_property.EnumerateArray()) { var item = MotionPose.FromJson(item_element.GetRawText()); if (item is null) { valid = false; break; } values.Add(item); } if (valid) { msg.Points = values; msg.IsValid.Points = true; } }
        if (document.RootElement.TryGetProperty("speed", out var speed_property)) { try { var value = JsonSerializer.Deserialize<double>(speed_property.GetRawText()); msg.Speed = value; msg.IsValid.Speed = true; } catch (JsonException) { } }
        return msg;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static MoveCommand? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Topic name for the publish and subscribe path. MoveCommandPubSub passes the same literal
    /// rather than reading this member, so renaming the topic means changing both.
    /// </summary>
    public static string DorronoMessageName => "cmd/move";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "publish";

    public static uint DorronoQos => 1;

    public static bool DorronoRetain => false;
}

/// <summary>
/// Typed wrappers that send and receive MoveCommand on "cmd/move" in the global route scope through
/// the raw client.
/// </summary>
public static class MoveCommandPubSub
{
    /// <summary>
    /// A Session gets the reliable publish path, which takes no QoS, so the qos argument is ignored
    /// there. Any other client gets qos, defaulting to 1 when it is null. The return value is 0 on
    /// every path here.
    /// </summary>
    public static int Publish(IRawMessageClient client, MoveCommand message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        { session.PublishReliableRawName("cmd/move", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, MoveCommand.DorronoEncoding); }
        else
        { client.PublishRawName("cmd/move", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, MoveCommand.DorronoEncoding, qos ?? 1); }
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<MoveCommand> callback)
    {
        // Only the first payloadSize bytes of the buffer are decoded; for example, a 64-byte
        // buffer with payloadSize 20 decodes 20 bytes. A payload whose JSON root is not an object
        // decodes to null and is dropped without calling the callback. Malformed JSON throws out
        // of this lambda, since nothing here catches it.
        return client.SubscribeRawName("cmd/move", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (string topicName, byte[] payload, nuint payloadSize, object userData) => { var message = MoveCommand.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray()); if (message is not null) { callback(message); } }, null);
    }
}

public sealed class FileChunkValidity
{
    [JsonPropertyName("transfer_id")]
    public bool Transfer_id { get; internal set; }
    [JsonPropertyName("payload")]
    public bool Payload { get; internal set; }
    [JsonPropertyName("chunk_index")]
    public bool Chunk_index { get; internal set; }
    [JsonPropertyName("is_last")]
    public bool Is_last { get; internal set; }
}

/// <summary>
/// A file-transfer piece on the "file_chunk" topic, with the same presence and encoding rules as
/// the other messages. The binary payload travels as a base64 JSON string, because System.Text.Json
/// writes and reads byte[] that way.
/// </summary>
public sealed class FileChunk : IDorronoJsonPayload<FileChunk>, IDorronoPayload<FileChunk>, IDorronoTopicMessage<FileChunk>
{
    private string? _Transfer_id;
    private byte[]? _Payload;
    private int? _Chunk_index;
    private bool? _Is_last;

    [JsonPropertyName("transfer_id")]
    public string? Transfer_id
    {
        get => IsValid.Transfer_id ? _Transfer_id : throw new InvalidOperationException("FileChunk.Transfer_id is not present in this payload");
        set { _Transfer_id = value; IsValid.Transfer_id = value is not null; }
    }

    /// <summary>
    /// The array is stored and returned by reference, not copied.
    /// </summary>
    [JsonPropertyName("payload")]
    public byte[]? Payload
    {
        get => IsValid.Payload ? _Payload : throw new InvalidOperationException("FileChunk.Payload is not present in this payload");
        set { _Payload = value; IsValid.Payload = value is not null; }
    }

    [JsonPropertyName("chunk_index")]
    public int? Chunk_index
    {
        get => IsValid.Chunk_index ? _Chunk_index : throw new InvalidOperationException("FileChunk.Chunk_index is not present in this payload");
        set { _Chunk_index = value; IsValid.Chunk_index = value is not null; }
    }

    [JsonPropertyName("is_last")]
    public bool? Is_last
    {
        get => IsValid.Is_last ? _Is_last : throw new InvalidOperationException("FileChunk.Is_last is not present in this payload");
        set { _Is_last = value; IsValid.Is_last = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public FileChunkValidity IsValid { get; } = new FileChunkValidity();

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Transfer_id) { dict["transfer_id"] = Transfer_id; }
        // The byte array is written as a base64 string; for example, bytes {1,2,3} become "AQID".
        if (IsValid.Payload) { dict["payload"] = Payload; }
        if (IsValid.Chunk_index) { dict["chunk_index"] = Chunk_index; }
        if (IsValid.Is_last) { dict["is_last"] = Is_last; }
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static FileChunk? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != JsonValueKind.Object) { return null; }
        var msg = new FileChunk();
        if (document.RootElement.TryGetProperty("transfer_id", out var transfer_id_property)) { try { if (JsonSerializer.Deserialize<string>(transfer_id_property.GetRawText()) is { } value) { msg.Transfer_id = value; msg.IsValid.Transfer_id = true; } } catch (JsonException) { } }
        // Deserialize<byte[]> expects a base64 string. A number or invalid base64 throws
        // JsonException and leaves Payload absent.
        if (document.RootElement.TryGetProperty("payload", out var payload_property)) { try { var value = JsonSerializer.Deserialize<byte[]>(payload_property.GetRawText()); msg.Payload = value; msg.IsValid.Payload = true; } catch (JsonException) { } }
        // Chunk_index is a signed int, so negative indexes decode; this code sets no range.
        if (document.RootElement.TryGetProperty("chunk_index", out var chunk_index_property)) { try { var value = JsonSerializer.Deserialize<int>(chunk_index_property.GetRawText()); msg.Chunk_index = value; msg.IsValid.Chunk_index = true; } catch (JsonException) { } }
        if (document.RootElement.TryGetProperty("is_last", out var is_last_property)) { try { var value = JsonSerializer.Deserialize<bool>(is_last_property.GetRawText()); msg.Is_last = value; msg.IsValid.Is_last = true; } catch (JsonException) { } }
        return msg;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static FileChunk? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Describes the same topic settings as MoveCommand: JSON encoding, publish direction, QoS 1,
    /// no retain and global scope. FileChunkPubSub repeats the "file_chunk" literal rather than
    /// reading this member.
    /// </summary>
    public static string DorronoMessageName => "file_chunk";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "publish";

    public static uint DorronoQos => 1;

    public static bool DorronoRetain => false;
}

public static class FileChunkPubSub
{
    /// <summary>
    /// As with MoveCommand, Session clients take the reliable path without a QoS, and other clients
    /// use qos ?? 1. The return value is 0 on every path.
    /// </summary>
    public static int Publish(IRawMessageClient client, FileChunk message, int? qos = null)
    {
        var payload = message.ToDorronoPayloadBytes();
        if (client is Session session)
        { session.PublishReliableRawName("file_chunk", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, FileChunk.DorronoEncoding); }
        else
        { client.PublishRawName("file_chunk", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, FileChunk.DorronoEncoding, qos ?? 1); }
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<FileChunk> callback)
    {
        // Trims the buffer to payloadSize before decoding, and drops chunks whose JSON root is not
        // an object. Chunks are delivered one at a time; nothing here orders them or groups them
        // by Transfer_id.
        return client.SubscribeRawName("file_chunk", dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (string topicName, byte[] payload, nuint payloadSize, object userData) => { var message = FileChunk.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray()); if (message is not null) { callback(message); } }, null);
    }
}

public sealed class QueryMachineStatusRequestValidity
{
    [JsonPropertyName("device_id")]
    public bool Device_id { get; internal set; }
}

/// <summary>
/// Request side of the "query_machine_status" service. The generic interface pairs it with
/// QueryMachineStatusResponse, which Call decodes and Register's handler returns.
/// </summary>
public sealed class QueryMachineStatusRequest : IDorronoJsonPayload<QueryMachineStatusRequest>, IDorronoPayload<QueryMachineStatusRequest>, IDorronoServiceRequest<QueryMachineStatusRequest, QueryMachineStatusResponse>
{
    private string? _Device_id;

    [JsonPropertyName("device_id")]
    public string? Device_id
    {
        get => IsValid.Device_id ? _Device_id : throw new InvalidOperationException("QueryMachineStatusRequest.Device_id is not present in this payload");
        set { _Device_id = value; IsValid.Device_id = value is not null; }
    }

    [JsonPropertyName("is_valid")]
    public QueryMachineStatusRequestValidity IsValid { get; } = new QueryMachineStatusRequestValidity();

    public Dictionary<string, object?> ToDictionary()
    {
        var dict = new Dictionary<string, object?>();
        if (IsValid.Device_id) { dict["device_id"] = Device_id; }
        return dict;
    }

    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    public static QueryMachineStatusRequest? FromJson(string json)
    {
        using var document = JsonDocument.Parse(json);
        if (document.RootElement.ValueKind != JsonValueKind.Object) { return null; }
        var msg = new QueryMachineStatusRequest();
        if (document.RootElement.TryGetProperty("device_id", out var device_id_property)) { try { if (JsonSerializer.Deserialize<string>(device_id_property.GetRawText()) is { } value) { msg.Device_id = value; msg.IsValid.Device_id = true; } } catch (JsonException) { } }
        return msg;
    }

    public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

    public static QueryMachineStatusRequest? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

    /// <summary>
    /// Service name described by this type. QueryMachineStatusRequestService.Name holds the same
    /// literal separately.
    /// </summary>
    public static string DorronoServiceName => "query_machine_status";

    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    public static string DorronoDirection => "request";
}

public static class QueryMachineStatusRequestService
{
    public const string Name = "query_machine_status";

    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    /// <summary>
    /// Encodes the request and passes it to the raw service call with timeoutMs, which is 1000 by
    /// default. It then decodes the whole response.Payload array.
    /// </summary>
    public static QueryMachineStatusResponse Call(Session client, QueryMachineStatusRequest request, uint timeoutMs = 1000)
    {
        var payload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, payload, QueryMachineStatusRequest.DorronoEncoding, timeoutMs);
        var typed = QueryMachineStatusResponse.FromDorronoPayloadBytes(response.Payload);
        // A response whose JSON root is not an object decodes to null and becomes an
        // InvalidOperationException. So callers get either a response object or an exception.
        // Fields inside a returned response may still be absent and must be checked through
        // IsValid.
        if (typed is null)
        { throw new InvalidOperationException("typed service response must decode from payload bytes"); }
        return typed!;
    }

    /// <summary>
    /// Checks the handler before registering, so a null handler fails right away instead of on the
    /// first request.
    /// </summary>
    public static ServiceRegistration Register(Session client, Func<QueryMachineStatusRequest, QueryMachineStatusResponse> handler)
    {
        ArgumentNullException.ThrowIfNull(handler);
        // Each incoming request is decoded from the raw bytes and passed to the handler, and the
        // handler's response is encoded back to bytes as the reply. A request whose root is not an
        // object throws InvalidOperationException from the callback and never reaches the handler.
        return client.RegisterRawServiceName(Name, dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL, (string topicName, string serviceName, byte[] requestPayload, nuint requestPayloadSize, dorrono_encoding_t encoding, object userData) => { var request = QueryMachineStatusRequest.FromDorronoPayloadBytes(requestPayload); if (request is null) { throw new InvalidOperationException("typed service request must decode from payload bytes"); } return handler(request).ToDorronoPayloadBytes(); }, null);
    }
}

/// <summary>
/// Presence flags for the status response's three fields, following the same rules as the other
/// Validity classes.
/// </summary>
public sealed class QueryMachineStatusResponseValidity
{
    [JsonPropertyName("device_id")]
    public bool Device_id { get; internal set; }
    [JsonPropertyName("operational_state")]
    public bool Operational_state { get; internal set; }
    [JsonPropertyName("program_name")]
    public bool Program_name { get; internal set; }
}
