using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Linq;

namespace Dorrono.Generated
{
/// <summary>
/// Per-field presence flags, one per McuUpgradeStatus property and named to match; each starts
/// false. Their setters are internal, so from outside the assembly a flag changes only through the
/// matching McuUpgradeStatus property setter or through FromJson.
/// </summary>
public class McuUpgradeStatusValidity
{
    [JsonPropertyName("header")]
    public bool Header { get; internal set; }
    [JsonPropertyName("receiver")]
    public bool Receiver { get; internal set; }
    [JsonPropertyName("job_id")]
    public bool Job_id { get; internal set; }
    [JsonPropertyName("package_name")]
    public bool Package_name { get; internal set; }
    [JsonPropertyName("package_path")]
    public bool Package_path { get; internal set; }
    [JsonPropertyName("has_selection")]
    public bool Has_selection { get; internal set; }
    [JsonPropertyName("running")]
    public bool Running { get; internal set; }
    [JsonPropertyName("state")]
    public bool State { get; internal set; }
    [JsonPropertyName("stage")]
    public bool Stage { get; internal set; }
    [JsonPropertyName("progress_percent")]
    public bool Progress_percent { get; internal set; }
    [JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [JsonPropertyName("error_message")]
    public bool Error_message { get; internal set; }
    [JsonPropertyName("image_size_bytes")]
    public bool Image_size_bytes { get; internal set; }
    [JsonPropertyName("bytes_sent")]
    public bool Bytes_sent { get; internal set; }
    [JsonPropertyName("total_bytes")]
    public bool Total_bytes { get; internal set; }
    [JsonPropertyName("product_id")]
    public bool Product_id { get; internal set; }
    [JsonPropertyName("chip_id")]
    public bool Chip_id { get; internal set; }
    [JsonPropertyName("hw_version_min")]
    public bool Hw_version_min { get; internal set; }
    [JsonPropertyName("hw_version_max")]
    public bool Hw_version_max { get; internal set; }
    [JsonPropertyName("target_fw_version")]
    public bool Target_fw_version { get; internal set; }
    [JsonPropertyName("observed_fw_version")]
    public bool Observed_fw_version { get; internal set; }
}

/// <summary>
/// Status information for MCU upgrade process
/// </summary>
public sealed class McuUpgradeStatus : IDorronoJsonPayload<McuUpgradeStatus>, IDorronoPayload<McuUpgradeStatus>, IDorronoTopicMessage<McuUpgradeStatus>
{
    /// <summary>
    /// Reference-typed backing fields start as null behind default!, and value-typed ones are
    /// nullable, so an unset field holds null and its IsValid flag stays false until a setter runs.
    /// </summary>
    private RosHeader _Header = default!;
    private string _Receiver = default!;
    private string _Job_id = default!;
    private string _Package_name = default!;
    private string _Package_path = default!;
    private bool? _Has_selection;
    private bool? _Running;
    private uint? _State;
    private uint? _Stage;
    private uint? _Progress_percent;
    private string _Message = default!;
    private string _Error_message = default!;
    private uint? _Image_size_bytes;
    private uint? _Bytes_sent;
    private uint? _Total_bytes;
    private uint? _Product_id;
    private uint? _Chip_id;
    private uint? _Hw_version_min;
    private uint? _Hw_version_max;
    private uint? _Target_fw_version;
    private uint? _Observed_fw_version;

    /// <summary>
    /// Get-only and created with the instance, so the validity object is never replaced; a fresh
    /// McuUpgradeStatus has every flag false, and reading any property before it is set throws.
    /// </summary>
    [JsonPropertyName("is_valid")]
    public McuUpgradeStatusValidity IsValid { get; } = new McuUpgradeStatusValidity();

    [JsonPropertyName("header")]
    public RosHeader Header
    {
        get
        {
            // Guard repeated in every getter below: an absent field raises
            // InvalidOperationException instead of returning a default, so callers check IsValid
            // first when a field may be missing.
            if (!IsValid.Header)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Header is not present in this payload");
            }
            return _Header;
        }
        set
        {
            _Header = value;
            // Assigning null clears the flag, which is how a caller drops Header from the next
            // ToDictionary or ToJson output.
            IsValid.Header = value != null;
        }
    }

    [JsonPropertyName("receiver")]
    public string Receiver
    {
        get
        {
            if (!IsValid.Receiver)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Receiver is not present in this payload");
            }
            return _Receiver;
        }
        set
        {
            _Receiver = value;
            IsValid.Receiver = value != null;
        }
    }

    [JsonPropertyName("job_id")]
    public string Job_id
    {
        get
        {
            if (!IsValid.Job_id)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Job_id is not present in this payload");
            }
            return _Job_id;
        }
        set
        {
            _Job_id = value;
            IsValid.Job_id = value != null;
        }
    }

    [JsonPropertyName("package_name")]
    public string Package_name
    {
        get
        {
            if (!IsValid.Package_name)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Package_name is not present in this payload");
            }
            return _Package_name;
        }
        set
        {
            _Package_name = value;
            IsValid.Package_name = value != null;
        }
    }

    [JsonPropertyName("package_path")]
    public string Package_path
    {
        get
        {
            if (!IsValid.Package_path)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Package_path is not present in this payload");
            }
            return _Package_path;
        }
        set
        {
            _Package_path = value;
            IsValid.Package_path = value != null;
        }
    }

    /// <summary>
    /// Value-typed fields follow the same pattern with HasValue as the presence test: setting
    /// Has_selection to false marks it present with value false, while setting it to null marks it
    /// absent.
    /// </summary>
    [JsonPropertyName("has_selection")]
    public bool? Has_selection
    {
        get
        {
            if (!IsValid.Has_selection)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Has_selection is not present in this payload");
            }
            return _Has_selection;
        }
        set
        {
            _Has_selection = value;
            IsValid.Has_selection = value.HasValue;
        }
    }

    [JsonPropertyName("running")]
    public bool? Running
    {
        get
        {
            if (!IsValid.Running)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Running is not present in this payload");
            }
            return _Running;
        }
        set
        {
            _Running = value;
            IsValid.Running = value.HasValue;
        }
    }

    /// <summary>
    /// State, Stage and Progress_percent hold whatever number was assigned or received; no range is
    /// checked, so Progress_percent can hold a value above 100.
    /// </summary>
    [JsonPropertyName("state")]
    public uint? State
    {
        get
        {
            if (!IsValid.State)
            {
                throw new InvalidOperationException("McuUpgradeStatus.State is not present in this payload");
            }
            return _State;
        }
        set
        {
            _State = value;
            IsValid.State = value.HasValue;
        }
    }

    [JsonPropertyName("stage")]
    public uint? Stage
    {
        get
        {
            if (!IsValid.Stage)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Stage is not present in this payload");
            }
            return _Stage;
        }
        set
        {
            _Stage = value;
            IsValid.Stage = value.HasValue;
        }
    }

    [JsonPropertyName("progress_percent")]
    public uint? Progress_percent
    {
        get
        {
            if (!IsValid.Progress_percent)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Progress_percent is not present in this payload");
            }
            return _Progress_percent;
        }
        set
        {
            _Progress_percent = value;
            IsValid.Progress_percent = value.HasValue;
        }
    }

    /// <summary>
    /// String fields count an empty string as present, since only null clears the flag.
    /// </summary>
    [JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!IsValid.Message)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Message is not present in this payload");
            }
            return _Message;
        }
        set
        {
            _Message = value;
            IsValid.Message = value != null;
        }
    }

    [JsonPropertyName("error_message")]
    public string Error_message
    {
        get
        {
            if (!IsValid.Error_message)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Error_message is not present in this payload");
            }
            return _Error_message;
        }
        set
        {
            _Error_message = value;
            IsValid.Error_message = value != null;
        }
    }

    /// <summary>
    /// Image_size_bytes, Bytes_sent and Total_bytes are independent fields; nothing here keeps
    /// Bytes_sent at or below Total_bytes or ties either one to Image_size_bytes.
    /// </summary>
    [JsonPropertyName("image_size_bytes")]
    public uint? Image_size_bytes
    {
        get
        {
            if (!IsValid.Image_size_bytes)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Image_size_bytes is not present in this payload");
            }
            return _Image_size_bytes;
        }
        set
        {
            _Image_size_bytes = value;
            IsValid.Image_size_bytes = value.HasValue;
        }
    }

    [JsonPropertyName("bytes_sent")]
    public uint? Bytes_sent
    {
        get
        {
            if (!IsValid.Bytes_sent)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Bytes_sent is not present in this payload");
            }
            return _Bytes_sent;
        }
        set
        {
            _Bytes_sent = value;
            IsValid.Bytes_sent = value.HasValue;
        }
    }

    [JsonPropertyName("total_bytes")]
    public uint? Total_bytes
    {
        get
        {
            if (!IsValid.Total_bytes)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Total_bytes is not present in this payload");
            }
            return _Total_bytes;
        }
        set
        {
            _Total_bytes = value;
            IsValid.Total_bytes = value.HasValue;
        }
    }

    [JsonPropertyName("product_id")]
    public uint? Product_id
    {
        get
        {
            if (!IsValid.Product_id)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Product_id is not present in this payload");
            }
            return _Product_id;
        }
        set
        {
            _Product_id = value;
            IsValid.Product_id = value.HasValue;
        }
    }

    [JsonPropertyName("chip_id")]
    public uint? Chip_id
    {
        get
        {
            if (!IsValid.Chip_id)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Chip_id is not present in this payload");
            }
            return _Chip_id;
        }
        set
        {
            _Chip_id = value;
            IsValid.Chip_id = value.HasValue;
        }
    }

    /// <summary>
    /// Hw_version_min and Hw_version_max are stored without any check that the minimum is at most
    /// the maximum.
    /// </summary>
    [JsonPropertyName("hw_version_min")]
    public uint? Hw_version_min
    {
        get
        {
            if (!IsValid.Hw_version_min)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Hw_version_min is not present in this payload");
            }
            return _Hw_version_min;
        }
        set
        {
            _Hw_version_min = value;
            IsValid.Hw_version_min = value.HasValue;
        }
    }

    [JsonPropertyName("hw_version_max")]
    public uint? Hw_version_max
    {
        get
        {
            if (!IsValid.Hw_version_max)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Hw_version_max is not present in this payload");
            }
            return _Hw_version_max;
        }
        set
        {
            _Hw_version_max = value;
            IsValid.Hw_version_max = value.HasValue;
        }
    }

    [JsonPropertyName("target_fw_version")]
    public uint? Target_fw_version
    {
        get
        {
            if (!IsValid.Target_fw_version)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Target_fw_version is not present in this payload");
            }
            return _Target_fw_version;
        }
        set
        {
            _Target_fw_version = value;
            IsValid.Target_fw_version = value.HasValue;
        }
    }

    /// <summary>
    /// Observed_fw_version is kept apart from Target_fw_version, and no code here compares the two.
    /// </summary>
    [JsonPropertyName("observed_fw_version")]
    public uint? Observed_fw_version
    {
        get
        {
            if (!IsValid.Observed_fw_version)
            {
                throw new InvalidOperationException("McuUpgradeStatus.Observed_fw_version is not present in this payload");
            }
            return _Observed_fw_version;
        }
        set
        {
            _Observed_fw_version = value;
            IsValid.Observed_fw_version = value.HasValue;
        }
    }

    /// <summary>
    /// Builds a dictionary of only the fields whose IsValid flag is set, keyed by the same
    /// snake_case names FromJson reads, so absent fields are left out rather than written as null.
    /// For example, after setting only State = 2 and Running = true, the result holds exactly two
    /// keys, state and running. Each read is guarded by its flag, so no getter here can throw.
    /// </summary>
    public Dictionary<string, object> ToDictionary()
    {
        var result = new Dictionary<string, object>();
        // Header goes in as the nested dictionary from Header.ToDictionary, not as the RosHeader
        // object; the extra null check skips it if the flag is set while the field is null.
        if (IsValid.Header && Header != null) result["header"] = Header.ToDictionary();
        if (IsValid.Receiver) result["receiver"] = Receiver;
        if (IsValid.Job_id) result["job_id"] = Job_id;
        if (IsValid.Package_name) result["package_name"] = Package_name;
        if (IsValid.Package_path) result["package_path"] = Package_path;
        // The ! only silences the nullable warning; a present bool? or uint? has a value and boxes
        // as a plain bool or uint, so the JSON gets true, false or a number.
        if (IsValid.Has_selection) result["has_selection"] = Has_selection!;
        if (IsValid.Running) result["running"] = Running!;
        if (IsValid.State) result["state"] = State!;
        if (IsValid.Stage) result["stage"] = Stage!;
        if (IsValid.Progress_percent) result["progress_percent"] = Progress_percent!;
        if (IsValid.Message) result["message"] = Message;
        if (IsValid.Error_message) result["error_message"] = Error_message;
        if (IsValid.Image_size_bytes) result["image_size_bytes"] = Image_size_bytes!;
        if (IsValid.Bytes_sent) result["bytes_sent"] = Bytes_sent!;
        if (IsValid.Total_bytes) result["total_bytes"] = Total_bytes!;
        if (IsValid.Product_id) result["product_id"] = Product_id!;
        if (IsValid.Chip_id) result["chip_id"] = Chip_id!;
        if (IsValid.Hw_version_min) result["hw_version_min"] = Hw_version_min!;
        if (IsValid.Hw_version_max) result["hw_version_max"] = Hw_version_max!;
        if (IsValid.Target_fw_version) result["target_fw_version"] = Target_fw_version!;
        if (IsValid.Observed_fw_version) result["observed_fw_version"] = Observed_fw_version!;
        return result;
    }

    /// <summary>
    /// JSON text of ToDictionary, so is_valid and absent fields never appear in it, even though
    /// IsValid carries a JsonPropertyName.
    /// </summary>
    public string ToJson()
    {
        return JsonSerializer.Serialize(ToDictionary());
    }

    /// <summary>
    /// Parses json and returns a new instance whose flags mark exactly the members that were found
    /// and decoded. Malformed JSON is not caught here, so JsonDocument.Parse throws a JsonException
    /// to the caller. A root that parses but is not an object, such as [1] or 42, returns null
    /// instead. Member names are matched case-sensitively, and unknown members are ignored.
    /// </summary>
    public static McuUpgradeStatus? FromJson(string json)
    {
        // The using disposes the document when the method ends; GetRawText copies each element's
        // text out first, so nothing returned depends on the document.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object) return null;
        var result = new McuUpgradeStatus();
        // Each member is decoded on its own, so one bad member leaves only that field absent while
        // the others still load.
        if (root.TryGetProperty("header", out var headerElement))
        {
            // The element's raw text is handed to RosHeader.FromJson, and a null result leaves
            // Header absent. This block has no try, so an exception from that call reaches the
            // caller.
            var headerResult = RosHeader.FromJson(headerElement.GetRawText());
            if (headerResult != null) { result.Header = headerResult; result.IsValid.Header = true; }
        }
        if (root.TryGetProperty("receiver", out var receiverElement))
        {
            try
            {
                // Deserializing as string gives null for a JSON null, which keeps Receiver absent;
                // a number or object throws JsonException, which the empty catch swallows with the
                // same result. For example, {"receiver": 5} yields an instance whose Receiver
                // getter throws.
                var decoded = JsonSerializer.Deserialize<string>(receiverElement.GetRawText());
                if (decoded != null) { result.Receiver = decoded; result.IsValid.Receiver = true; }
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("job_id", out var job_idElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(job_idElement.GetRawText());
                if (decoded != null) { result.Job_id = decoded; result.IsValid.Job_id = true; }
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("package_name", out var package_nameElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(package_nameElement.GetRawText());
                if (decoded != null) { result.Package_name = decoded; result.IsValid.Package_name = true; }
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("package_path", out var package_pathElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(package_pathElement.GetRawText());
                if (decoded != null) { result.Package_path = decoded; result.IsValid.Package_path = true; }
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("has_selection", out var has_selectionElement))
        {
            try
            {
                // The non-nullable bool target makes a JSON null, a number or a string throw
                // JsonException, so only true or false mark Has_selection present.
                var decoded = JsonSerializer.Deserialize<bool>(has_selectionElement.GetRawText());
                result.Has_selection = decoded; result.IsValid.Has_selection = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("running", out var runningElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<bool>(runningElement.GetRawText());
                result.Running = decoded; result.IsValid.Running = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("state", out var stateElement))
        {
            try
            {
                // Decoding to uint accepts only integral JSON numbers from 0 to 4294967295; -1,
                // 3.5, 4294967296 or the string "3" throw JsonException and leave State absent.
                // For example, {"state": 3, "stage": -1} gives State present as 3 and Stage
                // absent.
                var decoded = JsonSerializer.Deserialize<uint>(stateElement.GetRawText());
                result.State = decoded; result.IsValid.State = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("stage", out var stageElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(stageElement.GetRawText());
                result.Stage = decoded; result.IsValid.Stage = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("progress_percent", out var progress_percentElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(progress_percentElement.GetRawText());
                result.Progress_percent = decoded; result.IsValid.Progress_percent = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("message", out var messageElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(messageElement.GetRawText());
                if (decoded != null) { result.Message = decoded; result.IsValid.Message = true; }
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("error_message", out var error_messageElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<string>(error_messageElement.GetRawText());
                if (decoded != null) { result.Error_message = decoded; result.IsValid.Error_message = true; }
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("image_size_bytes", out var image_size_bytesElement))
        {
            try
            {
                // Same uint rule as State, so an image size above 4294967295 bytes cannot be
                // represented and leaves the field absent.
                var decoded = JsonSerializer.Deserialize<uint>(image_size_bytesElement.GetRawText());
                result.Image_size_bytes = decoded; result.IsValid.Image_size_bytes = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("bytes_sent", out var bytes_sentElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(bytes_sentElement.GetRawText());
                result.Bytes_sent = decoded; result.IsValid.Bytes_sent = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("total_bytes", out var total_bytesElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(total_bytesElement.GetRawText());
                result.Total_bytes = decoded; result.IsValid.Total_bytes = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("product_id", out var product_idElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(product_idElement.GetRawText());
                result.Product_id = decoded; result.IsValid.Product_id = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("chip_id", out var chip_idElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(chip_idElement.GetRawText());
                result.Chip_id = decoded; result.IsValid.Chip_id = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("hw_version_min", out var hw_version_minElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(hw_version_minElement.GetRawText());
                result.Hw_version_min = decoded; result.IsValid.Hw_version_min = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("hw_version_max", out var hw_version_maxElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(hw_version_maxElement.GetRawText());
                result.Hw_version_max = decoded; result.IsValid.Hw_version_max = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("target_fw_version", out var target_fw_versionElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(target_fw_versionElement.GetRawText());
                result.Target_fw_version = decoded; result.IsValid.Target_fw_version = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        if (root.TryGetProperty("observed_fw_version", out var observed_fw_versionElement))
        {
            try
            {
                var decoded = JsonSerializer.Deserialize<uint>(observed_fw_versionElement.GetRawText());
                result.Observed_fw_version = decoded; result.IsValid.Observed_fw_version = true;
            }
            catch (System.Text.Json.JsonException) {}
        }
        // Returned even when no member matched, so {} yields an instance with every flag false
        // rather than null.
        return result;
    }

    /// <summary>
    /// The wire payload is the UTF-8 bytes of ToJson, and FromDorronoPayloadBytes reverses it with
    /// the same encoding.
    /// </summary>
    public byte[] ToDorronoPayloadBytes() => System.Text.Encoding.UTF8.GetBytes(ToJson());
    /// <summary>
    /// Decodes the whole array as UTF-8 and parses it, so a caller holding a larger buffer must
    /// trim it to the payload length first. A payload that is valid JSON but not an object returns
    /// null, and one that is not valid JSON throws from FromJson.
    /// </summary>
    public static McuUpgradeStatus? FromDorronoPayloadBytes(byte[] payload) => FromJson(System.Text.Encoding.UTF8.GetString(payload));
    /// <summary>
    /// Name used to route this message; the publish direction, QoS 0 and retain false below
    /// describe how it is sent.
    /// </summary>
    public static string DorronoMessageName => "mcu_upgrade_status";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    public static uint DorronoQos => 0u;
    public static bool DorronoRetain => false;
}

}
