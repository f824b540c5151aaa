using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

// Feedback stream: each reconstruction Fixture went through + status for that Fixture produced by downstream service.
// Published by workcell.machine_connected_{machine_id}.side.{side}.process_result.{process_result_uid}.fixture_feedback
// Consumed by processing_service (who returned results of reconstruction process)
/// <summary>Struct for fixture feedback.</summary>
public sealed class Fixture : IDorronoJsonPayload<Fixture>, IDorronoPayload<Fixture>
{
    /// <summary>Property bag that flags which wire fields were present in a parsed payload.</summary>
    [JsonPropertyName("is_valid")]
    public FixtureValidity IsValid { get; } = new();

    /// <summary>
    /// Backing field for Id. It stays null until a value is set; the IsValid.Id flag, not null, is
    /// what marks the field as present.
    /// </summary>
    private uint? _Id;

    private List<uint>? _Stock_ids;

    private uint? _Fixture_type;

    private List<AABB3D>? _Aabb;

    private Transform? _Trans_worktable_fixture;

    private List<float>? _Geom_size;

    private string? _Sku_code;

    private PointCloud2? _Points;

    private string? _Model_id;

    private uint? _Pose_source;

    /// <summary>Unique integer id identifying fixture during processing of one user job.</summary>
    [JsonPropertyName("id")]
    public uint? Id
    {
        // Throws rather than returning null when the field is absent, so a caller must check
        // IsValid.Id before reading a field that may be missing from the payload.
        get
        {
            if (!IsValid.Id) throw new InvalidOperationException("Fixture.Id is not present in this payload");
            return _Id;
        }

        set
        {
            // Setting null clears the presence flag, so a later ToDictionary leaves "id" out of
            // the output instead of writing a null.
            _Id = value;
            IsValid.Id = value != null;
        }
    }

    /// <summary>List of stock ids this fixture constrains. Stock can be constrained by multiple fixtures, e.g. if this fixture is a machine gripper, another fixture would be cast/forge center-hole chuck.</summary>
    [JsonPropertyName("stock_ids")]
    public List<uint> Stock_ids
    {
        get
        {
            if (!IsValid.Stock_ids) throw new InvalidOperationException("Fixture.Stock_ids is not present in this payload");
            // The null-forgiving operator is sound here: the setter raises the flag only for a
            // non-null list, and the getter throws while the flag is down.
            return _Stock_ids!;
        }

        set
        {
            _Stock_ids = value;
            IsValid.Stock_ids = value != null;
        }
    }

    /// <summary>It's impossible to responsibly derive fixture geometry from pointcloud alone, we need to know fixture type to have any chance.</summary>
    [JsonPropertyName("fixture_type")]
    public uint? Fixture_type
    {
        get
        {
            if (!IsValid.Fixture_type) throw new InvalidOperationException("Fixture.Fixture_type is not present in this payload");
            return _Fixture_type;
        }

        set
        {
            _Fixture_type = value;
            IsValid.Fixture_type = value != null;
        }
    }

    /// <summary>AABB points. Points are in local fixture frame, [0] is inclusive min corner, [1] is inclusive max corner.</summary>
    [JsonPropertyName("aabb")]
    public List<AABB3D> Aabb
    {
        get
        {
            if (!IsValid.Aabb) throw new InvalidOperationException("Fixture.Aabb is not present in this payload");
            return _Aabb!;
        }

        set
        {
            _Aabb = value;
            IsValid.Aabb = value != null;
        }
    }

    /// <summary>Translation and rotation in worktable frame. Rotation is rotation of the fixture local coordinate system wrt worktable frame. Translation is fixture local coordinate system origin in worktable frame.</summary>
    [JsonPropertyName("trans_worktable_fixture")]
    public Transform Trans_worktable_fixture
    {
        get
        {
            if (!IsValid.Trans_worktable_fixture) throw new InvalidOperationException("Fixture.Trans_worktable_fixture is not present in this payload");
            return _Trans_worktable_fixture!;
        }

        set
        {
            _Trans_worktable_fixture = value;
            IsValid.Trans_worktable_fixture = value != null;
        }
    }

    /// <summary>Geometry size in worktable frame.</summary>
    [JsonPropertyName("geom_size")]
    public List<float> Geom_size
    {
        get
        {
            if (!IsValid.Geom_size) throw new InvalidOperationException("Fixture.Geom_size is not present in this payload");
            return _Geom_size!;
        }

        set
        {
            _Geom_size = value;
            IsValid.Geom_size = value != null;
        }
    }

    [JsonPropertyName("sku_code")]
    public string Sku_code
    {
        get
        {
            if (!IsValid.Sku_code) throw new InvalidOperationException("Fixture.Sku_code is not present in this payload");
            return _Sku_code!;
        }

        set
        {
            _Sku_code = value;
            IsValid.Sku_code = value != null;
        }
    }

    /// <summary>Accumulated vision observations points for fixture in worktable frame.</summary>
    [JsonPropertyName("points")]
    public PointCloud2 Points
    {
        get
        {
            if (!IsValid.Points) throw new InvalidOperationException("Fixture.Points is not present in this payload");
            return _Points!;
        }

        set
        {
            _Points = value;
            IsValid.Points = value != null;
        }
    }

    /// <summary>Sporadically used identifier generated by LLM agents for communication with each other to refer to this fixture.</summary>
    [JsonPropertyName("model_id")]
    public string Model_id
    {
        get
        {
            if (!IsValid.Model_id) throw new InvalidOperationException("Fixture.Model_id is not present in this payload");
            return _Model_id!;
        }

        set
        {
            _Model_id = value;
            IsValid.Model_id = value != null;
        }
    }

    /// <summary>Matches values for pose_source in GallaNix.WorkCell.ReconstructionResult.RequestSyncResult packets, 0 - Unknown, 1 - InFlight, 0xf0 - Cached. Pose estimation result source.</summary>
    [JsonPropertyName("pose_source")]
    public uint? Pose_source
    {
        get
        {
            if (!IsValid.Pose_source) throw new InvalidOperationException("Fixture.Pose_source is not present in this payload");
            return _Pose_source;
        }

        set
        {
            _Pose_source = value;
            IsValid.Pose_source = value != null;
        }
    }

    /// <summary>Convert to dictionary skipping non-present values in conversion.</summary>
    /// <returns>Dictionary with defined values.</returns>
    public Dictionary<string, object?> ToDictionary()
    {
        // Only present fields are emitted, so JSON that passes through FromJson and then ToJson
        // keeps its set of keys, minus any field that failed to parse.
        var result = new Dictionary<string, object?>();
        if (IsValid.Id) result["id"] = Id;
        if (IsValid.Stock_ids) result["stock_ids"] = Stock_ids;
        if (IsValid.Fixture_type) result["fixture_type"] = Fixture_type;
        // The null check after IsValid.Aabb cannot fail, because the getter would already have
        // thrown; it does keep the element loop from running on null.
        if (IsValid.Aabb && Aabb != null)
        {
            var aabbList = new List<object?>();
            // Each AABB3D is turned into its own dictionary, so the serializer writes nested
            // objects through the element type's ToDictionary.
            foreach (var item in Aabb) aabbList.Add(item.ToDictionary());
            result["aabb"] = aabbList;
        }

        if (IsValid.Trans_worktable_fixture && Trans_worktable_fixture != null) result["trans_worktable_fixture"] = Trans_worktable_fixture.ToDictionary();
        if (IsValid.Geom_size) result["geom_size"] = Geom_size;
        if (IsValid.Sku_code) result["sku_code"] = Sku_code;
        if (IsValid.Points && Points != null) result["points"] = Points.ToDictionary();
        if (IsValid.Model_id) result["model_id"] = Model_id;
        if (IsValid.Pose_source) result["pose_source"] = Pose_source;
        return result;
    }

    /// <summary>Serialize to JSON.</summary>
    /// <returns>JSON string.</returns>
    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>Deserialize from JSON string.</summary>
    public static Fixture? FromJson(string json)
    {
        // JsonDocument.Parse throws JsonException on malformed text, and the field-level catches
        // below do not cover it, so that exception reaches the caller.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        // A top-level array or scalar gives null rather than an empty message, so callers can tell
        // "not an object" apart from "an object with no known fields".
        if (root.ValueKind != JsonValueKind.Object) return null;
        var message = new Fixture();
        if (root.TryGetProperty("id", out var idElement))
        {
            try
            {
                // Deserializing into a non-nullable uint means that a JSON null, a negative number
                // or a value above uint.MaxValue throws and leaves the field absent. For example,
                // -1 or 4294967296 is dropped without notice.
                message.Id = JsonSerializer.Deserialize<uint>(idElement.GetRawText());
                // This repeats what the setter already did, because the deserialized value is
                // never null.
                message.IsValid.Id = true;
            }
            catch (JsonException) { }

        }

        // Each field is parsed on its own, so one bad field does not discard the others. Unknown
        // keys are ignored.
        if (root.TryGetProperty("stock_ids", out var stock_idsElement))
        {
            try
            {
                var value = JsonSerializer.Deserialize<List<uint>>(stock_idsElement.GetRawText());
                if (value != null)
                {
                    message.Stock_ids = value;
                    message.IsValid.Stock_ids = true;
                }
            }
            catch (JsonException) { }

        }

        if (root.TryGetProperty("fixture_type", out var fixture_typeElement))
        {
            try
            {
                message.Fixture_type = JsonSerializer.Deserialize<uint>(fixture_typeElement.GetRawText());
                message.IsValid.Fixture_type = true;
            }
            catch (JsonException) { }

        }

        // The list is all-or-nothing. If any element fails in AABB3D.FromJson, the whole "aabb"
        // field stays absent, and a non-array value is skipped. An empty array gives a present,
        // empty list.
        if (root.TryGetProperty("aabb", out var aabbElement) && aabbElement.ValueKind == JsonValueKind.Array)
        {
            var aabbList = new List<AABB3D>();
            var ok = true;
            foreach (var element in aabbElement.EnumerateArray())
            {
                var item = AABB3D.FromJson(element.GetRawText());
                if (item == null) { ok = false; break; }
                aabbList.Add(item);
            }
            if (ok)
            {
                message.Aabb = aabbList;
                message.IsValid.Aabb = true;
            }
        }

        if (root.TryGetProperty("trans_worktable_fixture", out var trans_worktable_fixtureElement))
        {
            // A nested object is parsed without a try block, so any exception thrown inside
            // Transform.FromJson reaches the caller. Only a null result is treated as absent.
            var nested = Transform.FromJson(trans_worktable_fixtureElement.GetRawText());
            if (nested != null)
            {
                message.Trans_worktable_fixture = nested;
                message.IsValid.Trans_worktable_fixture = true;
            }
        }

        if (root.TryGetProperty("geom_size", out var geom_sizeElement))
        {
            try
            {
                var value = JsonSerializer.Deserialize<List<float>>(geom_sizeElement.GetRawText());
                if (value != null)
                {
                    message.Geom_size = value;
                    message.IsValid.Geom_size = true;
                }
            }
            catch (JsonException) { }

        }

        if (root.TryGetProperty("sku_code", out var sku_codeElement))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(sku_codeElement.GetRawText());
                if (value != null)
                {
                    message.Sku_code = value;
                    message.IsValid.Sku_code = true;
                }
            }
            catch (JsonException) { }

        }

        if (root.TryGetProperty("points", out var pointsElement))
        {
            var nested = PointCloud2.FromJson(pointsElement.GetRawText());
            if (nested != null)
            {
                message.Points = nested;
                message.IsValid.Points = true;
            }
        }

        if (root.TryGetProperty("model_id", out var model_idElement))
        {
            try
            {
                var value = JsonSerializer.Deserialize<string>(model_idElement.GetRawText());
                if (value != null)
                {
                    message.Model_id = value;
                    message.IsValid.Model_id = true;
                }
            }
            catch (JsonException) { }

        }

        if (root.TryGetProperty("pose_source", out var pose_sourceElement))
        {
            try
            {
                message.Pose_source = JsonSerializer.Deserialize<uint>(pose_sourceElement.GetRawText());
                message.IsValid.Pose_source = true;
            }
            catch (JsonException) { }

        }

        // Fields that are missing or fail to parse stay absent, so the message may be partly
        // filled.
        return message;
    }

    /// <summary>Serialize to UTF-8 JSON bytes (DORRONO payload form).</summary>
    public byte[] ToDorronoPayloadBytes() => System.Text.Encoding.UTF8.GetBytes(ToJson());

    /// <summary>Deserialize from UTF-8 JSON bytes.</summary>
    public static Fixture? FromDorronoPayloadBytes(byte[] payload) => FromJson(System.Text.Encoding.UTF8.GetString(payload));
}
