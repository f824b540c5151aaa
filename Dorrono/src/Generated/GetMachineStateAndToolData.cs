using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Dorrono.Generated;


/// <summary>
/// Publishes and subscribes MachineStateSnapshot messages on the device-scoped
/// "machine_state_snapshot" topic. The topic name and scope are written as literals in both
/// methods, so renaming either means changing both places.
/// </summary>
public static class MachineStateSnapshotPubSub {
    /// <summary>
    /// Returns 0 on both paths, so the return value carries no status.
    /// </summary>
    public static int Publish(IRawMessageClient client, MachineStateSnapshot message, int? qos = null) {
        byte[] payload = message.ToDorronoPayloadBytes();
        // A Session is sent through its reliable publish call, which takes no QoS argument, so qos
        // is ignored for Session clients. Every other IRawMessageClient goes through
        // PublishRawName, with qos defaulting to 0 when it is null.
        if (client is Session sessionClient) {
            sessionClient.PublishReliableRawName(
                "machine_state_snapshot",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
                payload,
                MachineStateSnapshot.DorronoEncoding);
            return 0;
        }

        client.PublishRawName(
            "machine_state_snapshot",
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
            payload,
            MachineStateSnapshot.DorronoEncoding,
            qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Wraps the typed callback in a raw one. The returned Subscription is the caller's handle to
    /// the registration.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<MachineStateSnapshot> callback) {
        return client.SubscribeRawName(
            "machine_state_snapshot",
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
            (string topicName, byte[] payload, nuint payloadSize, object userData) =>
            {
                // The raw callback gets a byte array plus a separate size, and only the first
                // payloadSize bytes are decoded. For example, with a 64-byte buffer and
                // payloadSize 20, the JSON is read from bytes 0 to 19 and any trailing bytes are
                // never parsed.
                var decoded = MachineStateSnapshot.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                // A null decode result drops the message without notice, so the subscriber's
                // callback runs only for payloads that decoded to a snapshot.
                if (decoded != null) {
                    callback(decoded);
                }
            },
            null);
    }

}
/// <summary>
/// Empty validity holder. The request has no fields to flag, but it keeps the IsValid shape that
/// the other payload types share.
/// </summary>
public sealed class GetMachineStateRequestValidity {
}

/// <summary>
/// Request side of the get_machine_state service. It carries no data, so any JSON object is
/// accepted as a request.
/// </summary>
public sealed class GetMachineStateRequest : IDorronoJsonPayload<GetMachineStateRequest>, IDorronoServiceRequest<GetMachineStateRequest, GetMachineStateResponse> {
    [JsonPropertyName("is_valid")]
    public GetMachineStateRequestValidity IsValid { get; } = new();

    public Dictionary<string, object?> ToDictionary() {
        return new Dictionary<string, object?>();
    }

    public string ToJson() {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Keys in the object are ignored. An input such as "[]" or "5" returns null, and text that is
    /// not JSON at all makes JsonDocument.Parse throw JsonException instead of returning null.
    /// </summary>
    public static GetMachineStateRequest? FromJson(string json) {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }

        return new GetMachineStateRequest();
    }

    public byte[] ToDorronoPayloadBytes() {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    public static GetMachineStateRequest? FromDorronoPayloadBytes(byte[] payload) {
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// These values must stay equal to GetMachineStateRequestService.Name and the scope it passes,
    /// because the service class keeps its own literals rather than reading these.
    /// </summary>
    public static string DorronoServiceName => "get_machine_state";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}

/// <summary>
/// Client and server entry points for get_machine_state on the device route scope. Both take a
/// Session, not the IRawMessageClient that the pub/sub helpers accept.
/// </summary>
public static class GetMachineStateRequestService {
    public const string Name = "get_machine_state";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Encodes the request, waits up to timeoutMs (1000 ms by default) for the raw reply, and
    /// decodes the reply's Payload. Callers therefore get either a response object or an exception,
    /// never null.
    /// </summary>
    public static GetMachineStateResponse Call(Session client, GetMachineStateRequest request, uint timeoutMs = 1000) {
        byte[] payload = request.ToDorronoPayloadBytes();
        byte[] responsePayload = client.CallRawServiceName(
            Name,
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
            payload,
            GetMachineStateRequest.DorronoEncoding,
            timeoutMs).Payload;
        // A reply whose JSON root is not an object is turned into an InvalidOperationException
        // here. Fields missing from an object reply do not fail the decode; they leave their flags
        // false, so reading them later throws.
        return GetMachineStateResponse.FromDorronoPayloadBytes(responsePayload)
            ?? throw new InvalidOperationException("typed service response must decode from payload bytes");
    }

    /// <summary>
    /// Adapts a typed handler to the raw service callback. Incoming bytes are decoded to a request
    /// and passed to handler, and the returned response is encoded back to bytes as the reply.
    /// </summary>
    public static ServiceRegistration Register(
        Session client,
        Func<GetMachineStateRequest, GetMachineStateResponse> handler) {
        // Checked up front, so a null handler fails at registration rather than on the first
        // incoming call.
        ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(
            Name,
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE,
            (string topicName, string serviceName, byte[] requestPayload, nuint requestPayloadSize, dorrono_encoding_t encoding, object userData) =>
            {
                // A request whose root is not a JSON object throws InvalidOperationException
                // inside the callback, so the handler never sees a null request.
                var request = GetMachineStateRequest.FromDorronoPayloadBytes(requestPayload)
                    ?? throw new InvalidOperationException("typed service request must decode from payload bytes");
                // The response is serialized with only its present fields, so a response with
                // nothing set goes out as "{}".
                return handler(request).ToDorronoPayloadBytes();
            },
            null);
    }
}
/// <summary>
/// Presence flags for GetMachineStateResponse. The setters are internal, so outside the assembly
/// the flags change only through the response's property setters or through FromJson.
/// </summary>
public sealed class GetMachineStateResponseValidity {
    [JsonPropertyName("success")]
    public bool Success { get; internal set; }

    [JsonPropertyName("message")]
    public bool Message { get; internal set; }

    [JsonPropertyName("snapshot")]
    public bool Snapshot { get; internal set; }
}

/// <summary>
/// Reply of the get_machine_state service. Each property reads through its IsValid flag, so callers
/// test the flag before reading a field that may be absent.
/// </summary>
public sealed class GetMachineStateResponse : IDorronoJsonPayload<GetMachineStateResponse>, IDorronoPayload<GetMachineStateResponse> {
    [JsonPropertyName("is_valid")]
    public GetMachineStateResponseValidity IsValid { get; } = new();

    /// <summary>
    /// Backing values; a stored value is returned only while the matching IsValid flag is true.
    /// </summary>
    private bool? _Success;
    private string? _Message;
    private MachineStateSnapshot? _Snapshot;

    [JsonPropertyName("success")]
    public bool? Success {
        get {
            // Reading an absent field throws instead of returning null, which keeps "null" and
            // "missing" apart. Because the setter clears the flag for null, a present Success is
            // never null.
            if (!IsValid.Success) {
                throw new InvalidOperationException("GetMachineStateResponse.Success is not present in this payload");
            }
            return _Success;
        }
        set {
            // Assigning null both stores null and marks the field absent, which also removes it
            // from ToDictionary and the JSON output.
            _Success = value;
            IsValid.Success = value.HasValue;
        }
    }

    [JsonPropertyName("message")]
    public string? Message {
        get {
            // Same guard as Success. A present Message is never null, because only a non-null
            // assignment sets the flag.
            if (!IsValid.Message) {
                throw new InvalidOperationException("GetMachineStateResponse.Message is not present in this payload");
            }
            return _Message;
        }
        set {
            _Message = value;
            IsValid.Message = value != null;
        }
    }

    [JsonPropertyName("snapshot")]
    public MachineStateSnapshot? Snapshot {
        get {
            if (!IsValid.Snapshot) {
                throw new InvalidOperationException("GetMachineStateResponse.Snapshot is not present in this payload");
            }
            return _Snapshot;
        }
        set {
            _Snapshot = value;
            // Clearing Snapshot with null drops the nested object from the serialized reply.
            IsValid.Snapshot = value != null;
        }
    }

    /// <summary>
    /// Only flagged fields become keys. They are read through the getters, which cannot throw here
    /// because each read follows its own flag check.
    /// </summary>
    public Dictionary<string, object?> ToDictionary() {
        var values = new Dictionary<string, object?>();
        if (IsValid.Success) {
            values["success"] = Success;
        }
        if (IsValid.Message) {
            values["message"] = Message;
        }
        // The nested snapshot is expanded through its own ToDictionary, so the serializer writes
        // it as a nested JSON object.
        if (IsValid.Snapshot && Snapshot != null) {
            values["snapshot"] = Snapshot.ToDictionary();
        }
        return values;
    }

    /// <summary>
    /// The dictionary is serialized instead of the class, so the is_valid property and its
    /// JsonPropertyName attribute never reach the wire.
    /// </summary>
    public string ToJson() {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// The root must be a JSON object or null is returned, and malformed text throws JsonException
    /// from Parse. Each known key is then decoded on its own, so a key with a wrong-typed value is
    /// skipped while the others still load.
    /// </summary>
    public static GetMachineStateResponse? FromJson(string json) {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }

        var result = new GetMachineStateResponse();
        if (root.TryGetProperty("success", out var successValue)) {
            try {
                // Deserialize<bool> throws JsonException for anything other than true or false,
                // including null. So "success": null or "success": "yes" leaves Success absent.
                var value = JsonSerializer.Deserialize<bool>(successValue.GetRawText());
                result.Success = value;
                result.IsValid.Success = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("message", out var messageValue)) {
            try {
                // A JSON null deserializes to a null string without throwing, so the inner check
                // is what keeps "message": null absent.
                var value = JsonSerializer.Deserialize<string>(messageValue.GetRawText());
                if (value != null) {
                    result.Message = value;
                    result.IsValid.Message = true;
                }
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("snapshot", out var snapshotValue)) {
            // The snapshot's raw JSON text goes to MachineStateSnapshot.FromJson with no try block
            // here, so an exception from it propagates out of this method. A null result leaves
            // Snapshot absent.
            var value = MachineStateSnapshot.FromJson(snapshotValue.GetRawText());
            if (value != null) {
                result.Snapshot = value;
                result.IsValid.Snapshot = true;
            }
        }
        return result;
    }

    public byte[] ToDorronoPayloadBytes() {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    /// <summary>
    /// UTF-8 decoding replaces invalid byte sequences instead of failing; the resulting text then
    /// meets FromJson's object-root rule.
    /// </summary>
    public static GetMachineStateResponse? FromDorronoPayloadBytes(byte[] payload) {
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }
}
/// <summary>
/// Presence flags for ToolData, one per field, with the same internal-setter rule as the response
/// flags.
/// </summary>
public sealed class ToolDataValidity {
    [JsonPropertyName("tool_number")]
    public bool Tool_number { get; internal set; }

    [JsonPropertyName("length")]
    public bool Length { get; internal set; }

    [JsonPropertyName("diameter")]
    public bool Diameter { get; internal set; }

    [JsonPropertyName("radius")]
    public bool Radius { get; internal set; }

    [JsonPropertyName("description")]
    public bool Description { get; internal set; }

    [JsonPropertyName("is_defined")]
    public bool Is_defined { get; internal set; }

    [JsonPropertyName("mounted_length")]
    public bool Mounted_length { get; internal set; }

    [JsonPropertyName("flute_length")]
    public bool Flute_length { get; internal set; }

    [JsonPropertyName("angle")]
    public bool Angle { get; internal set; }

    [JsonPropertyName("probe")]
    public bool Probe { get; internal set; }

    [JsonPropertyName("slot_status")]
    public bool Slot_status { get; internal set; }

    [JsonPropertyName("slot_type")]
    public bool Slot_type { get; internal set; }
}

/// <summary>
/// Tool record carried on the globally scoped "tool_data" topic. Each field works like the response
/// fields: a nullable backing value plus a presence flag, a getter that throws when the field is
/// absent, and a null assignment that clears the flag.
/// </summary>
public sealed class ToolData : IDorronoJsonPayload<ToolData>, IDorronoTopicMessage<ToolData> {
    [JsonPropertyName("is_valid")]
    public ToolDataValidity IsValid { get; } = new();

    /// <summary>
    /// Counts and codes are held as uint, so negative or fractional JSON numbers are never stored;
    /// measurements are doubles.
    /// </summary>
    private uint? _Tool_number;
    private double? _Length;
    private double? _Diameter;
    private double? _Radius;
    private string? _Description;
    private bool? _Is_defined;
    private double? _Mounted_length;
    private double? _Flute_length;
    private double? _Angle;
    private bool? _Probe;
    private uint? _Slot_status;
    private uint? _Slot_type;

    [JsonPropertyName("tool_number")]
    public uint? Tool_number {
        get {
            // Callers test IsValid.Tool_number first, because an absent tool number throws here
            // rather than returning null.
            if (!IsValid.Tool_number) {
                throw new InvalidOperationException("ToolData.Tool_number is not present in this payload");
            }
            return _Tool_number;
        }
        set {
            _Tool_number = value;
            IsValid.Tool_number = value.HasValue;
        }
    }

    [JsonPropertyName("length")]
    public double? Length {
        get {
            if (!IsValid.Length) {
                throw new InvalidOperationException("ToolData.Length is not present in this payload");
            }
            return _Length;
        }
        set {
            _Length = value;
            IsValid.Length = value.HasValue;
        }
    }

    [JsonPropertyName("diameter")]
    public double? Diameter {
        get {
            if (!IsValid.Diameter) {
                throw new InvalidOperationException("ToolData.Diameter is not present in this payload");
            }
            return _Diameter;
        }
        set {
            _Diameter = value;
            IsValid.Diameter = value.HasValue;
        }
    }

    [JsonPropertyName("radius")]
    public double? Radius {
        get {
            if (!IsValid.Radius) {
                throw new InvalidOperationException("ToolData.Radius is not present in this payload");
            }
            return _Radius;
        }
        set {
            _Radius = value;
            IsValid.Radius = value.HasValue;
        }
    }

    [JsonPropertyName("description")]
    public string? Description {
        get {
            if (!IsValid.Description) {
                throw new InvalidOperationException("ToolData.Description is not present in this payload");
            }
            return _Description;
        }
        set {
            _Description = value;
            // As with Message, only a non-null string marks Description present.
            IsValid.Description = value != null;
        }
    }

    [JsonPropertyName("is_defined")]
    public bool? Is_defined {
        get {
            if (!IsValid.Is_defined) {
                throw new InvalidOperationException("ToolData.Is_defined is not present in this payload");
            }
            return _Is_defined;
        }
        set {
            _Is_defined = value;
            IsValid.Is_defined = value.HasValue;
        }
    }

    [JsonPropertyName("mounted_length")]
    public double? Mounted_length {
        get {
            if (!IsValid.Mounted_length) {
                throw new InvalidOperationException("ToolData.Mounted_length is not present in this payload");
            }
            return _Mounted_length;
        }
        set {
            _Mounted_length = value;
            IsValid.Mounted_length = value.HasValue;
        }
    }

    [JsonPropertyName("flute_length")]
    public double? Flute_length {
        get {
            if (!IsValid.Flute_length) {
                throw new InvalidOperationException("ToolData.Flute_length is not present in this payload");
            }
            return _Flute_length;
        }
        set {
            _Flute_length = value;
            IsValid.Flute_length = value.HasValue;
        }
    }

    [JsonPropertyName("angle")]
    public double? Angle {
        get {
            if (!IsValid.Angle) {
                throw new InvalidOperationException("ToolData.Angle is not present in this payload");
            }
            return _Angle;
        }
        set {
            _Angle = value;
            IsValid.Angle = value.HasValue;
        }
    }

    [JsonPropertyName("probe")]
    public bool? Probe {
        get {
            if (!IsValid.Probe) {
                throw new InvalidOperationException("ToolData.Probe is not present in this payload");
            }
            return _Probe;
        }
        set {
            _Probe = value;
            IsValid.Probe = value.HasValue;
        }
    }

    [JsonPropertyName("slot_status")]
    public uint? Slot_status {
        get {
            if (!IsValid.Slot_status) {
                throw new InvalidOperationException("ToolData.Slot_status is not present in this payload");
            }
            return _Slot_status;
        }
        set {
            _Slot_status = value;
            IsValid.Slot_status = value.HasValue;
        }
    }

    [JsonPropertyName("slot_type")]
    public uint? Slot_type {
        get {
            if (!IsValid.Slot_type) {
                throw new InvalidOperationException("ToolData.Slot_type is not present in this payload");
            }
            return _Slot_type;
        }
        set {
            _Slot_type = value;
            IsValid.Slot_type = value.HasValue;
        }
    }

    /// <summary>
    /// Keys are added in a fixed order, so the JSON lists present fields in declaration order. With
    /// only Tool_number 5 and Diameter 6.5 set, ToJson yields {"tool_number":5,"diameter":6.5}.
    /// </summary>
    public Dictionary<string, object?> ToDictionary() {
        var values = new Dictionary<string, object?>();
        if (IsValid.Tool_number) {
            values["tool_number"] = Tool_number;
        }
        if (IsValid.Length) {
            values["length"] = Length;
        }
        if (IsValid.Diameter) {
            values["diameter"] = Diameter;
        }
        if (IsValid.Radius) {
            values["radius"] = Radius;
        }
        if (IsValid.Description) {
            values["description"] = Description;
        }
        if (IsValid.Is_defined) {
            values["is_defined"] = Is_defined;
        }
        if (IsValid.Mounted_length) {
            values["mounted_length"] = Mounted_length;
        }
        if (IsValid.Flute_length) {
            values["flute_length"] = Flute_length;
        }
        if (IsValid.Angle) {
            values["angle"] = Angle;
        }
        if (IsValid.Probe) {
            values["probe"] = Probe;
        }
        if (IsValid.Slot_status) {
            values["slot_status"] = Slot_status;
        }
        if (IsValid.Slot_type) {
            values["slot_type"] = Slot_type;
        }
        return values;
    }

    public string ToJson() {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Follows the response decoding rules: a non-object root returns null, malformed JSON throws,
    /// and a field with a wrong-typed value is skipped.
    /// </summary>
    public static ToolData? FromJson(string json) {
        using var document = JsonDocument.Parse(json);
        var root = document.RootElement;
        if (root.ValueKind != JsonValueKind.Object) {
            return null;
        }

        var result = new ToolData();
        if (root.TryGetProperty("tool_number", out var tool_numberValue)) {
            try {
                // Deserialize<uint> throws for values outside 0 to 4294967295 and for numbers with
                // a fractional part. So "tool_number": -1 or 3.5 leaves Tool_number absent instead
                // of wrapping or truncating.
                var value = JsonSerializer.Deserialize<uint>(tool_numberValue.GetRawText());
                result.Tool_number = value;
                result.IsValid.Tool_number = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("length", out var lengthValue)) {
            try {
                // A JSON integer such as 25 is accepted and stored as 25.0. A quoted "25" throws
                // under the default options and leaves Length absent.
                var value = JsonSerializer.Deserialize<double>(lengthValue.GetRawText());
                result.Length = value;
                result.IsValid.Length = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("diameter", out var diameterValue)) {
            try {
                var value = JsonSerializer.Deserialize<double>(diameterValue.GetRawText());
                result.Diameter = value;
                result.IsValid.Diameter = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("radius", out var radiusValue)) {
            try {
                var value = JsonSerializer.Deserialize<double>(radiusValue.GetRawText());
                result.Radius = value;
                result.IsValid.Radius = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("description", out var descriptionValue)) {
            try {
                var value = JsonSerializer.Deserialize<string>(descriptionValue.GetRawText());
                if (value != null) {
                    result.Description = value;
                    result.IsValid.Description = true;
                }
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("is_defined", out var is_definedValue)) {
            try {
                // Only the literals true and false set is_defined; 0, 1 or quoted text leave it
                // absent.
                var value = JsonSerializer.Deserialize<bool>(is_definedValue.GetRawText());
                result.Is_defined = value;
                result.IsValid.Is_defined = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("mounted_length", out var mounted_lengthValue)) {
            try {
                var value = JsonSerializer.Deserialize<double>(mounted_lengthValue.GetRawText());
                result.Mounted_length = value;
                result.IsValid.Mounted_length = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("flute_length", out var flute_lengthValue)) {
            try {
                var value = JsonSerializer.Deserialize<double>(flute_lengthValue.GetRawText());
                result.Flute_length = value;
                result.IsValid.Flute_length = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("angle", out var angleValue)) {
            try {
                var value = JsonSerializer.Deserialize<double>(angleValue.GetRawText());
                result.Angle = value;
                result.IsValid.Angle = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("probe", out var probeValue)) {
            try {
                // Probe follows the same strict bool rule as is_defined.
                var value = JsonSerializer.Deserialize<bool>(probeValue.GetRawText());
                result.Probe = value;
                result.IsValid.Probe = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("slot_status", out var slot_statusValue)) {
            try {
                // Slot codes follow the same uint range rule as tool_number, so out-of-range codes
                // are dropped rather than clamped.
                var value = JsonSerializer.Deserialize<uint>(slot_statusValue.GetRawText());
                result.Slot_status = value;
                result.IsValid.Slot_status = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        if (root.TryGetProperty("slot_type", out var slot_typeValue)) {
            try {
                var value = JsonSerializer.Deserialize<uint>(slot_typeValue.GetRawText());
                result.Slot_type = value;
                result.IsValid.Slot_type = true;
            } catch (JsonException) {
                // Invalid fields remain absent from the wire value.
            }
        }
        return result;
    }

    /// <summary>
    /// Round-trips with FromDorronoPayloadBytes, but only present fields survive the trip.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() {
        return System.Text.Encoding.UTF8.GetBytes(ToJson());
    }

    public static ToolData? FromDorronoPayloadBytes(byte[] payload) {
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Static metadata for the topic. Its scope is global, whereas machine_state_snapshot and
    /// get_machine_state use the device scope.
    /// </summary>
    public static string DorronoMessageName => "tool_data";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "";
    /// <summary>
    /// ToolDataPubSub.Publish defaults qos to the literal 0, which matches this value but does not
    /// read it.
    /// </summary>
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}

/// <summary>
/// The topic name and scope are repeated as literals in each method and must stay equal to
/// ToolData.DorronoMessageName and ToolData.DorronoRouteScope.
/// </summary>
public static class ToolDataPubSub {
    /// <summary>
    /// Uses the same Session/QoS split as the snapshot publisher: Session clients get the reliable
    /// call, and the qos argument reaches only non-Session clients.
    /// </summary>
    public static int Publish(IRawMessageClient client, ToolData message, int? qos = null) {
        byte[] payload = message.ToDorronoPayloadBytes();
        if (client is Session sessionClient) {
            sessionClient.PublishReliableRawName(
                "tool_data",
                dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL,
                payload,
                ToolData.DorronoEncoding);
            return 0;
        }

        client.PublishRawName(
            "tool_data",
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL,
            payload,
            ToolData.DorronoEncoding,
            qos ?? 0);
        return 0;
    }

    public static Subscription Subscribe(IRawMessageClient client, Action<ToolData> callback) {
        return client.SubscribeRawName(
            "tool_data",
            dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL,
            (string topicName, byte[] payload, nuint payloadSize, object userData) =>
            {
                // Bytes past payloadSize are cut off before UTF-8 decoding, as in the snapshot
                // subscriber.
                var decoded = ToolData.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                // Null from FromDorronoPayloadBytes means the root was not a JSON object, and the
                // message is dropped; malformed JSON throws rather than returning null.
                if (decoded != null) {
                    // Exceptions thrown by callback are not caught here and propagate into the
                    // client's dispatch.
                    callback(decoded);
                }
            },
            null);
    }

}
/// <summary>
/// Presence flags for a machine status record, one per wire key named in its JsonPropertyName. As
/// in the other validity classes, the flags are readable everywhere but settable only inside the
/// assembly.
/// </summary>
public sealed class MachineStatusValidity {
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }

    [JsonPropertyName("operational_state")]
    public bool Operational_state { get; internal set; }

    [JsonPropertyName("total_lines")]
    public bool Total_lines { get; internal set; }

    [JsonPropertyName("program_name")]
    public bool Program_name { get; internal set; }

    [JsonPropertyName("progress_percentage")]
    public bool Progress_percentage { get; internal set; }

    [JsonPropertyName("status_messages")]
    public bool Status_messages { get; internal set; }

    /// <summary>
    /// Each axis has its own flag, so a status can report an X offset without Y or Z.
    /// </summary>
    [JsonPropertyName("work_offset_x")]
    public bool Work_offset_x { get; internal set; }

    [JsonPropertyName("work_offset_y")]
    public bool Work_offset_y { get; internal set; }

    [JsonPropertyName("work_offset_z")]
    public bool Work_offset_z { get; internal set; }

    [JsonPropertyName("tool_length_offset_active")]
    public bool Tool_length_offset_active { get; internal set; }

    [JsonPropertyName("tool_length_offset")]
    public bool Tool_length_offset { get; internal set; }

    [JsonPropertyName("tool_length_offset_tool_number")]
    public bool Tool_length_offset_tool_number { get; internal set; }

    [JsonPropertyName("current_tool")]
    public bool Current_tool { get; internal set; }

    /// <summary>
    /// A single flag covers the whole tool_table key, so presence is not tracked per entry here.
    /// </summary>
    [JsonPropertyName("tool_table")]
    public bool Tool_table { get; internal set; }

    [JsonPropertyName("operator_prompt")]
    public bool Operator_prompt { get; internal set; }

    [JsonPropertyName("operator_prompt_media")]
    public bool Operator_prompt_media { get; internal set; }

    [JsonPropertyName("operator_confirm_text")]
    public bool Operator_confirm_text { get; internal set; }

    [JsonPropertyName("operator_cancel_text")]
    public bool Operator_cancel_text { get; internal set; }

    [JsonPropertyName("operator_prompt_service")]
    public bool Operator_prompt_service { get; internal set; }

    /// <summary>
    /// This flag says whether the work_offset_valid key is present, not whether the offset is
    /// valid. The key's own value is not held in this class.
    /// </summary>
    [JsonPropertyName("work_offset_valid")]
    public bool Work_offset_valid { get; internal set; }

    [JsonPropertyName("work_offset_source")]
    public bool Work_offset_source { get; internal set; }

    [JsonPropertyName("work_offset_index")]
    public bool Work_offset_index { get; internal set; }

    [JsonPropertyName("work_offset_setup_id")]
    public bool Work_offset_setup_id { get; internal set; }

    [JsonPropertyName("requires_work_offset_confirmation")]
    public bool Requires_work_offset_confirmation { get; internal set; }

    [JsonPropertyName("task_command_source")]
    public bool Task_command_source { get; internal set; }

    [JsonPropertyName("work_offset_validation_enabled")]
    public bool Work_offset_validation_enabled { get; internal set; }

    /// <summary>
    /// Presence of the nested machine_state_snapshot key, tracked separately from the snapshot's
    /// own field flags.
    /// </summary>
    [JsonPropertyName("machine_state_snapshot")]
    public bool Machine_state_snapshot { get; internal set; }

    [JsonPropertyName("machining_start_allowed")]
    public bool Machining_start_allowed { get; internal set; }

    [JsonPropertyName("machining_start_block_reason")]
    public bool Machining_start_block_reason { get; internal set; }

    /// <summary>
    /// The block reason and its key have independent flags, so either can be present without the
    /// other.
    /// </summary>
    [JsonPropertyName("machining_start_block_reason_key")]
    public bool Machining_start_block_reason_key { get; internal set; }
}
