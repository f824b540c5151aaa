using System.Linq;

namespace Dorrono.Generated
{
/// <summary>
/// A field counts as present only while its flag in IsValid is true. Reading an absent field throws
/// instead of returning null, so callers should check IsValid first.
/// </summary>
public sealed class ReconstructionStatus : IDorronoJsonPayload<ReconstructionStatus>, IDorronoTopicMessage<ReconstructionStatus>
{
    /// <summary>
    /// Backing values, read and written only through the properties below, which keep each one in
    /// step with its IsValid flag.
    /// </summary>
    private RosHeader _Header;
    private uint? _State;
    private uint? _Stage;
    private float? _Progress_percentage;
    private uint? _Setup_id;
    private string _Source;
    private ulong? _Result_code;
    private string _Message;
    private string _Operation_id;

    [System.Text.Json.Serialization.JsonPropertyName("header")]
    public RosHeader Header
    {
        get
        {
            // Presence is judged by the flag, not the value. A fresh instance throws here until
            // Header is assigned a non-null value or FromJson decodes one.
            if (!this.IsValid.Header)
                throw new System.InvalidOperationException("ReconstructionStatus.Header is not present in this payload");
            return this._Header;
        }
        set
        {
            // Assigning null stores null and clears the flag, so a later get throws; any non-null
            // value sets it. The same rule holds for every property below.
            this._Header = value;
            this.IsValid.Header = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("state")]
    public uint? State
    {
        get
        {
            if (!this.IsValid.State)
                throw new System.InvalidOperationException("ReconstructionStatus.State is not present in this payload");
            return this._State;
        }
        set
        {
            this._State = value;
            this.IsValid.State = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("stage")]
    public uint? Stage
    {
        get
        {
            if (!this.IsValid.Stage)
                throw new System.InvalidOperationException("ReconstructionStatus.Stage is not present in this payload");
            return this._Stage;
        }
        set
        {
            this._Stage = value;
            this.IsValid.Stage = value != null;
        }
    }

    /// <summary>
    /// FromJson reads any JSON number into a float, so a value such as 12.345678901 keeps only
    /// single precision, about 12.345679.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("progress_percentage")]
    public float? Progress_percentage
    {
        get
        {
            if (!this.IsValid.Progress_percentage)
                throw new System.InvalidOperationException("ReconstructionStatus.Progress_percentage is not present in this payload");
            return this._Progress_percentage;
        }
        set
        {
            this._Progress_percentage = value;
            this.IsValid.Progress_percentage = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("setup_id")]
    public uint? Setup_id
    {
        get
        {
            if (!this.IsValid.Setup_id)
                throw new System.InvalidOperationException("ReconstructionStatus.Setup_id is not present in this payload");
            return this._Setup_id;
        }
        set
        {
            this._Setup_id = value;
            this.IsValid.Setup_id = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("source")]
    public string Source
    {
        get
        {
            if (!this.IsValid.Source)
                throw new System.InvalidOperationException("ReconstructionStatus.Source is not present in this payload");
            return this._Source;
        }
        set
        {
            this._Source = value;
            this.IsValid.Source = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("result_code")]
    public ulong? Result_code
    {
        get
        {
            if (!this.IsValid.Result_code)
                throw new System.InvalidOperationException("ReconstructionStatus.Result_code is not present in this payload");
            return this._Result_code;
        }
        set
        {
            this._Result_code = value;
            this.IsValid.Result_code = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public string Message
    {
        get
        {
            if (!this.IsValid.Message)
                throw new System.InvalidOperationException("ReconstructionStatus.Message is not present in this payload");
            return this._Message;
        }
        set
        {
            this._Message = value;
            this.IsValid.Message = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("operation_id")]
    public string Operation_id
    {
        get
        {
            if (!this.IsValid.Operation_id)
                throw new System.InvalidOperationException("ReconstructionStatus.Operation_id is not present in this payload");
            return this._Operation_id;
        }
        set
        {
            this._Operation_id = value;
            this.IsValid.Operation_id = value != null;
        }
    }

    /// <summary>
    /// Created once per instance and never replaced. Its flags change through the property setters
    /// and in FromJson.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
    public ReconstructionStatusValidity IsValid { get; } = new ReconstructionStatusValidity();


    /// <summary>
    /// Builds the map that ToJson serializes, adding a key only for fields whose flag is set, so
    /// absent fields are left out rather than written as null. For example, with only State = 3 and
    /// Message = "ok" set, the map holds exactly those two keys.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, object> ToDictionary()
    {
        var result = new System.Collections.Generic.Dictionary<string, object>();
        // The header is stored as its own dictionary, so it serializes as a nested JSON object.
        if (this.IsValid.Header && this.Header != null) result["header"] = this.Header.ToDictionary();
        if (this.IsValid.State) result["state"] = this.State;
        if (this.IsValid.Stage) result["stage"] = this.Stage;
        if (this.IsValid.Progress_percentage) result["progress_percentage"] = this.Progress_percentage;
        if (this.IsValid.Setup_id) result["setup_id"] = this.Setup_id;
        if (this.IsValid.Source) result["source"] = this.Source;
        if (this.IsValid.Result_code) result["result_code"] = this.Result_code;
        if (this.IsValid.Message) result["message"] = this.Message;
        if (this.IsValid.Operation_id) result["operation_id"] = this.Operation_id;
        return result;
    }

    /// <summary>
    /// The output has no is_valid key, because it comes from ToDictionary and not from the class's
    /// JSON attributes.
    /// </summary>
    public string ToJson()
    {
        return System.Text.Json.JsonSerializer.Serialize(this.ToDictionary());
    }

    /// <summary>
    /// Returns null when the root is not an object, for example for the text [1,2]. A value that
    /// fails to convert leaves only that field absent, and the other fields still load.
    /// </summary>
    public static ReconstructionStatus FromJson(string json)
    {
        // Text that is not valid JSON makes Parse throw a JsonException, which is not caught here,
        // unlike the per-field conversions below.
        using var doc = System.Text.Json.JsonDocument.Parse(json);
        var obj = doc.RootElement;
        if (obj.ValueKind != System.Text.Json.JsonValueKind.Object)
        {
            return null;
        }
        var result = new ReconstructionStatus();
        // The header is decoded from its raw JSON text by RosHeader.FromJson. If that returns
        // null, Header stays absent.
        if (obj.TryGetProperty("header", out var el_Header))
        {
            var __deserialized_Header = RosHeader.FromJson(el_Header.GetRawText());
            if (__deserialized_Header != null)
            {
                result.Header = __deserialized_Header;
                result.IsValid.Header = true;
            }
        }
        if (obj.TryGetProperty("state", out var el_State))
        {
            try
            {
                // Conversion uses the element's raw text with default options. So "state": 4
                // loads, while "state": "4", a negative number, a fraction or null each throw a
                // JsonException, and the catch leaves State absent.
                var __deserialized_State = System.Text.Json.JsonSerializer.Deserialize<uint>(el_State.GetRawText());
                result.State = __deserialized_State;
                result.IsValid.State = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("stage", out var el_Stage))
        {
            try
            {
                var __deserialized_Stage = System.Text.Json.JsonSerializer.Deserialize<uint>(el_Stage.GetRawText());
                result.Stage = __deserialized_Stage;
                result.IsValid.Stage = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("progress_percentage", out var el_Progress_percentage))
        {
            try
            {
                var __deserialized_Progress_percentage = System.Text.Json.JsonSerializer.Deserialize<float>(el_Progress_percentage.GetRawText());
                result.Progress_percentage = __deserialized_Progress_percentage;
                result.IsValid.Progress_percentage = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("setup_id", out var el_Setup_id))
        {
            try
            {
                var __deserialized_Setup_id = System.Text.Json.JsonSerializer.Deserialize<uint>(el_Setup_id.GetRawText());
                result.Setup_id = __deserialized_Setup_id;
                result.IsValid.Setup_id = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("source", out var el_Source))
        {
            try
            {
                var __deserialized_Source = System.Text.Json.JsonSerializer.Deserialize<string>(el_Source.GetRawText());
                // A JSON null deserializes to a null string without an exception, so this check is
                // what keeps "source": null from counting as present.
                if (__deserialized_Source != null)
                {
                    result.Source = __deserialized_Source;
                    result.IsValid.Source = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("result_code", out var el_Result_code))
        {
            try
            {
                // A ulong takes integers from 0 up to 18446744073709551615. Anything outside that
                // range throws, and Result_code stays absent.
                var __deserialized_Result_code = System.Text.Json.JsonSerializer.Deserialize<ulong>(el_Result_code.GetRawText());
                result.Result_code = __deserialized_Result_code;
                result.IsValid.Result_code = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("message", out var el_Message))
        {
            try
            {
                var __deserialized_Message = System.Text.Json.JsonSerializer.Deserialize<string>(el_Message.GetRawText());
                if (__deserialized_Message != null)
                {
                    result.Message = __deserialized_Message;
                    result.IsValid.Message = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("operation_id", out var el_Operation_id))
        {
            try
            {
                var __deserialized_Operation_id = System.Text.Json.JsonSerializer.Deserialize<string>(el_Operation_id.GetRawText());
                if (__deserialized_Operation_id != null)
                {
                    result.Operation_id = __deserialized_Operation_id;
                    result.IsValid.Operation_id = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        return result;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // The bytes are the UTF-8 encoding of ToJson, with no framing or length prefix added.
        return System.Text.Encoding.UTF8.GetBytes(this.ToJson());
    }

    public static ReconstructionStatus FromDorronoPayloadBytes(byte[] payload)
    {
        // The whole array is decoded as UTF-8 and parsed, so callers must pass exactly the message
        // bytes; any extra bytes would reach the JSON parser.
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Static routing metadata read by the pub/sub helpers below. The name and route scope select
    /// the topic on both the publish side and the subscribe side.
    /// </summary>
    public static string DorronoMessageName => "reconstruction_status";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "publish";
    public static uint DorronoQos => 0;
    public static bool DorronoRetain => false;
}

public static class ReconstructionStatusPubSub
{
    /// <summary>
    /// Always returns 0. A Session goes through PublishReliableRawName, which takes no qos, so qos
    /// is ignored on that path. Any other client gets qos, or 0 when none is passed.
    /// </summary>
    public static int Publish(IRawMessageClient client, ReconstructionStatus message, int? qos = null)
    {
        var frame = message.ToDorronoPayloadBytes();
        if (client is Session session)
        {
            session.PublishReliableRawName(ReconstructionStatus.DorronoMessageName, ReconstructionStatus.DorronoRouteScope, frame, ReconstructionStatus.DorronoEncoding);
            return 0;
        }
        client.PublishRawName(ReconstructionStatus.DorronoMessageName, ReconstructionStatus.DorronoRouteScope, frame, ReconstructionStatus.DorronoEncoding, qos ?? 0);
        return 0;
    }

    /// <summary>
    /// Decoding runs inside the callback the client invokes for each payload. Messages whose JSON
    /// root is not an object decode to null and are dropped without calling callback.
    /// </summary>
    public static Subscription Subscribe(IRawMessageClient client, System.Action<ReconstructionStatus> callback)
    {
        return client.SubscribeRawName(ReconstructionStatus.DorronoMessageName, ReconstructionStatus.DorronoRouteScope,
            (topicName, payload, payloadSize, userData) =>
            {
                // Only the first payloadSize bytes are decoded, so bytes past that count never
                // reach the parser. For example, a 10-byte buffer with payloadSize 7 decodes only
                // bytes 0 to 6.
                var message = ReconstructionStatus.FromDorronoPayloadBytes(payload.Take((int)payloadSize).ToArray());
                if (message != null)
                {
                    callback(message);
                }
            });
    }
}
}
