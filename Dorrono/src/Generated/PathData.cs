using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;
namespace Dorrono.Generated
{
    /// <summary>
    /// An instance's state is the backing fields plus one IsValid object, created with the instance
    /// and never replaced, so a value and its flag always belong to the same message.
    /// </summary>
    public sealed class PathData : IDorronoJsonPayload<PathData>, IDorronoPayload<PathData>, IDorronoTopicMessage<PathData>
    {
        /// <summary>
        /// Backing fields for the properties below. A value here counts only while its IsValid flag
        /// is set. Only the property setters write these fields, and FromJson goes through those
        /// setters, so value and flag change together.
        /// </summary>
        private RosHeader _Header;
        /// <summary>
        /// Value-type fields are nullable so an unset value can be told apart from zero; the setter
        /// maps null to absent.
        /// </summary>
        private uint? _Path_type;
        private List<double> _X_coordinates;
        private List<double> _Y_coordinates;
        private List<double> _Z_coordinates;
        private List<double> _A_coordinates;
        private List<double> _B_coordinates;
        private List<double> _C_coordinates;
        private List<double> _Feed_rates;
        private List<double> _Spindle_speeds;
        /// <summary>
        /// A raw byte array rather than a list: System.Text.Json writes a byte array as a base64
        /// string and reads it back the same way, so on the wire this field is a string, not an
        /// array of numbers.
        /// </summary>
        private byte[] _Motion_types;
        private int? _Tool_number;
        private string _Tool_name;
        private double? _Tool_diameter;
        private double? _Tool_length;
        private double? _Total_length;
        private double? _Estimated_time;
        private bool? _Is_closed_path;
        /// <summary>
        /// Stored as sent. No code here compares it with the lengths of the per-point lists, and
        /// nothing requires those lists to match each other in length.
        /// </summary>
        private uint? _Point_count;
        private float? _Color_r;
        private float? _Color_g;
        private float? _Color_b;
        private float? _Color_alpha;
        private float? _Line_width;
        private List<double> _Deviations;
        private List<double> _Accelerations;
        private List<double> _Jerks;
        private string _Program_name;
        private int? _Block_number;
        private string _Comment;
        /// <summary>
        /// Unsigned 64-bit entries. FromJson drops the whole list if any entry is negative,
        /// fractional or above ulong range, because the deserializer throws and the catch discards
        /// the field.
        /// </summary>
        private List<ulong> _Point_timestamps;
        /// <summary>
        /// Keys and values travel as two separate lists. They are parsed and emitted independently,
        /// so either may be present without the other, and their lengths are never checked against
        /// each other.
        /// </summary>
        private List<string> _Metadata_keys;
        private List<string> _Metadata_values;

        /// <summary>
        /// Nested header message; read it only after checking IsValid.Header.
        /// </summary>
        [JsonPropertyName("header")]
        public RosHeader Header
        {
            // Throws InvalidOperationException for an absent header instead of returning null.
            // ToDictionary and callers that test IsValid first avoid the exception.
            get
            {
                if (!IsValid.Header)
                    throw new System.InvalidOperationException("PathData.Header is not present in this payload");
                return _Header;
            }
            // Assigning null clears the flag, so a later read throws rather than returning null;
            // assigning an object marks the header present.
            set { _Header = value; IsValid.Header = (value != null); }
        }


        /// <summary>
        /// The setter ties the flag to HasValue. Setting 3 makes the field present, and setting
        /// null makes it absent again, after which the getter throws.
        /// </summary>
        [JsonPropertyName("path_type")]
        public uint? Path_type
        {
            get
            {
                if (!IsValid.Path_type)
                    throw new System.InvalidOperationException("PathData.Path_type is not present in this payload");
                return _Path_type;
            }
            set { _Path_type = value; IsValid.Path_type = value.HasValue; }
        }


        /// <summary>
        /// The getter hands back the stored list itself. Edits made through it change this message
        /// and leave the flag unchanged; the Y, Z, A, B and C lists behave the same way.
        /// </summary>
        [JsonPropertyName("x_coordinates")]
        public List<double> X_coordinates
        {
            get
            {
                if (!IsValid.X_coordinates)
                    throw new System.InvalidOperationException("PathData.X_coordinates is not present in this payload");
                return _X_coordinates;
            }
            // An empty list is not null. Assigning new List<double>() therefore marks the field
            // present, and ToJson writes it as [].
            set { _X_coordinates = value; IsValid.X_coordinates = (value != null); }
        }


        [JsonPropertyName("y_coordinates")]
        public List<double> Y_coordinates
        {
            get
            {
                if (!IsValid.Y_coordinates)
                    throw new System.InvalidOperationException("PathData.Y_coordinates is not present in this payload");
                return _Y_coordinates;
            }
            set { _Y_coordinates = value; IsValid.Y_coordinates = (value != null); }
        }


        [JsonPropertyName("z_coordinates")]
        public List<double> Z_coordinates
        {
            get
            {
                if (!IsValid.Z_coordinates)
                    throw new System.InvalidOperationException("PathData.Z_coordinates is not present in this payload");
                return _Z_coordinates;
            }
            set { _Z_coordinates = value; IsValid.Z_coordinates = (value != null); }
        }


        [JsonPropertyName("a_coordinates")]
        public List<double> A_coordinates
        {
            get
            {
                if (!IsValid.A_coordinates)
                    throw new System.InvalidOperationException("PathData.A_coordinates is not present in this payload");
                return _A_coordinates;
            }
            set { _A_coordinates = value; IsValid.A_coordinates = (value != null); }
        }


        [JsonPropertyName("b_coordinates")]
        public List<double> B_coordinates
        {
            get
            {
                if (!IsValid.B_coordinates)
                    throw new System.InvalidOperationException("PathData.B_coordinates is not present in this payload");
                return _B_coordinates;
            }
            set { _B_coordinates = value; IsValid.B_coordinates = (value != null); }
        }


        [JsonPropertyName("c_coordinates")]
        public List<double> C_coordinates
        {
            get
            {
                if (!IsValid.C_coordinates)
                    throw new System.InvalidOperationException("PathData.C_coordinates is not present in this payload");
                return _C_coordinates;
            }
            set { _C_coordinates = value; IsValid.C_coordinates = (value != null); }
        }


        /// <summary>
        /// As with every double list here, one entry that is not a JSON number makes FromJson drop
        /// the whole list, not just that entry.
        /// </summary>
        [JsonPropertyName("feed_rates")]
        public List<double> Feed_rates
        {
            get
            {
                if (!IsValid.Feed_rates)
                    throw new System.InvalidOperationException("PathData.Feed_rates is not present in this payload");
                return _Feed_rates;
            }
            set { _Feed_rates = value; IsValid.Feed_rates = (value != null); }
        }


        [JsonPropertyName("spindle_speeds")]
        public List<double> Spindle_speeds
        {
            get
            {
                if (!IsValid.Spindle_speeds)
                    throw new System.InvalidOperationException("PathData.Spindle_speeds is not present in this payload");
                return _Spindle_speeds;
            }
            set { _Spindle_speeds = value; IsValid.Spindle_speeds = (value != null); }
        }


        [JsonPropertyName("motion_types")]
        public byte[] Motion_types
        {
            get
            {
                if (!IsValid.Motion_types)
                    throw new System.InvalidOperationException("PathData.Motion_types is not present in this payload");
                return _Motion_types;
            }
            // An empty array counts as present and serializes as an empty base64 string.
            set { _Motion_types = value; IsValid.Motion_types = (value != null); }
        }


        /// <summary>
        /// Signed, unlike Path_type and Point_count, so FromJson accepts negative numbers here. It
        /// still rejects values outside int range and values with a fraction.
        /// </summary>
        [JsonPropertyName("tool_number")]
        public int? Tool_number
        {
            get
            {
                if (!IsValid.Tool_number)
                    throw new System.InvalidOperationException("PathData.Tool_number is not present in this payload");
                return _Tool_number;
            }
            set { _Tool_number = value; IsValid.Tool_number = value.HasValue; }
        }


        /// <summary>
        /// String fields treat null as absent. Assigning null clears the flag, and FromJson skips a
        /// JSON null rather than storing it.
        /// </summary>
        [JsonPropertyName("tool_name")]
        public string Tool_name
        {
            get
            {
                if (!IsValid.Tool_name)
                    throw new System.InvalidOperationException("PathData.Tool_name is not present in this payload");
                return _Tool_name;
            }
            set { _Tool_name = value; IsValid.Tool_name = (value != null); }
        }


        /// <summary>
        /// Double fields take any JSON number FromJson can read as a double. No range, sign or unit
        /// check is applied, so a negative value is stored as given.
        /// </summary>
        [JsonPropertyName("tool_diameter")]
        public double? Tool_diameter
        {
            get
            {
                if (!IsValid.Tool_diameter)
                    throw new System.InvalidOperationException("PathData.Tool_diameter is not present in this payload");
                return _Tool_diameter;
            }
            set { _Tool_diameter = value; IsValid.Tool_diameter = value.HasValue; }
        }


        [JsonPropertyName("tool_length")]
        public double? Tool_length
        {
            get
            {
                if (!IsValid.Tool_length)
                    throw new System.InvalidOperationException("PathData.Tool_length is not present in this payload");
                return _Tool_length;
            }
            set { _Tool_length = value; IsValid.Tool_length = value.HasValue; }
        }


        /// <summary>
        /// Stored as received; nothing in this class computes it from the coordinate lists.
        /// </summary>
        [JsonPropertyName("total_length")]
        public double? Total_length
        {
            get
            {
                if (!IsValid.Total_length)
                    throw new System.InvalidOperationException("PathData.Total_length is not present in this payload");
                return _Total_length;
            }
            set { _Total_length = value; IsValid.Total_length = value.HasValue; }
        }


        /// <summary>
        /// Like Total_length, this is kept exactly as supplied, with no derivation or sign check
        /// here.
        /// </summary>
        [JsonPropertyName("estimated_time")]
        public double? Estimated_time
        {
            get
            {
                if (!IsValid.Estimated_time)
                    throw new System.InvalidOperationException("PathData.Estimated_time is not present in this payload");
                return _Estimated_time;
            }
            set { _Estimated_time = value; IsValid.Estimated_time = value.HasValue; }
        }


        /// <summary>
        /// Through the flag this has three states: absent, true or false. False is a present value,
        /// and ToDictionary still emits it.
        /// </summary>
        [JsonPropertyName("is_closed_path")]
        public bool? Is_closed_path
        {
            get
            {
                if (!IsValid.Is_closed_path)
                    throw new System.InvalidOperationException("PathData.Is_closed_path is not present in this payload");
                return _Is_closed_path;
            }
            set { _Is_closed_path = value; IsValid.Is_closed_path = value.HasValue; }
        }


        /// <summary>
        /// Unsigned, so FromJson drops a negative count instead of storing it.
        /// </summary>
        [JsonPropertyName("point_count")]
        public uint? Point_count
        {
            get
            {
                if (!IsValid.Point_count)
                    throw new System.InvalidOperationException("PathData.Point_count is not present in this payload");
                return _Point_count;
            }
            set { _Point_count = value; IsValid.Point_count = value.HasValue; }
        }


        /// <summary>
        /// The colour channels and Line_width are single-precision. FromJson reads them as float,
        /// so a JSON number with more digits than a float holds is rounded when stored.
        /// </summary>
        [JsonPropertyName("color_r")]
        public float? Color_r
        {
            get
            {
                if (!IsValid.Color_r)
                    throw new System.InvalidOperationException("PathData.Color_r is not present in this payload");
                return _Color_r;
            }
            set { _Color_r = value; IsValid.Color_r = value.HasValue; }
        }


        [JsonPropertyName("color_g")]
        public float? Color_g
        {
            get
            {
                if (!IsValid.Color_g)
                    throw new System.InvalidOperationException("PathData.Color_g is not present in this payload");
                return _Color_g;
            }
            set { _Color_g = value; IsValid.Color_g = value.HasValue; }
        }


        [JsonPropertyName("color_b")]
        public float? Color_b
        {
            get
            {
                if (!IsValid.Color_b)
                    throw new System.InvalidOperationException("PathData.Color_b is not present in this payload");
                return _Color_b;
            }
            set { _Color_b = value; IsValid.Color_b = value.HasValue; }
        }


        [JsonPropertyName("color_alpha")]
        public float? Color_alpha
        {
            get
            {
                if (!IsValid.Color_alpha)
                    throw new System.InvalidOperationException("PathData.Color_alpha is not present in this payload");
                return _Color_alpha;
            }
            set { _Color_alpha = value; IsValid.Color_alpha = value.HasValue; }
        }


        [JsonPropertyName("line_width")]
        public float? Line_width
        {
            get
            {
                if (!IsValid.Line_width)
                    throw new System.InvalidOperationException("PathData.Line_width is not present in this payload");
                return _Line_width;
            }
            set { _Line_width = value; IsValid.Line_width = value.HasValue; }
        }


        /// <summary>
        /// The deviation, acceleration and jerk lists are independent of one another and of the
        /// coordinate lists, and each can be present or absent on its own.
        /// </summary>
        [JsonPropertyName("deviations")]
        public List<double> Deviations
        {
            get
            {
                if (!IsValid.Deviations)
                    throw new System.InvalidOperationException("PathData.Deviations is not present in this payload");
                return _Deviations;
            }
            set { _Deviations = value; IsValid.Deviations = (value != null); }
        }


        [JsonPropertyName("accelerations")]
        public List<double> Accelerations
        {
            get
            {
                if (!IsValid.Accelerations)
                    throw new System.InvalidOperationException("PathData.Accelerations is not present in this payload");
                return _Accelerations;
            }
            set { _Accelerations = value; IsValid.Accelerations = (value != null); }
        }


        [JsonPropertyName("jerks")]
        public List<double> Jerks
        {
            get
            {
                if (!IsValid.Jerks)
                    throw new System.InvalidOperationException("PathData.Jerks is not present in this payload");
                return _Jerks;
            }
            set { _Jerks = value; IsValid.Jerks = (value != null); }
        }


        [JsonPropertyName("program_name")]
        public string Program_name
        {
            get
            {
                if (!IsValid.Program_name)
                    throw new System.InvalidOperationException("PathData.Program_name is not present in this payload");
                return _Program_name;
            }
            set { _Program_name = value; IsValid.Program_name = (value != null); }
        }


        /// <summary>
        /// Signed int like Tool_number. A quoted number such as "12" is not converted, because
        /// FromJson uses default number handling, so the field is dropped.
        /// </summary>
        [JsonPropertyName("block_number")]
        public int? Block_number
        {
            get
            {
                if (!IsValid.Block_number)
                    throw new System.InvalidOperationException("PathData.Block_number is not present in this payload");
                return _Block_number;
            }
            set { _Block_number = value; IsValid.Block_number = value.HasValue; }
        }


        /// <summary>
        /// A present comment is emitted exactly as stored; this class does no trimming or length
        /// checks.
        /// </summary>
        [JsonPropertyName("comment")]
        public string Comment
        {
            get
            {
                if (!IsValid.Comment)
                    throw new System.InvalidOperationException("PathData.Comment is not present in this payload");
                return _Comment;
            }
            set { _Comment = value; IsValid.Comment = (value != null); }
        }


        [JsonPropertyName("point_timestamps")]
        public List<ulong> Point_timestamps
        {
            get
            {
                if (!IsValid.Point_timestamps)
                    throw new System.InvalidOperationException("PathData.Point_timestamps is not present in this payload");
                return _Point_timestamps;
            }
            set { _Point_timestamps = value; IsValid.Point_timestamps = (value != null); }
        }


        [JsonPropertyName("metadata_keys")]
        public List<string> Metadata_keys
        {
            get
            {
                if (!IsValid.Metadata_keys)
                    throw new System.InvalidOperationException("PathData.Metadata_keys is not present in this payload");
                return _Metadata_keys;
            }
            set { _Metadata_keys = value; IsValid.Metadata_keys = (value != null); }
        }


        [JsonPropertyName("metadata_values")]
        public List<string> Metadata_values
        {
            get
            {
                if (!IsValid.Metadata_values)
                    throw new System.InvalidOperationException("PathData.Metadata_values is not present in this payload");
                return _Metadata_values;
            }
            set { _Metadata_values = value; IsValid.Metadata_values = (value != null); }
        }


        /// <summary>
        /// This is the presence record for every field, and FromJson writes its flags directly.
        /// ToJson leaves it out because it serializes the dictionary from ToDictionary, not the
        /// class. Serializing a PathData object directly would call every getter, and any absent
        /// field would throw.
        /// </summary>
        [JsonPropertyName("is_valid")]
        public PathDataValidity IsValid { get; } = new PathDataValidity();

        /// <summary>
        /// Builds a map from JSON names to values for present fields only. Each getter runs only
        /// after its own flag is checked, so this never triggers the getters' exception. Absent
        /// fields are left out rather than stored as null. Example: a message with only Path_type 2
        /// and Is_closed_path false yields two entries, path_type and is_closed_path.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // The header is nested as the dictionary from RosHeader.ToDictionary, so it serializes
            // as an object inside this one. The extra null check skips a raised flag whose header
            // is null instead of calling ToDictionary on it.
            if (IsValid.Header && Header != null)
            {
                dict["header"] = Header.ToDictionary();
            }
            if (IsValid.Path_type)
            {
                // A present nullable value is boxed as its underlying type. For example, a uint?
                // holding 7 becomes a boxed uint and serializes as the number 7.
                dict["path_type"] = Path_type;
            }
            if (IsValid.X_coordinates)
            {
                // Lists go in by reference, not as copies. A caller that keeps this dictionary
                // sees later edits made to the message's list.
                dict["x_coordinates"] = X_coordinates;
            }
            if (IsValid.Y_coordinates)
            {
                dict["y_coordinates"] = Y_coordinates;
            }
            if (IsValid.Z_coordinates)
            {
                dict["z_coordinates"] = Z_coordinates;
            }
            if (IsValid.A_coordinates)
            {
                dict["a_coordinates"] = A_coordinates;
            }
            if (IsValid.B_coordinates)
            {
                dict["b_coordinates"] = B_coordinates;
            }
            if (IsValid.C_coordinates)
            {
                dict["c_coordinates"] = C_coordinates;
            }
            if (IsValid.Feed_rates)
            {
                dict["feed_rates"] = Feed_rates;
            }
            if (IsValid.Spindle_speeds)
            {
                dict["spindle_speeds"] = Spindle_speeds;
            }
            if (IsValid.Motion_types)
            {
                // The array itself is stored; the serializer in ToJson turns it into a base64
                // string.
                dict["motion_types"] = Motion_types;
            }
            if (IsValid.Tool_number)
            {
                dict["tool_number"] = Tool_number;
            }
            if (IsValid.Tool_name)
            {
                dict["tool_name"] = Tool_name;
            }
            if (IsValid.Tool_diameter)
            {
                dict["tool_diameter"] = Tool_diameter;
            }
            if (IsValid.Tool_length)
            {
                dict["tool_length"] = Tool_length;
            }
            if (IsValid.Total_length)
            {
                dict["total_length"] = Total_length;
            }
            if (IsValid.Estimated_time)
            {
                dict["estimated_time"] = Estimated_time;
            }
            if (IsValid.Is_closed_path)
            {
                dict["is_closed_path"] = Is_closed_path;
            }
            if (IsValid.Point_count)
            {
                dict["point_count"] = Point_count;
            }
            if (IsValid.Color_r)
            {
                dict["color_r"] = Color_r;
            }
            if (IsValid.Color_g)
            {
                dict["color_g"] = Color_g;
            }
            if (IsValid.Color_b)
            {
                dict["color_b"] = Color_b;
            }
            if (IsValid.Color_alpha)
            {
                dict["color_alpha"] = Color_alpha;
            }
            if (IsValid.Line_width)
            {
                dict["line_width"] = Line_width;
            }
            if (IsValid.Deviations)
            {
                dict["deviations"] = Deviations;
            }
            if (IsValid.Accelerations)
            {
                dict["accelerations"] = Accelerations;
            }
            if (IsValid.Jerks)
            {
                dict["jerks"] = Jerks;
            }
            if (IsValid.Program_name)
            {
                dict["program_name"] = Program_name;
            }
            if (IsValid.Block_number)
            {
                dict["block_number"] = Block_number;
            }
            if (IsValid.Comment)
            {
                dict["comment"] = Comment;
            }
            if (IsValid.Point_timestamps)
            {
                dict["point_timestamps"] = Point_timestamps;
            }
            if (IsValid.Metadata_keys)
            {
                dict["metadata_keys"] = Metadata_keys;
            }
            if (IsValid.Metadata_values)
            {
                dict["metadata_values"] = Metadata_values;
            }
            // A message with no present fields gives an empty dictionary, which ToJson writes as
            // {}.
            return dict;
        }

        /// <summary>
        /// Serializes the dictionary rather than the object, so the output holds only present
        /// fields under their JSON names. Because the dictionary's value type is object, each value
        /// is written according to its runtime type.
        /// </summary>
        public string ToJson()
        {
            return JsonSerializer.Serialize(ToDictionary());
        }

        /// <summary>
        /// Parses a JSON object into a new message, one field at a time. Malformed JSON is not
        /// caught here, so the exception from JsonDocument.Parse reaches the caller. A missing key,
        /// or a value that fails to convert, leaves only that field unset, and parsing moves on to
        /// the next key.
        /// </summary>
        public static PathData FromJson(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            // The document is disposed when the method returns. Each field is read through
            // GetRawText, which builds its own string, so nothing kept in the message depends on
            // the document afterwards.
            JsonElement root = doc.RootElement;
            
            // For well-formed text whose root is not an object, such as [1,2] or 5, callers
            // receive null and must check for it.
            if (root.ValueKind != JsonValueKind.Object)
                return null;

            // Fields are assigned through the property setters, which update IsValid along with
            // each value.
            PathData msg = new PathData();
            JsonElement headerElement;
            // Key lookup uses the exact, case-sensitive name, so "Header" or "HEADER" would not
            // match.
            if (root.TryGetProperty("header", out headerElement))
            {
                // The header element is turned back into text and handed to RosHeader.FromJson,
                // and a null result leaves the header unset. This block has no catch, so any
                // exception from RosHeader.FromJson ends the whole parse.
                RosHeader headerValue = RosHeader.FromJson(headerElement.GetRawText());
                if (headerValue != null)
                {
                    msg.Header = headerValue;
                    msg.IsValid.Header = true;
                }
            }
            JsonElement path_typeElement;
            if (root.TryGetProperty("path_type", out path_typeElement))
            {
                // Each value converts inside its own try, so one bad value drops only this field.
                // Exceptions other than JsonException still propagate.
                try
                {
                    // Example: "path_type": 4 gives 4 and marks the field present, while 4.5, -1,
                    // null or "4" throw JsonException and leave it unset.
                    uint path_typeValue = JsonSerializer.Deserialize<uint>(path_typeElement.GetRawText());
                    msg.Path_type = path_typeValue;
                    msg.IsValid.Path_type = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement x_coordinatesElement;
            if (root.TryGetProperty("x_coordinates", out x_coordinatesElement))
            {
                try
                {
                    // Example: [1, 2.5] gives a two-entry list, while [1, "x"] throws on the
                    // string and the whole list is dropped.
                    List<double> x_coordinatesValue = JsonSerializer.Deserialize<List<double>>(x_coordinatesElement.GetRawText());
                    // A JSON null deserializes to a null list. It is skipped so the field stays
                    // unset instead of holding null.
                    if (x_coordinatesValue != null)
                    {
                        msg.X_coordinates = x_coordinatesValue;
                        msg.IsValid.X_coordinates = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement y_coordinatesElement;
            if (root.TryGetProperty("y_coordinates", out y_coordinatesElement))
            {
                try
                {
                    List<double> y_coordinatesValue = JsonSerializer.Deserialize<List<double>>(y_coordinatesElement.GetRawText());
                    if (y_coordinatesValue != null)
                    {
                        msg.Y_coordinates = y_coordinatesValue;
                        msg.IsValid.Y_coordinates = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement z_coordinatesElement;
            if (root.TryGetProperty("z_coordinates", out z_coordinatesElement))
            {
                try
                {
                    List<double> z_coordinatesValue = JsonSerializer.Deserialize<List<double>>(z_coordinatesElement.GetRawText());
                    if (z_coordinatesValue != null)
                    {
                        msg.Z_coordinates = z_coordinatesValue;
                        msg.IsValid.Z_coordinates = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement a_coordinatesElement;
            if (root.TryGetProperty("a_coordinates", out a_coordinatesElement))
            {
                try
                {
                    List<double> a_coordinatesValue = JsonSerializer.Deserialize<List<double>>(a_coordinatesElement.GetRawText());
                    if (a_coordinatesValue != null)
                    {
                        msg.A_coordinates = a_coordinatesValue;
                        msg.IsValid.A_coordinates = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement b_coordinatesElement;
            if (root.TryGetProperty("b_coordinates", out b_coordinatesElement))
            {
                try
                {
                    List<double> b_coordinatesValue = JsonSerializer.Deserialize<List<double>>(b_coordinatesElement.GetRawText());
                    if (b_coordinatesValue != null)
                    {
                        msg.B_coordinates = b_coordinatesValue;
                        msg.IsValid.B_coordinates = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement c_coordinatesElement;
            if (root.TryGetProperty("c_coordinates", out c_coordinatesElement))
            {
                try
                {
                    List<double> c_coordinatesValue = JsonSerializer.Deserialize<List<double>>(c_coordinatesElement.GetRawText());
                    if (c_coordinatesValue != null)
                    {
                        msg.C_coordinates = c_coordinatesValue;
                        msg.IsValid.C_coordinates = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement feed_ratesElement;
            if (root.TryGetProperty("feed_rates", out feed_ratesElement))
            {
                try
                {
                    List<double> feed_ratesValue = JsonSerializer.Deserialize<List<double>>(feed_ratesElement.GetRawText());
                    if (feed_ratesValue != null)
                    {
                        msg.Feed_rates = feed_ratesValue;
                        msg.IsValid.Feed_rates = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement spindle_speedsElement;
            if (root.TryGetProperty("spindle_speeds", out spindle_speedsElement))
            {
                try
                {
                    List<double> spindle_speedsValue = JsonSerializer.Deserialize<List<double>>(spindle_speedsElement.GetRawText());
                    if (spindle_speedsValue != null)
                    {
                        msg.Spindle_speeds = spindle_speedsValue;
                        msg.IsValid.Spindle_speeds = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement motion_typesElement;
            if (root.TryGetProperty("motion_types", out motion_typesElement))
            {
                try
                {
                    // Expects the base64 string form that ToJson writes for this field.
                    byte[] motion_typesValue = JsonSerializer.Deserialize<byte[]>(motion_typesElement.GetRawText());
                    msg.Motion_types = motion_typesValue;
                    msg.IsValid.Motion_types = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement tool_numberElement;
            if (root.TryGetProperty("tool_number", out tool_numberElement))
            {
                try
                {
                    // Example: 12 gives Tool_number 12, while 3000000000 exceeds int range and
                    // leaves the field unset.
                    int tool_numberValue = JsonSerializer.Deserialize<int>(tool_numberElement.GetRawText());
                    msg.Tool_number = tool_numberValue;
                    msg.IsValid.Tool_number = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement tool_nameElement;
            if (root.TryGetProperty("tool_name", out tool_nameElement))
            {
                try
                {
                    // Only a JSON string converts, so a number here throws and the name stays
                    // unset. A JSON null gives null, which the check below skips.
                    string tool_nameValue = JsonSerializer.Deserialize<string>(tool_nameElement.GetRawText());
                    if (tool_nameValue != null)
                    {
                        msg.Tool_name = tool_nameValue;
                        msg.IsValid.Tool_name = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement tool_diameterElement;
            if (root.TryGetProperty("tool_diameter", out tool_diameterElement))
            {
                try
                {
                    // Integers convert too, so "tool_diameter": 6 reads as 6.0.
                    double tool_diameterValue = JsonSerializer.Deserialize<double>(tool_diameterElement.GetRawText());
                    msg.Tool_diameter = tool_diameterValue;
                    msg.IsValid.Tool_diameter = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement tool_lengthElement;
            if (root.TryGetProperty("tool_length", out tool_lengthElement))
            {
                try
                {
                    double tool_lengthValue = JsonSerializer.Deserialize<double>(tool_lengthElement.GetRawText());
                    msg.Tool_length = tool_lengthValue;
                    msg.IsValid.Tool_length = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement total_lengthElement;
            if (root.TryGetProperty("total_length", out total_lengthElement))
            {
                try
                {
                    double total_lengthValue = JsonSerializer.Deserialize<double>(total_lengthElement.GetRawText());
                    msg.Total_length = total_lengthValue;
                    msg.IsValid.Total_length = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement estimated_timeElement;
            if (root.TryGetProperty("estimated_time", out estimated_timeElement))
            {
                try
                {
                    double estimated_timeValue = JsonSerializer.Deserialize<double>(estimated_timeElement.GetRawText());
                    msg.Estimated_time = estimated_timeValue;
                    msg.IsValid.Estimated_time = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement is_closed_pathElement;
            if (root.TryGetProperty("is_closed_path", out is_closed_pathElement))
            {
                try
                {
                    // Only the literals true and false convert; 0, 1 or "true" throw and leave the
                    // field unset.
                    bool is_closed_pathValue = JsonSerializer.Deserialize<bool>(is_closed_pathElement.GetRawText());
                    msg.Is_closed_path = is_closed_pathValue;
                    msg.IsValid.Is_closed_path = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement point_countElement;
            if (root.TryGetProperty("point_count", out point_countElement))
            {
                try
                {
                    uint point_countValue = JsonSerializer.Deserialize<uint>(point_countElement.GetRawText());
                    msg.Point_count = point_countValue;
                    msg.IsValid.Point_count = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement color_rElement;
            if (root.TryGetProperty("color_r", out color_rElement))
            {
                try
                {
                    // Example: 0.1 is stored as the nearest float value, not as the exact decimal.
                    float color_rValue = JsonSerializer.Deserialize<float>(color_rElement.GetRawText());
                    msg.Color_r = color_rValue;
                    msg.IsValid.Color_r = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement color_gElement;
            if (root.TryGetProperty("color_g", out color_gElement))
            {
                try
                {
                    float color_gValue = JsonSerializer.Deserialize<float>(color_gElement.GetRawText());
                    msg.Color_g = color_gValue;
                    msg.IsValid.Color_g = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement color_bElement;
            if (root.TryGetProperty("color_b", out color_bElement))
            {
                try
                {
                    float color_bValue = JsonSerializer.Deserialize<float>(color_bElement.GetRawText());
                    msg.Color_b = color_bValue;
                    msg.IsValid.Color_b = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement color_alphaElement;
            if (root.TryGetProperty("color_alpha", out color_alphaElement))
            {
                try
                {
                    float color_alphaValue = JsonSerializer.Deserialize<float>(color_alphaElement.GetRawText());
                    msg.Color_alpha = color_alphaValue;
                    msg.IsValid.Color_alpha = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement line_widthElement;
            if (root.TryGetProperty("line_width", out line_widthElement))
            {
                try
                {
                    float line_widthValue = JsonSerializer.Deserialize<float>(line_widthElement.GetRawText());
                    msg.Line_width = line_widthValue;
                    msg.IsValid.Line_width = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement deviationsElement;
            if (root.TryGetProperty("deviations", out deviationsElement))
            {
                try
                {
                    List<double> deviationsValue = JsonSerializer.Deserialize<List<double>>(deviationsElement.GetRawText());
                    if (deviationsValue != null)
                    {
                        msg.Deviations = deviationsValue;
                        msg.IsValid.Deviations = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement accelerationsElement;
            if (root.TryGetProperty("accelerations", out accelerationsElement))
            {
                try
                {
                    List<double> accelerationsValue = JsonSerializer.Deserialize<List<double>>(accelerationsElement.GetRawText());
                    if (accelerationsValue != null)
                    {
                        msg.Accelerations = accelerationsValue;
                        msg.IsValid.Accelerations = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement jerksElement;
            if (root.TryGetProperty("jerks", out jerksElement))
            {
                try
                {
                    List<double> jerksValue = JsonSerializer.Deserialize<List<double>>(jerksElement.GetRawText());
                    if (jerksValue != null)
                    {
                        msg.Jerks = jerksValue;
                        msg.IsValid.Jerks = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement program_nameElement;
            if (root.TryGetProperty("program_name", out program_nameElement))
            {
                try
                {
                    string program_nameValue = JsonSerializer.Deserialize<string>(program_nameElement.GetRawText());
                    if (program_nameValue != null)
                    {
                        msg.Program_name = program_nameValue;
                        msg.IsValid.Program_name = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement block_numberElement;
            if (root.TryGetProperty("block_number", out block_numberElement))
            {
                try
                {
                    int block_numberValue = JsonSerializer.Deserialize<int>(block_numberElement.GetRawText());
                    msg.Block_number = block_numberValue;
                    msg.IsValid.Block_number = true;
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement commentElement;
            if (root.TryGetProperty("comment", out commentElement))
            {
                try
                {
                    string commentValue = JsonSerializer.Deserialize<string>(commentElement.GetRawText());
                    if (commentValue != null)
                    {
                        msg.Comment = commentValue;
                        msg.IsValid.Comment = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement point_timestampsElement;
            if (root.TryGetProperty("point_timestamps", out point_timestampsElement))
            {
                try
                {
                    // Example: [0, 18446744073709551615] converts, while a list with one negative
                    // entry fails as a whole.
                    List<ulong> point_timestampsValue = JsonSerializer.Deserialize<List<ulong>>(point_timestampsElement.GetRawText());
                    if (point_timestampsValue != null)
                    {
                        msg.Point_timestamps = point_timestampsValue;
                        msg.IsValid.Point_timestamps = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement metadata_keysElement;
            if (root.TryGetProperty("metadata_keys", out metadata_keysElement))
            {
                try
                {
                    // Every entry must be a string or null. A numeric entry throws and drops the
                    // list, while a null entry is kept as a null string.
                    List<string> metadata_keysValue = JsonSerializer.Deserialize<List<string>>(metadata_keysElement.GetRawText());
                    if (metadata_keysValue != null)
                    {
                        msg.Metadata_keys = metadata_keysValue;
                        msg.IsValid.Metadata_keys = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            JsonElement metadata_valuesElement;
            if (root.TryGetProperty("metadata_values", out metadata_valuesElement))
            {
                try
                {
                    List<string> metadata_valuesValue = JsonSerializer.Deserialize<List<string>>(metadata_valuesElement.GetRawText());
                    if (metadata_valuesValue != null)
                    {
                        msg.Metadata_values = metadata_valuesValue;
                        msg.IsValid.Metadata_values = true;
                    }
                }
                catch (System.Text.Json.JsonException) { }
            }
            // The message is returned even when no key matched, so {} yields a message on which no
            // setter has run.
            return msg;
        }

        /// <summary>
        /// The payload is the UTF-8 bytes of ToJson, which matches the JSON encoding declared
        /// below.
        /// </summary>
        public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());

        public static PathData FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

        /// <summary>
        /// These static values describe the message type rather than an instance: its name, device
        /// route scope, encoding, publish direction, QoS and retain setting.
        /// </summary>
        public static string DorronoMessageName => "path_data";
        public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
        /// <summary>
        /// Must stay consistent with the payload methods above, which always produce and expect
        /// JSON text.
        /// </summary>
        public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
        public static string DorronoDirection => "publish";
        /// <summary>
        /// QoS 0 and retain false are fixed values; nothing in this class varies them per message.
        /// </summary>
        public static uint DorronoQos => 0;
        public static bool DorronoRetain => false;
    }
}
