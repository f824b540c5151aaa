/*
 * Converts the line_lidar_calib_preview message between an in-memory object, a JSON dictionary
 * form and a protobuf message, and holds the static name, route scope and encoding that the
 * publish and subscribe helpers pass along with the bytes. Each field has a backing value and a
 * flag in IsValid. Setters set the flag and getters throw while it is clear, and every converter
 * reads only flagged fields. FromJson and FromProtobufMessage each start from an empty instance
 * and flag only what they find. The two paths treat presence differently: JSON keeps zeros, empty
 * strings and empty lists, while the protobuf path treats them as absent, except for the landmark
 * index. DORRONO payload bytes are the protobuf bytes.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;

#pragma warning disable CS8618, CS0649, CS8632

namespace Dorrono.Generated
{
    /// <summary>DORRONO message: line_lidar_calib_preview</summary>
    public sealed class LineLidarCalibPreview : IDorronoJsonPayload<LineLidarCalibPreview>, IDorronoPayload<LineLidarCalibPreview>, IDorronoTopicMessage<LineLidarCalibPreview>
    {
        /// <summary>
        /// Every property below follows one pattern. The setter stores the value and sets its
        /// IsValid flag to whether the value is non-null, and the getter throws
        /// InvalidOperationException while that flag is clear, so callers must test IsValid before
        /// reading. Assigning null clears presence again.
        /// </summary>
        [JsonPropertyName("header")]
        public RosHeader Header { get { if (!IsValid.Header) { throw new InvalidOperationException("LineLidarCalibPreview.Header is not present in this payload"); } return _Header; } set { _Header = value; IsValid.Header = value != null; } } private RosHeader _Header;

        /// <summary>
        /// For the nullable uint scalars, presence follows HasValue, so setting 5 marks the field
        /// present and setting null marks it absent.
        /// </summary>
        [JsonPropertyName("landmark_index")]
        public uint? Landmark_index { get { if (!IsValid.Landmark_index) { throw new InvalidOperationException("LineLidarCalibPreview.Landmark_index is not present in this payload"); } return _Landmark_index; } set { _Landmark_index = value; IsValid.Landmark_index = value.HasValue; } } private uint? _Landmark_index;

        [JsonPropertyName("total_landmarks")]
        public uint? Total_landmarks { get { if (!IsValid.Total_landmarks) { throw new InvalidOperationException("LineLidarCalibPreview.Total_landmarks is not present in this payload"); } return _Total_landmarks; } set { _Total_landmarks = value; IsValid.Total_landmarks = value.HasValue; } } private uint? _Total_landmarks;

        [JsonPropertyName("current_landmark")]
        public string Current_landmark { get { if (!IsValid.Current_landmark) { throw new InvalidOperationException("LineLidarCalibPreview.Current_landmark is not present in this payload"); } return _Current_landmark; } set { _Current_landmark = value; IsValid.Current_landmark = value != null; } } private string _Current_landmark;

        /// <summary>
        /// Segmented_points is a nested message, and the converters hand it to its own
        /// ToDictionary, FromJson and protobuf methods instead of reading its fields here.
        /// </summary>
        [JsonPropertyName("segmented_points")]
        public PointCloud2 Segmented_points { get { if (!IsValid.Segmented_points) { throw new InvalidOperationException("LineLidarCalibPreview.Segmented_points is not present in this payload"); } return _Segmented_points; } set { _Segmented_points = value; IsValid.Segmented_points = value != null; } } private PointCloud2 _Segmented_points;

        /// <summary>
        /// The setter keeps the caller's list by reference, and ToDictionary puts that same list
        /// into the dictionary, so later changes to it show up in the payload.
        /// </summary>
        [JsonPropertyName("wall_labels")]
        public List<string> Wall_labels { get { if (!IsValid.Wall_labels) { throw new InvalidOperationException("LineLidarCalibPreview.Wall_labels is not present in this payload"); } return _Wall_labels; } set { _Wall_labels = value; IsValid.Wall_labels = value != null; } } private List<string> _Wall_labels;

        [JsonPropertyName("wall_residuals_m")]
        public List<double> Wall_residuals_m { get { if (!IsValid.Wall_residuals_m) { throw new InvalidOperationException("LineLidarCalibPreview.Wall_residuals_m is not present in this payload"); } return _Wall_residuals_m; } set { _Wall_residuals_m = value; IsValid.Wall_residuals_m = value != null; } } private List<double> _Wall_residuals_m;

        [JsonPropertyName("wall_inlier_ratio")]
        public List<double> Wall_inlier_ratio { get { if (!IsValid.Wall_inlier_ratio) { throw new InvalidOperationException("LineLidarCalibPreview.Wall_inlier_ratio is not present in this payload"); } return _Wall_inlier_ratio; } set { _Wall_inlier_ratio = value; IsValid.Wall_inlier_ratio = value != null; } } private List<double> _Wall_inlier_ratio;

        /// <summary>
        /// Nothing in this class requires the wall lists to have equal lengths; each one is
        /// converted and flagged on its own.
        /// </summary>
        [JsonPropertyName("wall_fit_start")]
        public List<Point> Wall_fit_start { get { if (!IsValid.Wall_fit_start) { throw new InvalidOperationException("LineLidarCalibPreview.Wall_fit_start is not present in this payload"); } return _Wall_fit_start; } set { _Wall_fit_start = value; IsValid.Wall_fit_start = value != null; } } private List<Point> _Wall_fit_start;

        [JsonPropertyName("wall_fit_end")]
        public List<Point> Wall_fit_end { get { if (!IsValid.Wall_fit_end) { throw new InvalidOperationException("LineLidarCalibPreview.Wall_fit_end is not present in this payload"); } return _Wall_fit_end; } set { _Wall_fit_end = value; IsValid.Wall_fit_end = value != null; } } private List<Point> _Wall_fit_end;

        [JsonPropertyName("wall_target_anchor")]
        public List<Point> Wall_target_anchor { get { if (!IsValid.Wall_target_anchor) { throw new InvalidOperationException("LineLidarCalibPreview.Wall_target_anchor is not present in this payload"); } return _Wall_target_anchor; } set { _Wall_target_anchor = value; IsValid.Wall_target_anchor = value != null; } } private List<Point> _Wall_target_anchor;

        [JsonPropertyName("wall_target_normal")]
        public List<Vector3> Wall_target_normal { get { if (!IsValid.Wall_target_normal) { throw new InvalidOperationException("LineLidarCalibPreview.Wall_target_normal is not present in this payload"); } return _Wall_target_normal; } set { _Wall_target_normal = value; IsValid.Wall_target_normal = value != null; } } private List<Vector3> _Wall_target_normal;

        [JsonPropertyName("cumulative_per_landmark_residual_m")]
        public List<double> Cumulative_per_landmark_residual_m { get { if (!IsValid.Cumulative_per_landmark_residual_m) { throw new InvalidOperationException("LineLidarCalibPreview.Cumulative_per_landmark_residual_m is not present in this payload"); } return _Cumulative_per_landmark_residual_m; } set { _Cumulative_per_landmark_residual_m = value; IsValid.Cumulative_per_landmark_residual_m = value != null; } } private List<double> _Cumulative_per_landmark_residual_m;

        [JsonPropertyName("cnc_position")]
        public Point Cnc_position { get { if (!IsValid.Cnc_position) { throw new InvalidOperationException("LineLidarCalibPreview.Cnc_position is not present in this payload"); } return _Cnc_position; } set { _Cnc_position = value; IsValid.Cnc_position = value != null; } } private Point _Cnc_position;

        /// <summary>
        /// A JSON stage of 0 stays present, but the protobuf path reads a stage of 0 as absent, so
        /// the same value can differ in presence depending on how the message arrived.
        /// </summary>
        [JsonPropertyName("stage")]
        public uint? Stage { get { if (!IsValid.Stage) { throw new InvalidOperationException("LineLidarCalibPreview.Stage is not present in this payload"); } return _Stage; } set { _Stage = value; IsValid.Stage = value.HasValue; } } private uint? _Stage;


        /// <summary>Indicates whether the field has been set to a value.</summary>
        [JsonPropertyName("is_valid")]
        public LineLidarCalibPreviewValidity IsValid { get; } = new LineLidarCalibPreviewValidity();

        /// <summary>Builds a dictionary that can be serialized to the JSON representation of this payload.</summary>
        public global::System.Collections.Generic.Dictionary<string, object?> ToDictionary()
        {
            // Keys are added only for present fields, so an absent field is left out of the JSON
            // entirely instead of being written as null.
            var dict = new global::System.Collections.Generic.Dictionary<string, object?>();
            // Nested messages become their own dictionaries, so the serializer sees only
            // dictionaries, lists and primitive values.
            if (IsValid.Header && Header != null) { dict["header"] = Header.ToDictionary(); }
            if (IsValid.Landmark_index) { dict["landmark_index"] = Landmark_index; }
            if (IsValid.Total_landmarks) { dict["total_landmarks"] = Total_landmarks; }
            if (IsValid.Current_landmark) { dict["current_landmark"] = Current_landmark; }
            if (IsValid.Segmented_points && Segmented_points != null) { dict["segmented_points"] = Segmented_points.ToDictionary(); }
            // Scalar lists go in by reference and serialize directly as JSON arrays of strings or
            // numbers.
            if (IsValid.Wall_labels) { dict["wall_labels"] = Wall_labels; }
            if (IsValid.Wall_residuals_m) { dict["wall_residuals_m"] = Wall_residuals_m; }
            if (IsValid.Wall_inlier_ratio) { dict["wall_inlier_ratio"] = Wall_inlier_ratio; }
            // Message lists are rebuilt as List<object?> holding one dictionary per element, and
            // each element's ToDictionary is called, so elements must be non-null. An empty list
            // still counts as present and gives an empty array.
            if (IsValid.Wall_fit_start && Wall_fit_start != null) { var __list = new global::System.Collections.Generic.List<object?>(); for (int i = 0; i < Wall_fit_start.Count; i++) { __list.Add(Wall_fit_start[i].ToDictionary()); } dict["wall_fit_start"] = __list; }
            if (IsValid.Wall_fit_end && Wall_fit_end != null) { var __list = new global::System.Collections.Generic.List<object?>(); for (int i = 0; i < Wall_fit_end.Count; i++) { __list.Add(Wall_fit_end[i].ToDictionary()); } dict["wall_fit_end"] = __list; }
            if (IsValid.Wall_target_anchor && Wall_target_anchor != null) { var __list = new global::System.Collections.Generic.List<object?>(); for (int i = 0; i < Wall_target_anchor.Count; i++) { __list.Add(Wall_target_anchor[i].ToDictionary()); } dict["wall_target_anchor"] = __list; }
            if (IsValid.Wall_target_normal && Wall_target_normal != null) { var __list = new global::System.Collections.Generic.List<object?>(); for (int i = 0; i < Wall_target_normal.Count; i++) { __list.Add(Wall_target_normal[i].ToDictionary()); } dict["wall_target_normal"] = __list; }
            if (IsValid.Cumulative_per_landmark_residual_m) { dict["cumulative_per_landmark_residual_m"] = Cumulative_per_landmark_residual_m; }
            if (IsValid.Cnc_position && Cnc_position != null) { dict["cnc_position"] = Cnc_position.ToDictionary(); }
            if (IsValid.Stage) { dict["stage"] = Stage; }
            return dict;
        }

        /// <summary>Serializes this payload to the JSON wire representation.</summary>
        public string ToJson() => JsonSerializer.Serialize(ToDictionary());

        /// <summary>Parses a JSON wire representation of this message.</summary>
        public static LineLidarCalibPreview? FromJson(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            // JsonDocument.Parse throws JsonException on malformed text, and nothing here catches
            // it; only well-formed input reaches the checks below.
            JsonElement root = doc.RootElement;
            // An array, string, number or null at the top level returns null instead of an empty
            // message.
            if (root.ValueKind != JsonValueKind.Object) { return null; }

            // The new instance starts with every flag clear. Each block below sets a field only
            // when its key is found and parses, so unknown keys are ignored and missing or bad
            // ones stay absent.
            var obj = new LineLidarCalibPreview();

            // The nested message is parsed from its raw JSON text. If the nested parser returns
            // null, only this field stays absent and the rest of the message still loads.
            if (root.TryGetProperty("header", out JsonElement headerElem)) { var nested = RosHeader.FromJson(headerElem.GetRawText()); if (nested != null) { obj.Header = nested; obj.IsValid.Header = true; } }
            if (root.TryGetProperty("landmark_index", out JsonElement propLandmark_index))
            {
                // Deserialize<uint> throws JsonException for a string, a fraction, a negative
                // number or null, and the catch leaves the field absent. A present 0 is kept, so
                // {"landmark_index":0} reads as index 0.
                try { var val = JsonSerializer.Deserialize<uint>(propLandmark_index.GetRawText()); obj.Landmark_index = val; obj.IsValid.Landmark_index = true; }
                catch (JsonException) {}
            }
            if (root.TryGetProperty("total_landmarks", out JsonElement propTotal_landmarks))
            {
                // Unlike the protobuf path, a JSON total of 0 is kept as present.
                try { var val = JsonSerializer.Deserialize<uint>(propTotal_landmarks.GetRawText()); obj.Total_landmarks = val; obj.IsValid.Total_landmarks = true; }
                catch (JsonException) {}
            }
            if (root.TryGetProperty("current_landmark", out JsonElement propCurrent_landmark))
            {
                // A JSON null deserializes to a null string and stays absent. An empty string ""
                // is kept as present here, though the protobuf path would drop it.
                try { var val = JsonSerializer.Deserialize<string>(propCurrent_landmark.GetRawText()); if (val != null) { obj.Current_landmark = val; obj.IsValid.Current_landmark = true; }}
                catch (JsonException) {}
            }
            if (root.TryGetProperty("segmented_points", out JsonElement propSegmented_points)) { var nested = PointCloud2.FromJson(propSegmented_points.GetRawText()); if (nested != null) { obj.Segmented_points = nested; obj.IsValid.Segmented_points = true; } }
            if (root.TryGetProperty("wall_labels", out JsonElement propWall_labels))
            {
                // An element of the wrong type throws JsonException and drops the whole list,
                // while [] gives a present empty list.
                try { var val = JsonSerializer.Deserialize<List<string>>(propWall_labels.GetRawText()); if (val != null) { obj.Wall_labels = val; obj.IsValid.Wall_labels = true; }}
                catch (JsonException) {}
            }
            if (root.TryGetProperty("wall_residuals_m", out JsonElement propWall_residuals_m))
            {
                try { var val = JsonSerializer.Deserialize<List<double>>(propWall_residuals_m.GetRawText()); if (val != null) { obj.Wall_residuals_m = val; obj.IsValid.Wall_residuals_m = true; }}
                catch (JsonException) {}
            }
            if (root.TryGetProperty("wall_inlier_ratio", out JsonElement propWall_inlier_ratio))
            {
                try { var val = JsonSerializer.Deserialize<List<double>>(propWall_inlier_ratio.GetRawText()); if (val != null) { obj.Wall_inlier_ratio = val; obj.IsValid.Wall_inlier_ratio = true; }}
                catch (JsonException) {}
            }
            // Message lists are parsed only when the value is a JSON array; any other kind,
            // including null, leaves the field absent.
            if (root.TryGetProperty("wall_fit_start", out JsonElement propWall_fit_start) && propWall_fit_start.ValueKind == JsonValueKind.Array)
            {
                var list = new List<Point>();
                bool ok = true;
                // Elements are parsed one at a time, and the first null result stops the loop.
                foreach (var item in propWall_fit_start.EnumerateArray())
                {
                    var nested = Point.FromJson(item.GetRawText());
                    // The list is all or nothing. For three points where the second fails, the
                    // first parsed point is discarded and Wall_fit_start stays absent.
                    if (nested == null) { ok = false; break; }
                    list.Add(nested);
                }
                // An empty array never enters the loop, so ok stays true and a present empty list
                // is stored.
                if (ok) { obj.Wall_fit_start = list; obj.IsValid.Wall_fit_start = true; }
            }
            // This follows the same all-or-nothing array rule as wall_fit_start.
            if (root.TryGetProperty("wall_fit_end", out JsonElement propWall_fit_end) && propWall_fit_end.ValueKind == JsonValueKind.Array)
            {
                var list = new List<Point>();
                bool ok = true;
                foreach (var item in propWall_fit_end.EnumerateArray())
                {
                    var nested = Point.FromJson(item.GetRawText());
                    if (nested == null) { ok = false; break; }
                    list.Add(nested);
                }
                if (ok) { obj.Wall_fit_end = list; obj.IsValid.Wall_fit_end = true; }
            }
            // This follows the same all-or-nothing array rule as wall_fit_start.
            if (root.TryGetProperty("wall_target_anchor", out JsonElement propWall_target_anchor) && propWall_target_anchor.ValueKind == JsonValueKind.Array)
            {
                var list = new List<Point>();
                bool ok = true;
                foreach (var item in propWall_target_anchor.EnumerateArray())
                {
                    var nested = Point.FromJson(item.GetRawText());
                    if (nested == null) { ok = false; break; }
                    list.Add(nested);
                }
                if (ok) { obj.Wall_target_anchor = list; obj.IsValid.Wall_target_anchor = true; }
            }
            if (root.TryGetProperty("wall_target_normal", out JsonElement propWall_target_normal) && propWall_target_normal.ValueKind == JsonValueKind.Array)
            {
                var list = new List<Vector3>();
                bool ok = true;
                foreach (var item in propWall_target_normal.EnumerateArray())
                {
                    // Normals use the Vector3 parser; otherwise the rule matches the Point lists.
                    var nested = Vector3.FromJson(item.GetRawText());
                    if (nested == null) { ok = false; break; }
                    list.Add(nested);
                }
                if (ok) { obj.Wall_target_normal = list; obj.IsValid.Wall_target_normal = true; }
            }
            if (root.TryGetProperty("cumulative_per_landmark_residual_m", out JsonElement propCumulative_per_landmark_residual_m))
            {
                // This follows the same serializer rule as the other number lists: a bad element
                // drops the whole list, and [] stays present.
                try { var val = JsonSerializer.Deserialize<List<double>>(propCumulative_per_landmark_residual_m.GetRawText()); if (val != null) { obj.Cumulative_per_landmark_residual_m = val; obj.IsValid.Cumulative_per_landmark_residual_m = true; }}
                catch (JsonException) {}
            }
            // cnc_position is a single Point, not a list, so it follows the nested-message rule
            // instead of the array rule.
            if (root.TryGetProperty("cnc_position", out JsonElement propCnc_position)) { var nested = Point.FromJson(propCnc_position.GetRawText()); if (nested != null) { obj.Cnc_position = nested; obj.IsValid.Cnc_position = true; } }
            if (root.TryGetProperty("stage", out JsonElement propStage))
            {
                // A JSON stage of 0 stays present here.
                try { var val = JsonSerializer.Deserialize<uint>(propStage.GetRawText()); obj.Stage = val; obj.IsValid.Stage = true; }
                catch (JsonException) {}
            }

            // The instance is returned even if every key was missing or bad; callers learn what
            // arrived only through IsValid.
            return obj;
        }

        /// <summary>Converts this instance to its Protobuf equivalent.</summary>
        public Dorrono.GatewayRos.LineLidarCalibPreview ToProtobufMessage()
        {
            // Fields are copied only when flagged present. Absent ones keep the protobuf defaults:
            // zero, empty string, null message or empty repeated field.
            var pb = new Dorrono.GatewayRos.LineLidarCalibPreview();
            if (IsValid.Header && Header != null) { pb.Header = Header.ToProtobufMessage(); }
            // The protobuf scalar has no presence of its own, so a present zero is written as the
            // default. On the way back the index always reads as present.
            if (IsValid.Landmark_index && Landmark_index != null) { pb.LandmarkIndex = Landmark_index.Value; }
            // A present total of 0 is written as the default and reads back absent. For example,
            // Total_landmarks = 0 comes back from FromProtobufMessage with IsValid.Total_landmarks
            // false.
            if (IsValid.Total_landmarks && Total_landmarks != null) { pb.TotalLandmarks = Total_landmarks.Value; }
            // A present empty string is also written as the default and reads back absent.
            if (IsValid.Current_landmark && Current_landmark != null) { pb.CurrentLandmark = Current_landmark; }
            if (IsValid.Segmented_points && Segmented_points != null) { pb.SegmentedPoints = Segmented_points.ToProtobufMessage(); }
            // Repeated fields are appended to the new message's empty containers in list order, so
            // element order is kept.
            if (IsValid.Wall_labels && Wall_labels != null) { foreach (var item in Wall_labels) { pb.WallLabels.Add(item); } }
            if (IsValid.Wall_residuals_m && Wall_residuals_m != null) { foreach (var item in Wall_residuals_m) { pb.WallResidualsM.Add(item); } }
            if (IsValid.Wall_inlier_ratio && Wall_inlier_ratio != null) { foreach (var item in Wall_inlier_ratio) { pb.WallInlierRatio.Add(item); } }
            // Each element is converted by its own ToProtobufMessage, so elements must be
            // non-null.
            if (IsValid.Wall_fit_start && Wall_fit_start != null) { foreach (var item in Wall_fit_start) { pb.WallFitStart.Add(item.ToProtobufMessage()); } }
            if (IsValid.Wall_fit_end && Wall_fit_end != null) { foreach (var item in Wall_fit_end) { pb.WallFitEnd.Add(item.ToProtobufMessage()); } }
            if (IsValid.Wall_target_anchor && Wall_target_anchor != null) { foreach (var item in Wall_target_anchor) { pb.WallTargetAnchor.Add(item.ToProtobufMessage()); } }
            if (IsValid.Wall_target_normal && Wall_target_normal != null) { foreach (var item in Wall_target_normal) { pb.WallTargetNormal.Add(item.ToProtobufMessage()); } }
            if (IsValid.Cumulative_per_landmark_residual_m && Cumulative_per_landmark_residual_m != null) { foreach (var item in Cumulative_per_landmark_residual_m) { pb.CumulativePerLandmarkResidualM.Add(item); } }
            if (IsValid.Cnc_position && Cnc_position != null) { pb.CncPosition = Cnc_position.ToProtobufMessage(); }
            if (IsValid.Stage && Stage != null) { pb.Stage = Stage.Value; }
            return pb;
        }

        /// <summary>Serializes this instance to Protobuf wire bytes.</summary>
        public byte[] ToProtobufBytes() => ToProtobufMessage().ToByteArray();

        /// <summary>Converts a Protobuf message to an instance of this class.</summary>
        public static LineLidarCalibPreview FromProtobufMessage(Dorrono.GatewayRos.LineLidarCalibPreview pb)
        {
            // Message fields use null for absence, strings use empty and repeated fields use a
            // zero count. So an empty list or empty string that was sent as present comes back
            // absent.
            var obj = new LineLidarCalibPreview();
            if (pb.Header != null) { obj.Header = RosHeader.FromProtobufMessage(pb.Header); obj.IsValid.Header = true; }
            // Proto3 scalars do not keep presence. A landmark index of 0 is a valid first index,
            // so the index is always marked present; other scalars take zero to mean absent.
            obj.Landmark_index = pb.LandmarkIndex; obj.IsValid.Landmark_index = true;
            // The order matters here. The setter first flags the value as present because it has a
            // value, and the flag is then overwritten by the zero test. A total of 0 leaves the
            // backing value at 0 while the getter throws.
            obj.Total_landmarks = pb.TotalLandmarks; obj.IsValid.Total_landmarks = pb.TotalLandmarks != 0;
            if (!string.IsNullOrEmpty(pb.CurrentLandmark)) { obj.Current_landmark = pb.CurrentLandmark; obj.IsValid.Current_landmark = true; }
            if (pb.SegmentedPoints != null) { obj.Segmented_points = PointCloud2.FromProtobufMessage(pb.SegmentedPoints); obj.IsValid.Segmented_points = true; }
            // ToList copies the repeated field, so the instance does not share storage with pb.
            if (pb.WallLabels.Count > 0) { obj.Wall_labels = pb.WallLabels.ToList(); obj.IsValid.Wall_labels = true; }
            if (pb.WallResidualsM.Count > 0) { obj.Wall_residuals_m = pb.WallResidualsM.ToList(); obj.IsValid.Wall_residuals_m = true; }
            if (pb.WallInlierRatio.Count > 0) { obj.Wall_inlier_ratio = pb.WallInlierRatio.ToList(); obj.IsValid.Wall_inlier_ratio = true; }
            // Each element is converted by its own FromProtobufMessage, and ToList materializes
            // the result at once.
            if (pb.WallFitStart.Count > 0) { obj.Wall_fit_start = pb.WallFitStart.Select(item => Point.FromProtobufMessage(item)).ToList(); obj.IsValid.Wall_fit_start = true; }
            if (pb.WallFitEnd.Count > 0) { obj.Wall_fit_end = pb.WallFitEnd.Select(item => Point.FromProtobufMessage(item)).ToList(); obj.IsValid.Wall_fit_end = true; }
            if (pb.WallTargetAnchor.Count > 0) { obj.Wall_target_anchor = pb.WallTargetAnchor.Select(item => Point.FromProtobufMessage(item)).ToList(); obj.IsValid.Wall_target_anchor = true; }
            if (pb.WallTargetNormal.Count > 0) { obj.Wall_target_normal = pb.WallTargetNormal.Select(item => Vector3.FromProtobufMessage(item)).ToList(); obj.IsValid.Wall_target_normal = true; }
            if (pb.CumulativePerLandmarkResidualM.Count > 0) { obj.Cumulative_per_landmark_residual_m = pb.CumulativePerLandmarkResidualM.ToList(); obj.IsValid.Cumulative_per_landmark_residual_m = true; }
            if (pb.CncPosition != null) { obj.Cnc_position = Point.FromProtobufMessage(pb.CncPosition); obj.IsValid.Cnc_position = true; }
            // Same zero-means-absent rule as Total_landmarks. A stage value of 0 cannot be told
            // apart from a missing one.
            obj.Stage = pb.Stage; obj.IsValid.Stage = pb.Stage != 0;
            // This never returns null. A pb with all defaults gives an instance with only
            // Landmark_index present, at 0.
            return obj;
        }

        /// <summary>Parses Protobuf wire bytes into an instance of this class.</summary>
        public static LineLidarCalibPreview? FromProtobufBytes(byte[] payload)
        {
            // Malformed bytes give null instead of an exception. FromDorronoPayloadBytes passes
            // that null on, and the subscribe helper skips the callback when it gets one.
            try { return FromProtobufMessage(Dorrono.GatewayRos.LineLidarCalibPreview.Parser.ParseFrom(payload)); }
            catch (Google.Protobuf.InvalidProtocolBufferException) { return null; }
        }

        /// <summary>Implements <see cref="IDorronoPayload{T}.ToDorronoPayloadBytes"/>.</summary>
        public byte[] ToDorronoPayloadBytes() => ToProtobufBytes();

        /// <summary>Implements <see cref="IDorronoPayload{T}.FromDorronoPayloadBytes"/>.</summary>
        public static LineLidarCalibPreview? FromDorronoPayloadBytes(byte[] payload) => FromProtobufBytes(payload);

        /// <summary>The DORRONO message name.</summary>
        public static string DorronoMessageName => "line_lidar_calib_preview";

        /// <summary>The DORRONO route scope used when publishing this message.</summary>
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;

        /// <summary>The encoding that will be used when publishing this message.</summary>
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_PROTOBUF;

        /// <summary>The communication direction for this message.</summary>
        public static string DorronoDirection => "publish";

        /// <summary>The message priority (QoS).</summary>
        public static uint DorronoQos => 0;

        /// <summary>Whether the message should be retained.</summary>
        public static bool DorronoRetain => false;
    }
}
