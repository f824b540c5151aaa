/*
 * Describes the request side of the request_file_transfer service as optional fields with presence
 * flags, and converts it to and from JSON and UTF-8 bytes. RequestFileTransferRequestValidity
 * holds one flag per field; the request's setters and FromJson keep each flag in step with its
 * value, and ToDictionary emits only flagged fields. RequestFileTransferRequestService.Call
 * encodes a request, sends it through a Session and decodes the reply as
 * RequestFileTransferResponse. Register decodes incoming bytes, runs the caller's handler and
 * returns the encoded response.
 */
using System.Linq;

namespace Dorrono.Generated
{
/// <summary>
/// Holds one flag per request field, true when that field holds a value. The setters are internal,
/// so code outside this assembly can read presence but cannot mark a field present without
/// assigning it.
/// </summary>
public sealed class RequestFileTransferRequestValidity
{
    /// <summary>
    /// These JSON names take effect only if this object is serialized directly; the request's
    /// ToJson does not include this class.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("direction")]
    public bool Direction { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("file_type")]
    public bool File_type { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("packaging")]
    public bool Packaging { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("remote_directory")]
    public bool Remote_directory { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("file_name")]
    public bool File_name { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("overwrite")]
    public bool Overwrite { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("preferred_link")]
    public bool Preferred_link { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("type")]
    public bool Type { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("input_path")]
    public bool Input_path { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("expected_size_bytes")]
    public bool Expected_size_bytes { get; internal set; }
}

/// <summary>
/// Reading a field whose flag is false throws InvalidOperationException rather than returning null.
/// Assigning null clears the flag, and any non-null value sets it.
/// </summary>
public sealed class RequestFileTransferRequest : IDorronoJsonPayload<RequestFileTransferRequest>, IDorronoServiceRequest<RequestFileTransferRequest, RequestFileTransferResponse>
{
    /// <summary>
    /// Backing values behind the properties. The flag in IsValid, not a null check on these,
    /// decides presence.
    /// </summary>
    private uint? _Direction;
    private uint? _File_type;
    private uint? _Packaging;
    private string _Remote_directory;
    private string _File_name;
    private bool? _Overwrite;
    private uint? _Preferred_link;
    private string _Type;
    private string _Input_path;
    private ulong? _Expected_size_bytes;

    [System.Text.Json.Serialization.JsonPropertyName("direction")]
    public uint? Direction
    {
        get
        {
            // A new request throws here until Direction is set, even though the backing value is
            // null, which the nullable return type could otherwise express.
            if (!this.IsValid.Direction)
                throw new System.InvalidOperationException("RequestFileTransferRequest.Direction is not present in this payload");
            return this._Direction;
        }
        set
        {
            this._Direction = value;
            this.IsValid.Direction = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("file_type")]
    public uint? File_type
    {
        get
        {
            if (!this.IsValid.File_type)
                throw new System.InvalidOperationException("RequestFileTransferRequest.File_type is not present in this payload");
            return this._File_type;
        }
        set
        {
            this._File_type = value;
            this.IsValid.File_type = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("packaging")]
    public uint? Packaging
    {
        get
        {
            if (!this.IsValid.Packaging)
                throw new System.InvalidOperationException("RequestFileTransferRequest.Packaging is not present in this payload");
            return this._Packaging;
        }
        set
        {
            this._Packaging = value;
            this.IsValid.Packaging = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("remote_directory")]
    public string Remote_directory
    {
        get
        {
            if (!this.IsValid.Remote_directory)
                throw new System.InvalidOperationException("RequestFileTransferRequest.Remote_directory is not present in this payload");
            return this._Remote_directory;
        }
        set
        {
            this._Remote_directory = value;
            this.IsValid.Remote_directory = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("file_name")]
    public string File_name
    {
        get
        {
            if (!this.IsValid.File_name)
                throw new System.InvalidOperationException("RequestFileTransferRequest.File_name is not present in this payload");
            return this._File_name;
        }
        set
        {
            this._File_name = value;
            this.IsValid.File_name = value != null;
        }
    }

    /// <summary>
    /// In practice this has three states: absent (get throws), true or false. FromJson accepts only
    /// JSON true or false, so "overwrite": 1 or "true" throws inside the conversion and leaves it
    /// absent.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("overwrite")]
    public bool? Overwrite
    {
        get
        {
            if (!this.IsValid.Overwrite)
                throw new System.InvalidOperationException("RequestFileTransferRequest.Overwrite is not present in this payload");
            return this._Overwrite;
        }
        set
        {
            this._Overwrite = value;
            this.IsValid.Overwrite = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("preferred_link")]
    public uint? Preferred_link
    {
        get
        {
            if (!this.IsValid.Preferred_link)
                throw new System.InvalidOperationException("RequestFileTransferRequest.Preferred_link is not present in this payload");
            return this._Preferred_link;
        }
        set
        {
            this._Preferred_link = value;
            this.IsValid.Preferred_link = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("type")]
    public string Type
    {
        get
        {
            if (!this.IsValid.Type)
                throw new System.InvalidOperationException("RequestFileTransferRequest.Type is not present in this payload");
            return this._Type;
        }
        set
        {
            this._Type = value;
            this.IsValid.Type = value != null;
        }
    }

    [System.Text.Json.Serialization.JsonPropertyName("input_path")]
    public string Input_path
    {
        get
        {
            if (!this.IsValid.Input_path)
                throw new System.InvalidOperationException("RequestFileTransferRequest.Input_path is not present in this payload");
            return this._Input_path;
        }
        set
        {
            this._Input_path = value;
            this.IsValid.Input_path = value != null;
        }
    }

    /// <summary>
    /// Holds integers from 0 to 18446744073709551615. FromJson rejects JSON numbers outside that
    /// range or with a fraction, and this field stays absent.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("expected_size_bytes")]
    public ulong? Expected_size_bytes
    {
        get
        {
            if (!this.IsValid.Expected_size_bytes)
                throw new System.InvalidOperationException("RequestFileTransferRequest.Expected_size_bytes is not present in this payload");
            return this._Expected_size_bytes;
        }
        set
        {
            this._Expected_size_bytes = value;
            this.IsValid.Expected_size_bytes = value != null;
        }
    }

    /// <summary>
    /// One instance per request that is never replaced. FromJson and the setters only change its
    /// flags.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("is_valid")]
    public RequestFileTransferRequestValidity IsValid { get; } = new RequestFileTransferRequestValidity();


    /// <summary>
    /// Only flagged fields become keys, so an empty request maps to an empty dictionary and
    /// serializes as {}. With Direction = 1 and File_name = "a.bin" set, the map holds exactly
    /// direction 1 and file_name a.bin and nothing else.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, object> ToDictionary()
    {
        var result = new System.Collections.Generic.Dictionary<string, object>();
        // Each value is read through its property, which cannot throw here because the flag was
        // checked first.
        if (this.IsValid.Direction) result["direction"] = this.Direction;
        if (this.IsValid.File_type) result["file_type"] = this.File_type;
        if (this.IsValid.Packaging) result["packaging"] = this.Packaging;
        if (this.IsValid.Remote_directory) result["remote_directory"] = this.Remote_directory;
        if (this.IsValid.File_name) result["file_name"] = this.File_name;
        if (this.IsValid.Overwrite) result["overwrite"] = this.Overwrite;
        if (this.IsValid.Preferred_link) result["preferred_link"] = this.Preferred_link;
        if (this.IsValid.Type) result["type"] = this.Type;
        if (this.IsValid.Input_path) result["input_path"] = this.Input_path;
        if (this.IsValid.Expected_size_bytes) result["expected_size_bytes"] = this.Expected_size_bytes;
        return result;
    }

    public string ToJson()
    {
        // Serializing the dictionary instead of the object keeps absent fields and the is_valid
        // flags out of the JSON.
        return System.Text.Json.JsonSerializer.Serialize(this.ToDictionary());
    }

    /// <summary>
    /// Accepts any JSON object and ignores keys it does not know. Returns null for a root that is
    /// an array, string, number or null. Each field is converted on its own, so one bad value such
    /// as "packaging": "x" drops only Packaging.
    /// </summary>
    public static RequestFileTransferRequest FromJson(string json)
    {
        // Malformed text throws a JsonException from Parse, and it escapes this method; only
        // per-field conversion failures are caught.
        using var doc = System.Text.Json.JsonDocument.Parse(json);
        var obj = doc.RootElement;
        if (obj.ValueKind != System.Text.Json.JsonValueKind.Object)
        {
            return null;
        }
        var result = new RequestFileTransferRequest();
        if (obj.TryGetProperty("direction", out var el_Direction))
        {
            try
            {
                // Deserialize<uint> with default options takes only JSON integers from 0 to
                // 4294967295. So "direction": 2 loads as 2, while -1, 2.5 or "2" throws, and the
                // catch below leaves Direction absent.
                var __deserialized_Direction = System.Text.Json.JsonSerializer.Deserialize<uint>(el_Direction.GetRawText());
                result.Direction = __deserialized_Direction;
                result.IsValid.Direction = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("file_type", out var el_File_type))
        {
            try
            {
                var __deserialized_File_type = System.Text.Json.JsonSerializer.Deserialize<uint>(el_File_type.GetRawText());
                result.File_type = __deserialized_File_type;
                result.IsValid.File_type = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("packaging", out var el_Packaging))
        {
            try
            {
                var __deserialized_Packaging = System.Text.Json.JsonSerializer.Deserialize<uint>(el_Packaging.GetRawText());
                result.Packaging = __deserialized_Packaging;
                result.IsValid.Packaging = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("remote_directory", out var el_Remote_directory))
        {
            try
            {
                var __deserialized_Remote_directory = System.Text.Json.JsonSerializer.Deserialize<string>(el_Remote_directory.GetRawText());
                // JSON null yields a null string without throwing, so this check keeps
                // "remote_directory": null from marking the field present.
                if (__deserialized_Remote_directory != null)
                {
                    result.Remote_directory = __deserialized_Remote_directory;
                    result.IsValid.Remote_directory = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("file_name", out var el_File_name))
        {
            try
            {
                var __deserialized_File_name = System.Text.Json.JsonSerializer.Deserialize<string>(el_File_name.GetRawText());
                if (__deserialized_File_name != null)
                {
                    result.File_name = __deserialized_File_name;
                    result.IsValid.File_name = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("overwrite", out var el_Overwrite))
        {
            try
            {
                // A JSON null for this or any other value-typed field throws rather than yielding
                // null, so "overwrite": null is skipped the same way as a wrong type.
                var __deserialized_Overwrite = System.Text.Json.JsonSerializer.Deserialize<bool>(el_Overwrite.GetRawText());
                result.Overwrite = __deserialized_Overwrite;
                result.IsValid.Overwrite = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("preferred_link", out var el_Preferred_link))
        {
            try
            {
                var __deserialized_Preferred_link = System.Text.Json.JsonSerializer.Deserialize<uint>(el_Preferred_link.GetRawText());
                result.Preferred_link = __deserialized_Preferred_link;
                result.IsValid.Preferred_link = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("type", out var el_Type))
        {
            try
            {
                var __deserialized_Type = System.Text.Json.JsonSerializer.Deserialize<string>(el_Type.GetRawText());
                if (__deserialized_Type != null)
                {
                    result.Type = __deserialized_Type;
                    result.IsValid.Type = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("input_path", out var el_Input_path))
        {
            try
            {
                var __deserialized_Input_path = System.Text.Json.JsonSerializer.Deserialize<string>(el_Input_path.GetRawText());
                if (__deserialized_Input_path != null)
                {
                    result.Input_path = __deserialized_Input_path;
                    result.IsValid.Input_path = true;
                }
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        if (obj.TryGetProperty("expected_size_bytes", out var el_Expected_size_bytes))
        {
            try
            {
                var __deserialized_Expected_size_bytes = System.Text.Json.JsonSerializer.Deserialize<ulong>(el_Expected_size_bytes.GetRawText());
                result.Expected_size_bytes = __deserialized_Expected_size_bytes;
                result.IsValid.Expected_size_bytes = true;
            }
            catch (System.Text.Json.JsonException)
            {
                // skip if deserialization fails
            }
        }
        // Fields missing from the JSON keep their flags false, so reading them on the result
        // throws.
        return result;
    }

    public byte[] ToDorronoPayloadBytes()
    {
        // The payload is the UTF-8 bytes of ToJson, the same bytes Call sends as the request.
        return System.Text.Encoding.UTF8.GetBytes(this.ToJson());
    }

    public static RequestFileTransferRequest FromDorronoPayloadBytes(byte[] payload)
    {
        // Decodes the whole array as UTF-8 and parses it, so the array must hold exactly the JSON
        // text.
        return FromJson(System.Text.Encoding.UTF8.GetString(payload));
    }

    /// <summary>
    /// Static metadata describing the service. Call and Register below route by the Name and
    /// RouteScope constants, which carry the same name and scope.
    /// </summary>
    public static string DorronoServiceName => "request_file_transfer";
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
    public static string DorronoDirection => "request";
}

public static class RequestFileTransferRequestService
{
    public const string Name = "request_file_transfer";
    public const dorrono_topic_route_scope_t RouteScope = dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

    /// <summary>
    /// Passes timeoutMs, 1000 by default, unchanged to CallRawServiceName, and that call decides
    /// what happens on timeout. A reply whose JSON root is not an object decodes to null and is
    /// turned into an InvalidOperationException, so the method returns only non-null responses.
    /// </summary>
    public static RequestFileTransferResponse Call(Session client, RequestFileTransferRequest request, uint timeoutMs = 1000)
    {
        // The request is encoded with its present fields only; absent fields are left out of the
        // JSON that is sent.
        var requestPayload = request.ToDorronoPayloadBytes();
        var response = client.CallRawServiceName(Name, RouteScope, requestPayload, RequestFileTransferRequest.DorronoEncoding, timeoutMs);
        var decoded = RequestFileTransferResponse.FromDorronoPayloadBytes(response.Payload);
        if (decoded == null) throw new System.InvalidOperationException("typed service response must decode from payload bytes");
        return decoded;
    }

    public static ServiceRegistration Register(Session client, System.Func<RequestFileTransferRequest, RequestFileTransferResponse> handler)
    {
        // Checked before registering, so a null handler fails here with ArgumentNullException
        // instead of when the first request arrives.
        System.ArgumentNullException.ThrowIfNull(handler);
        return client.RegisterRawServiceName(Name, RouteScope,
            (topicName, serviceName, requestPayload, requestPayloadSize, encoding, userData) =>
            {
                // A request whose JSON root is not an object decodes to null and becomes an
                // InvalidOperationException thrown from this callback, so handler never receives
                // null.
                var request = RequestFileTransferRequest.FromDorronoPayloadBytes(requestPayload);
                if (request == null) throw new System.InvalidOperationException("typed service request must decode from payload bytes");
                // The handler must return a non-null response, because its bytes are taken
                // directly and returned as the reply payload.
                var response = handler(request);
                return response.ToDorronoPayloadBytes();
            });
    }
}
}
