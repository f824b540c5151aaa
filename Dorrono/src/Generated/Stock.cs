using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorrono.Generated;

/// <summary>Per-validity property bag for Stock wire fields.</summary>
public sealed class StockValidity
{
    /// <summary>Unique integer index assigned by vision service, across multiple reconstruction result are unique.</summary>
    [JsonPropertyName("id")]
    public bool Id { get; internal set; }

    /// <summary>Indices of fixtures that constrain this stock.</summary>
    [JsonPropertyName("fixture_ids")]
    public bool Fixture_ids { get; internal set; }

    /// <summary>Not required for robotic process evaluation. 0 - Unknown may be used when type is not determined. 1 - FlatBlank, 2 - Block, 3 - Cylinder.</summary>
    [JsonPropertyName("geom_type")]
    public bool Geom_type { get; internal set; }

    /// <summary>Not required for robotic process evaluation. Bounding box of stock in 3D.</summary>
    [JsonPropertyName("geom_size")]
    public bool Geom_size { get; internal set; }

    [JsonPropertyName("sku_code")]
    public bool Sku_code { get; internal set; }

    /// <summary>Stock rotation and translation in worktable frame. Rotation is rotation of the Stock local coordinate system wrt worktable frame. Translation is Stock local coordinate system origin in worktable frame. Initial guess stage rotation may be free. In GraspPose-6DoF it's impossible to estimate z component of rotation for FlatBlanks that are symmetrical along zero axis. That z rotation term (last term in Euler rotation representation) may come as arbitrary number. At grasp stage, given fixture (machine gripper) constraints downstream service (grasp planner) will cut down rotation value until there's one valid matching grasp to the Fixture (machine gripper).  This service always returns Fixtures aligned with machine gripper constraints, so z rotation value, if not actually observed by the system, is robotically unimportant.</summary>
    [JsonPropertyName("trans_worktable_stock")]
    public bool Trans_worktable_stock { get; internal set; }

    /// <summary>Populated with false until calculation can be performed.</summary>
    [JsonPropertyName("stock_corner_detected")]
    public bool Stock_corner_detected { get; internal set; }

    /// <summary>Populated with empty list until calculation can be performed. In downstream, when we calculate grasp candidates, these fixture 2D contours are a problem. Whenever grasp poitn is located within some of the invaded Fixture contours its discarded because visibly it's impossible that gripper has intersect with some other fixture. Each Contour2D has associated fixture id getting us back to original fixture index that got invaded by the area of this issue. Reason: because worktable we have is very large and machine gripper jaws typically lay flat on top of the table, and stock is initially sitting above the table, we can make some fixtures appear invade each other's areaas on our XY plane when in fact they don't. For example machine gripper and quite a number of 3rd party fixtures may be viewed from top penetrating machine gripper jaws, whereas in reality they're well higher than those jaws and will not cause any collisions with the system, so it is important to identify and isolate those area so no valid grasp points are discarded.</summary>
    [JsonPropertyName("invaded_fixture_2d_contours")]
    public bool Invaded_fixture_2d_contours { get; internal set; }

    /// <summary>Accumulated vision observations points for stock in worktable frame.</summary>
    [JsonPropertyName("points")]
    public bool Points { get; internal set; }

    /// <summary>Sporadically used ID assigned by LLM agents for communication with each other to refer to this SKU code / geometry subset of stocks. Does not have anything to do with attribute id that's internal stock index assigned by perception tooling.</summary>
    [JsonPropertyName("model_id")]
    public bool Model_id { get; internal set; }

    /// <summary>Divined from fixtures / grasp preferences / rotation constraints. Do not supply. Pick and place script can compose its own transform for iterative manipulation of stock as several machining operations may repeat for Stock.</summary>
    [JsonPropertyName("trans_worktable_cam_program")]
    public bool Trans_worktable_cam_program { get; internal set; }

    /// <summary>Matches values for completeness in GallaNix.WorkCell.ReconstructionResult.RequestSyncResult packets, 0 - RoughShape (critical part overhang may be missing), 1 - CompletedOverhang (critical part overhang filled).</summary>
    [JsonPropertyName("completeness")]
    public bool Completeness { get; internal set; }
}

// Status for individual stock being targeted by a process.
// Accumulated points/mesh are not interesting here since we fuse stock frame point cloud into worktable frame point cloud over multiple sessions and recalculate pose hypothesis and sub_case if needed each post-session.
// Published by workcell.machine_connected_{machine_id}.side.{side}.process_result.{process_result_uid}.stock_feedback
// Consumed by processing_service (who returned results of reconstruction process)
/// <summary>Struct for stock feedback.</summary>
public sealed class Stock : IDorronoJsonPayload<Stock>, IDorronoPayload<Stock>, IDorronoTopicMessage<Stock>
{
    /// <summary>Property bag that flags which wire fields were present in a parsed payload.</summary>
    [JsonPropertyName("is_valid")]
    public StockValidity IsValid { get; } = new();

    /// <summary>DORRONO topic name string segment for Stock.</summary>
    public static string DorronoMessageName => "stock";

    /// <summary>Declared topic routing scope for Stock.</summary>
    public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_GLOBAL;

    /// <summary>Declared payload encoding for Stock.</summary>
    public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;

    /// <summary>Reflected direction field for Stock.</summary>
    public static string DorronoDirection => "";

    /// <summary>Reflected qos field for Stock.</summary>
    public static uint DorronoQos => 0;

    /// <summary>Reflected retain field for Stock.</summary>
    public static bool DorronoRetain => false;

    /// <summary>
    /// Backing field for Id. The IsValid.Id flag, not null, decides whether the field counts as
    /// present.
    /// </summary>
    private uint? _Id;

    private List<uint>? _Fixture_ids;

    private uint? _Geom_type;

    private List<float>? _Geom_size;

    private string? _Sku_code;

    private Transform? _Trans_worktable_stock;

    /// <summary>
    /// This is a nullable bool so that an absent value differs from false. The wire only ever
    /// carries true or false, because FromJson deserializes into a non-nullable bool.
    /// </summary>
    private bool? _Stock_corner_detected;

    private List<Contour2D>? _Invaded_fixture_2d_contours;

    private PointCloud2? _Points;

    private string? _Model_id;

    private Transform? _Trans_worktable_cam_program;

    private uint? _Completeness;

    /// <summary>Unique integer index assigned by vision service, across multiple reconstruction result are unique.</summary>
    [JsonPropertyName("id")]
    public uint? Id
    {
        get
        {
            // Reading a field that is absent throws InvalidOperationException, so callers must
            // check the matching IsValid flag first.
            if (!IsValid.Id) throw new InvalidOperationException("Stock.Id is not present in this payload");
            return _Id;
        }

        set
        {
            // Setting null also clears the presence flag. The field then reads as absent, and the
            // getter throws.
            _Id = value;
            IsValid.Id = value != null;
        }
    }

    /// <summary>Indices of fixtures that constrain this stock.</summary>
    [JsonPropertyName("fixture_ids")]
    public List<uint> Fixture_ids
    {
        get
        {
            if (!IsValid.Fixture_ids) throw new InvalidOperationException("Stock.Fixture_ids is not present in this payload");
            return _Fixture_ids!;
        }

        set
        {
            _Fixture_ids = value;
            IsValid.Fixture_ids = value != null;
        }
    }

    /// <summary>Not required for robotic process evaluation. 0 - Unknown may be used when type is not determined. 1 - FlatBlank, 2 - Block, 3 - Cylinder.</summary>
    [JsonPropertyName("geom_type")]
    public uint? Geom_type
    {
        get
        {
            if (!IsValid.Geom_type) throw new InvalidOperationException("Stock.Geom_type is not present in this payload");
            return _Geom_type;
        }

        set
        {
            _Geom_type = value;
            IsValid.Geom_type = value != null;
        }
    }

    /// <summary>Not required for robotic process evaluation. Bounding box of stock in 3D.</summary>
    [JsonPropertyName("geom_size")]
    public List<float> Geom_size
    {
        get
        {
            if (!IsValid.Geom_size) throw new InvalidOperationException("Stock.Geom_size is not present in this payload");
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
            if (!IsValid.Sku_code) throw new InvalidOperationException("Stock.Sku_code is not present in this payload");
            return _Sku_code!;
        }

        set
        {
            _Sku_code = value;
            IsValid.Sku_code = value != null;
        }
    }

    /// <summary>Stock rotation and translation in worktable frame. Rotation is rotation of the Stock local coordinate system wrt worktable frame. Translation is Stock local coordinate system origin in worktable frame. Initial guess stage rotation may be free. In GraspPose-6DoF it's impossible to estimate z component of rotation for FlatBlanks that are symmetrical along zero axis. That z rotation term (last term in Euler rotation representation) may come as arbitrary number. At grasp stage, given fixture (machine gripper) constraints downstream service (grasp planner) will cut down rotation value until there's one valid matching grasp to the Fixture (machine gripper).  This service always returns Fixtures aligned with machine gripper constraints, so z rotation value, if not actually observed by the system, is robotically unimportant.</summary>
    [JsonPropertyName("trans_worktable_stock")]
    public Transform Trans_worktable_stock
    {
        get
        {
            if (!IsValid.Trans_worktable_stock) throw new InvalidOperationException("Stock.Trans_worktable_stock is not present in this payload");
            return _Trans_worktable_stock!;
        }

        set
        {
            _Trans_worktable_stock = value;
            IsValid.Trans_worktable_stock = value != null;
        }
    }

    /// <summary>Populated with false until calculation can be performed.</summary>
    [JsonPropertyName("stock_corner_detected")]
    public bool? Stock_corner_detected
    {
        get
        {
            if (!IsValid.Stock_corner_detected) throw new InvalidOperationException("Stock.Stock_corner_detected is not present in this payload");
            return _Stock_corner_detected;
        }

        set
        {
            _Stock_corner_detected = value;
            IsValid.Stock_corner_detected = value != null;
        }
    }

    /// <summary>Populated with empty list until calculation can be performed. In downstream, when we calculate grasp candidates, these fixture 2D contours are a problem. Whenever grasp poitn is located within some of the invaded Fixture contours its discarded because visibly it's impossible that gripper has intersect with some other fixture. Each Contour2D has associated fixture id getting us back to original fixture index that got invaded by the area of this issue. Reason: because worktable we have is very large and machine gripper jaws typically lay flat on top of the table, and stock is initially sitting above the table, we can make some fixtures appear invade each other's areaas on our XY plane when in fact they don't. For example machine gripper and quite a number of 3rd party fixtures may be viewed from top penetrating machine gripper jaws, whereas in reality they're well higher than those jaws and will not cause any collisions with the system, so it is important to identify and isolate those area so no valid grasp points are discarded.</summary>
    [JsonPropertyName("invaded_fixture_2d_contours")]
    public List<Contour2D> Invaded_fixture_2d_contours
    {
        get
        {
            if (!IsValid.Invaded_fixture_2d_contours) throw new InvalidOperationException("Stock.Invaded_fixture_2d_contours is not present in this payload");
            return _Invaded_fixture_2d_contours!;
        }

        set
        {
            _Invaded_fixture_2d_contours = value;
            IsValid.Invaded_fixture_2d_contours = value != null;
        }
    }

    /// <summary>Accumulated vision observations points for stock in worktable frame.</summary>
    [JsonPropertyName("points")]
    public PointCloud2 Points
    {
        get
        {
            if (!IsValid.Points) throw new InvalidOperationException("Stock.Points is not present in this payload");
            return _Points!;
        }

        set
        {
            _Points = value;
            IsValid.Points = value != null;
        }
    }

    /// <summary>Sporadically used ID assigned by LLM agents for communication with each other to refer to this SKU code / geometry subset of stocks. Does not have anything to do with attribute id that's internal stock index assigned by perception tooling.</summary>
    [JsonPropertyName("model_id")]
    public string Model_id
    {
        get
        {
            if (!IsValid.Model_id) throw new InvalidOperationException("Stock.Model_id is not present in this payload");
            return _Model_id!;
        }

        set
        {
            _Model_id = value;
            IsValid.Model_id = value != null;
        }
    }

    /// <summary>Divined from fixtures / grasp preferences / rotation constraints. Do not supply. Pick and place script can compose its own transform for iterative manipulation of stock as several machining operations may repeat for Stock.</summary>
    [JsonPropertyName("trans_worktable_cam_program")]
    public Transform Trans_worktable_cam_program
    {
        get
        {
            if (!IsValid.Trans_worktable_cam_program) throw new InvalidOperationException("Stock.Trans_worktable_cam_program is not present in this payload");
            return _Trans_worktable_cam_program!;
        }

        set
        {
            _Trans_worktable_cam_program = value;
            IsValid.Trans_worktable_cam_program = value != null;
        }
    }

    /// <summary>Matches values for completeness in GallaNix.WorkCell.ReconstructionResult.RequestSyncResult packets, 0 - RoughShape (critical part overhang may be missing), 1 - CompletedOverhang (critical part overhang filled).</summary>
    [JsonPropertyName("completeness")]
    public uint? Completeness
    {
        get
        {
            if (!IsValid.Completeness) throw new InvalidOperationException("Stock.Completeness is not present in this payload");
            return _Completeness;
        }

        set
        {
            _Completeness = value;
            IsValid.Completeness = value != null;
        }
    }

    /// <summary>Convert to dictionary skipping non-present values in conversion.</summary>
    /// <returns>Dictionary with defined values.</returns>
    public Dictionary<string, object?> ToDictionary()
    {
        // Only flagged fields are written. An absent field produces no key, never a null value.
        var result = new Dictionary<string, object?>();
        if (IsValid.Id) result["id"] = Id;
        if (IsValid.Fixture_ids) result["fixture_ids"] = Fixture_ids;
        if (IsValid.Geom_type) result["geom_type"] = Geom_type;
        if (IsValid.Geom_size) result["geom_size"] = Geom_size;
        if (IsValid.Sku_code) result["sku_code"] = Sku_code;
        if (IsValid.Trans_worktable_stock && Trans_worktable_stock != null) result["trans_worktable_stock"] = Trans_worktable_stock.ToDictionary();
        // The value is boxed as bool? and serialized as true or false. It is always non-null while
        // the flag is set.
        if (IsValid.Stock_corner_detected) result["stock_corner_detected"] = Stock_corner_detected;
        // The contours are converted one by one with Contour2D.ToDictionary. The null check here
        // cannot fail, because the getter throws before it can.
        if (IsValid.Invaded_fixture_2d_contours && Invaded_fixture_2d_contours != null)
        {
            var invaded_fixture_2d_contoursList = new List<object?>();
            foreach (var item in Invaded_fixture_2d_contours) invaded_fixture_2d_contoursList.Add(item.ToDictionary());
            result["invaded_fixture_2d_contours"] = invaded_fixture_2d_contoursList;
        }

        if (IsValid.Points && Points != null) result["points"] = Points.ToDictionary();
        if (IsValid.Model_id) result["model_id"] = Model_id;
        if (IsValid.Trans_worktable_cam_program && Trans_worktable_cam_program != null) result["trans_worktable_cam_program"] = Trans_worktable_cam_program.ToDictionary();
        if (IsValid.Completeness) result["completeness"] = Completeness;
        return result;
    }

    /// <summary>Serialize to JSON.</summary>
    /// <returns>JSON string.</returns>
    public string ToJson() => JsonSerializer.Serialize(ToDictionary());

    /// <summary>Deserialize from JSON string.</summary>
    public static Stock? FromJson(string json)
    {
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        // A JSON root that is not an object gives null. Malformed JSON text throws from Parse
        // instead.
        if (root.ValueKind != JsonValueKind.Object) return null;
        var message = new Stock();
        if (root.TryGetProperty("id", out var idElement))
        {
            try
            {
                // The value must fit in a uint. A negative number, an overflowing number, a
                // non-integer or a JSON null throws a JsonException, which is swallowed, so "id"
                // is left absent.
                message.Id = JsonSerializer.Deserialize<uint>(idElement.GetRawText());
                message.IsValid.Id = true;
            }
            catch (JsonException) { }

        }

        if (root.TryGetProperty("fixture_ids", out var fixture_idsElement))
        {
            try
            {
                var value = JsonSerializer.Deserialize<List<uint>>(fixture_idsElement.GetRawText());
                if (value != null)
                {
                    message.Fixture_ids = value;
                    message.IsValid.Fixture_ids = true;
                }
            }
            catch (JsonException) { }

        }

        if (root.TryGetProperty("geom_type", out var geom_typeElement))
        {
            try
            {
                message.Geom_type = JsonSerializer.Deserialize<uint>(geom_typeElement.GetRawText());
                message.IsValid.Geom_type = true;
            }
            catch (JsonException) { }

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

        if (root.TryGetProperty("trans_worktable_stock", out var trans_worktable_stockElement))
        {
            var nested = Transform.FromJson(trans_worktable_stockElement.GetRawText());
            if (nested != null)
            {
                message.Trans_worktable_stock = nested;
                message.IsValid.Trans_worktable_stock = true;
            }
        }

        if (root.TryGetProperty("stock_corner_detected", out var stock_corner_detectedElement))
        {
            try
            {
                // A JSON null or a non-boolean token throws, so the field stays absent; it does
                // not become false.
                message.Stock_corner_detected = JsonSerializer.Deserialize<bool>(stock_corner_detectedElement.GetRawText());
                message.IsValid.Stock_corner_detected = true;
            }
            catch (JsonException) { }

        }

        // The list is all-or-nothing. One unparsable contour drops the whole field. An empty array
        // is kept as a present, empty list.
        if (root.TryGetProperty("invaded_fixture_2d_contours", out var invaded_fixture_2d_contoursElement) && invaded_fixture_2d_contoursElement.ValueKind == JsonValueKind.Array)
        {
            var invaded_fixture_2d_contoursList = new List<Contour2D>();
            var ok = true;
            // The loop stops at the first failure. The elements collected so far are thrown away
            // with the list.
            foreach (var element in invaded_fixture_2d_contoursElement.EnumerateArray())
            {
                var item = Contour2D.FromJson(element.GetRawText());
                if (item == null) { ok = false; break; }
                invaded_fixture_2d_contoursList.Add(item);
            }
            if (ok)
            {
                message.Invaded_fixture_2d_contours = invaded_fixture_2d_contoursList;
                message.IsValid.Invaded_fixture_2d_contours = true;
            }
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

        if (root.TryGetProperty("trans_worktable_cam_program", out var trans_worktable_cam_programElement))
        {
            // Whatever Transform.FromJson throws is not caught here and reaches the caller of
            // FromJson.
            var nested = Transform.FromJson(trans_worktable_cam_programElement.GetRawText());
            if (nested != null)
            {
                message.Trans_worktable_cam_program = nested;
                message.IsValid.Trans_worktable_cam_program = true;
            }
        }

        if (root.TryGetProperty("completeness", out var completenessElement))
        {
            try
            {
                message.Completeness = JsonSerializer.Deserialize<uint>(completenessElement.GetRawText());
                message.IsValid.Completeness = true;
            }
            catch (JsonException) { }

        }

        // The message may be only partly filled. Callers read the IsValid flags to learn which
        // fields arrived.
        return message;
    }

    /// <summary>Serialize to UTF-8 JSON bytes (DORRONO payload form).</summary>
    public byte[] ToDorronoPayloadBytes() => System.Text.Encoding.UTF8.GetBytes(ToJson());

    /// <summary>Deserialize from UTF-8 JSON bytes.</summary>
    public static Stock? FromDorronoPayloadBytes(byte[] payload) => FromJson(System.Text.Encoding.UTF8.GetString(payload));
}

// Publish
/// <summary>Publish helpers for Stock.</summary>
public static class StockPubSub
{
    /// <summary>Publish one Stock payload to reflected routing fields.</summary>
    /// <param name="message">Validated payload to publish.</param>
    /// <param name="qos">Optional QoS override; uses reflected QoS when omitted.</param>
    public static int Publish(IRawMessageClient client, Stock message, int? qos = null)
    {
        // The payload is serialized before the client type is checked, so both publish paths send
        // the same bytes.
        var payloadBytes = message.ToDorronoPayloadBytes();
        // A Session client takes a reliable path that ignores qos. The qos argument and the
        // declared DorronoQos apply only to other clients.
        if (client is Session session)
        {
            session.PublishReliableRawName(Stock.DorronoMessageName, Stock.DorronoRouteScope, payloadBytes, Stock.DorronoEncoding);
            return 0;
        }
        // When qos is omitted it falls back to DorronoQos, which is 0.
        client.PublishRawName(Stock.DorronoMessageName, Stock.DorronoRouteScope, payloadBytes, Stock.DorronoEncoding, qos ?? (int)Stock.DorronoQos);
        // Both paths return 0 whatever the client does, so the return value carries no status.
        return 0;
    }

    /// <summary>Subscribe to incoming Stock payloads.</summary>
    public static Subscription Subscribe(IRawMessageClient client, Action<Stock> callback) => client.SubscribeRawName(Stock.DorronoMessageName, Stock.DorronoRouteScope, (topicName, payload, payloadSize, userData) =>
    {
        // Only the first payloadSize bytes are decoded, because the buffer may be longer than the
        // message. The cast to int turns any size above int.MaxValue negative, and Take then
        // yields no bytes.
        var decoded = Stock.FromDorronoPayloadBytes(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(payload, (int)payloadSize)));
        // A payload whose root is not an object is dropped without the callback being called.
        // Malformed JSON throws from inside this handler.
        if (decoded != null) callback(decoded);
    }, null);
}
