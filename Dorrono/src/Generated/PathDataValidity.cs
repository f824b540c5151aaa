using System.Buffers.Binary;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Dorrono.Generated;

namespace Dorrono.Generated
{
    #nullable enable

    /// <summary>
    ///  Flags indicating which path data arrays are valid for this path point.
    /// </summary>
    public sealed class PathDataValidity
    {
        /// <summary>
        ///  Path header validity
        /// </summary>
        [JsonPropertyName("header")]
        public bool Header { get; internal set; }

        /// <summary>
        ///  Path type validity
        /// </summary>
        [JsonPropertyName("path_type")]
        public bool Path_type { get; internal set; }

        /// <summary>
        ///  X coordinates validity
        /// </summary>
        [JsonPropertyName("x_coordinates")]
        public bool X_coordinates { get; internal set; }

        /// <summary>
        ///  Y coordinates validity
        /// </summary>
        [JsonPropertyName("y_coordinates")]
        public bool Y_coordinates { get; internal set; }

        /// <summary>
        ///  Z coordinates validity
        /// </summary>
        [JsonPropertyName("z_coordinates")]
        public bool Z_coordinates { get; internal set; }

        /// <summary>
        ///  A coordinates validity
        /// </summary>
        [JsonPropertyName("a_coordinates")]
        public bool A_coordinates { get; internal set; }

        /// <summary>
        ///  B coordinates validity
        /// </summary>
        [JsonPropertyName("b_coordinates")]
        public bool B_coordinates { get; internal set; }

        /// <summary>
        ///  C coordinates validity
        /// </summary>
        [JsonPropertyName("c_coordinates")]
        public bool C_coordinates { get; internal set; }

        /// <summary>
        ///  Feed rates validity
        /// </summary>
        [JsonPropertyName("feed_rates")]
        public bool Feed_rates { get; internal set; }

        /// <summary>
        ///  Spindle speeds validity
        /// </summary>
        [JsonPropertyName("spindle_speeds")]
        public bool Spindle_speeds { get; internal set; }

        /// <summary>
        ///  Motion types validity
        /// </summary>
        [JsonPropertyName("motion_types")]
        public bool Motion_types { get; internal set; }

        /// <summary>
        ///  Tool number validity
        /// </summary>
        [JsonPropertyName("tool_number")]
        public bool Tool_number { get; internal set; }

        /// <summary>
        ///  Tool name validity
        /// </summary>
        [JsonPropertyName("tool_name")]
        public bool Tool_name { get; internal set; }

        /// <summary>
        ///  Tool diameter validity
        /// </summary>
        [JsonPropertyName("tool_diameter")]
        public bool Tool_diameter { get; internal set; }

        /// <summary>
        ///  Tool length validity
        /// </summary>
        [JsonPropertyName("tool_length")]
        public bool Tool_length { get; internal set; }

        /// <summary>
        ///  Total path length validity
        /// </summary>
        [JsonPropertyName("total_length")]
        public bool Total_length { get; internal set; }

        /// <summary>
        ///  Estimated time validity
        /// </summary>
        [JsonPropertyName("estimated_time")]
        public bool Estimated_time { get; internal set; }

        /// <summary>
        ///  Is closed path validity
        /// </summary>
        [JsonPropertyName("is_closed_path")]
        public bool Is_closed_path { get; internal set; }

        /// <summary>
        ///  Point count validity
        /// </summary>
        [JsonPropertyName("point_count")]
        public bool Point_count { get; internal set; }

        /// <summary>
        ///  Color red component validity
        /// </summary>
        [JsonPropertyName("color_r")]
        public bool Color_r { get; internal set; }

        /// <summary>
        ///  Color green component validity
        /// </summary>
        [JsonPropertyName("color_g")]
        public bool Color_g { get; internal set; }

        /// <summary>
        ///  Color blue component validity
        /// </summary>
        [JsonPropertyName("color_b")]
        public bool Color_b { get; internal set; }

        /// <summary>
        ///  Color alpha component validity
        /// </summary>
        [JsonPropertyName("color_alpha")]
        public bool Color_alpha { get; internal set; }

        /// <summary>
        ///  Line width validity
        /// </summary>
        [JsonPropertyName("line_width")]
        public bool Line_width { get; internal set; }

        /// <summary>
        ///  Deviations array validity
        /// </summary>
        [JsonPropertyName("deviations")]
        public bool Deviations { get; internal set; }

        /// <summary>
        ///  Accelerations array validity
        /// </summary>
        [JsonPropertyName("accelerations")]
        public bool Accelerations { get; internal set; }

        /// <summary>
        ///  Jerks array validity
        /// </summary>
        [JsonPropertyName("jerks")]
        public bool Jerks { get; internal set; }

        /// <summary>
        ///  Program name validity
        /// </summary>
        [JsonPropertyName("program_name")]
        public bool Program_name { get; internal set; }

        /// <summary>
        ///  Block number validity
        /// </summary>
        [JsonPropertyName("block_number")]
        public bool Block_number { get; internal set; }

        /// <summary>
        ///  Comment validity
        /// </summary>
        [JsonPropertyName("comment")]
        public bool Comment { get; internal set; }

        /// <summary>
        ///  Point timestamps array validity
        /// </summary>
        [JsonPropertyName("point_timestamps")]
        public bool Point_timestamps { get; internal set; }

        /// <summary>
        ///  Metadata keys array validity
        /// </summary>
        [JsonPropertyName("metadata_keys")]
        public bool Metadata_keys { get; internal set; }

        /// <summary>
        ///  Metadata values array validity
        /// </summary>
        [JsonPropertyName("metadata_values")]
        public bool Metadata_values { get; internal set; }
    }
}
