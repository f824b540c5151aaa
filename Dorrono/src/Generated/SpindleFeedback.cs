/*
 * Carries one spindle feedback reading: a RosHeader, six double readings, a uint mode and a raw
 * byte array, each guarded by a flag in SpindleFeedbackValidity. It follows the same pattern as
 * AABB3D. Setters update flags, getters throw on absent fields, ToJson serializes only present
 * fields through a dictionary, and FromJson fills fields one key at a time. The static members at
 * the end supply the topic name, route scope, encoding, direction, QoS and retain setting that
 * IDorronoTopicMessage asks for.
 */
namespace Dorrono.Generated;

#pragma warning disable CS8618, CS0169, CS8603

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

public sealed class SpindleFeedback : IDorronoJsonPayload<SpindleFeedback>, IDorronoTopicMessage<SpindleFeedback>
{
	[JsonPropertyName("header")]
	public RosHeader Header
	{
		get
		{
			// Reading an absent field throws InvalidOperationException, so test IsValid first, as
			// ToDictionary does.
			if (!IsValid.Header)
				throw new InvalidOperationException("SpindleFeedback.Header is not present in this payload");
			return _Header;
		}
		set
		{
			_Header = value;
			// Null clears the flag, and a non-null header is stored by reference, not copied.
			IsValid.Header = value != null;
		}
	}

	private RosHeader _Header;

	[JsonPropertyName("actual_speed_rpm")]
	public double? Actual_speed_rpm
	{
		get
		{
			if (!IsValid.Actual_speed_rpm)
				throw new InvalidOperationException("SpindleFeedback.Actual_speed_rpm is not present in this payload");
			return _Actual_speed_rpm;
		}
		set
		{
			_Actual_speed_rpm = value;
			IsValid.Actual_speed_rpm = value.HasValue;
		}
	}

	private double? _Actual_speed_rpm;

	[JsonPropertyName("actual_current")]
	public double? Actual_current
	{
		get
		{
			if (!IsValid.Actual_current)
				throw new InvalidOperationException("SpindleFeedback.Actual_current is not present in this payload");
			return _Actual_current;
		}
		set
		{
			_Actual_current = value;
			IsValid.Actual_current = value.HasValue;
		}
	}

	private double? _Actual_current;

	[JsonPropertyName("target_speed_rpm")]
	public double? Target_speed_rpm
	{
		get
		{
			if (!IsValid.Target_speed_rpm)
				throw new InvalidOperationException("SpindleFeedback.Target_speed_rpm is not present in this payload");
			return _Target_speed_rpm;
		}
		set
		{
			_Target_speed_rpm = value;
			IsValid.Target_speed_rpm = value.HasValue;
		}
	}

	private double? _Target_speed_rpm;

	[JsonPropertyName("target_current")]
	public double? Target_current
	{
		get
		{
			if (!IsValid.Target_current)
				throw new InvalidOperationException("SpindleFeedback.Target_current is not present in this payload");
			return _Target_current;
		}
		set
		{
			_Target_current = value;
			IsValid.Target_current = value.HasValue;
		}
	}

	private double? _Target_current;

	[JsonPropertyName("angle")]
	public double? Angle
	{
		get
		{
			if (!IsValid.Angle)
				throw new InvalidOperationException("SpindleFeedback.Angle is not present in this payload");
			return _Angle;
		}
		set
		{
			_Angle = value;
			IsValid.Angle = value.HasValue;
		}
	}

	private double? _Angle;

	[JsonPropertyName("temperature")]
	public double? Temperature
	{
		get
		{
			if (!IsValid.Temperature)
				throw new InvalidOperationException("SpindleFeedback.Temperature is not present in this payload");
			return _Temperature;
		}
		set
		{
			_Temperature = value;
			IsValid.Temperature = value.HasValue;
		}
	}

	private double? _Temperature;

	[JsonPropertyName("mode")]
	public uint? Mode
	{
		get
		{
			if (!IsValid.Mode)
				throw new InvalidOperationException("SpindleFeedback.Mode is not present in this payload");
			return _Mode;
		}
		set
		{
			_Mode = value;
			IsValid.Mode = value.HasValue;
		}
	}

	private uint? _Mode;

	[JsonPropertyName("debug")]
	public byte[] Debug
	{
		get
		{
			if (!IsValid.Debug)
				throw new InvalidOperationException("SpindleFeedback.Debug is not present in this payload");
			return _Debug;
		}
		set
		{
			_Debug = value;
			// A null array clears the flag, but an empty array still counts as present.
			IsValid.Debug = value != null;
		}
	}

	private byte[] _Debug;

	/// <summary>
	/// Exposed under the name is_valid, but ToJson never writes it, because ToJson serializes only
	/// the dictionary.
	/// </summary>
	[JsonPropertyName("is_valid")]
	public SpindleFeedbackValidity IsValid { get; } = new SpindleFeedbackValidity();

	public Dictionary<string, object> ToDictionary()
	{
		var dict = new Dictionary<string, object>();

		// The header is nested as the dictionary from RosHeader.ToDictionary, so it becomes a JSON
		// object under "header".
		if (IsValid.Header && Header != null)
			dict["header"] = Header.ToDictionary();

		if (IsValid.Actual_speed_rpm)
			dict["actual_speed_rpm"] = Actual_speed_rpm;
		if (IsValid.Actual_current)
			dict["actual_current"] = Actual_current;
		if (IsValid.Target_speed_rpm)
			dict["target_speed_rpm"] = Target_speed_rpm;
		if (IsValid.Target_current)
			dict["target_current"] = Target_current;
		if (IsValid.Angle)
			dict["angle"] = Angle;
		if (IsValid.Temperature)
			dict["temperature"] = Temperature;
		if (IsValid.Mode)
			dict["mode"] = Mode;
		// The serializer writes a byte array as a base64 string, which is the form the byte[] read
		// in FromJson expects back.
		if (IsValid.Debug)
			dict["debug"] = Debug;

		return dict;
	}

	public string ToJson() => JsonSerializer.Serialize(ToDictionary());

	public static SpindleFeedback? FromJson(string json)
	{
		// Malformed JSON throws JsonException, uncaught; a root that is not an object returns
		// null.
		using var doc = JsonDocument.Parse(json);
		var root = doc.RootElement;
		if (root.ValueKind != JsonValueKind.Object)
			return null;

		var result = new SpindleFeedback();

		if (root.TryGetProperty("header", out var headerElement))
		{
			// The header is parsed again from its raw text; if RosHeader.FromJson returns null,
			// the header stays absent and the other fields still load.
			var parsed = RosHeader.FromJson(headerElement.GetRawText());
			if (parsed != null)
			{
				result.Header = parsed;
				result.IsValid.Header = true;
			}
		}

		if (root.TryGetProperty("actual_speed_rpm", out var actual_speed_rpmElement))
		{
			try
			{
				// A string, null or boolean here throws JsonException, which is swallowed so only
				// this field stays absent. For example, "actual_speed_rpm":"1200" is dropped,
				// while "actual_speed_rpm":1200 gives 1200.0.
				var value = JsonSerializer.Deserialize<double>(actual_speed_rpmElement.GetRawText());
				result.Actual_speed_rpm = value;
				result.IsValid.Actual_speed_rpm = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("actual_current", out var actual_currentElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<double>(actual_currentElement.GetRawText());
				result.Actual_current = value;
				result.IsValid.Actual_current = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("target_speed_rpm", out var target_speed_rpmElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<double>(target_speed_rpmElement.GetRawText());
				result.Target_speed_rpm = value;
				result.IsValid.Target_speed_rpm = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("target_current", out var target_currentElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<double>(target_currentElement.GetRawText());
				result.Target_current = value;
				result.IsValid.Target_current = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("angle", out var angleElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<double>(angleElement.GetRawText());
				result.Angle = value;
				result.IsValid.Angle = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("temperature", out var temperatureElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<double>(temperatureElement.GetRawText());
				result.Temperature = value;
				result.IsValid.Temperature = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("mode", out var modeElement))
		{
			try
			{
				// A negative, fractional or out-of-range number fails the uint conversion; for
				// example, "mode":-1 or "mode":2.5 leaves Mode absent.
				var value = JsonSerializer.Deserialize<uint>(modeElement.GetRawText());
				result.Mode = value;
				result.IsValid.Mode = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("debug", out var debugElement))
		{
			try
			{
				// The value must be a base64 JSON string; an array of numbers such as [1,2] fails
				// and leaves Debug absent.
				var value = JsonSerializer.Deserialize<byte[]>(debugElement.GetRawText());
				result.Debug = value;
				result.IsValid.Debug = true;
			}
			catch (JsonException)
			{
			}
		}

		return result;
	}

	/// <summary>
	/// Encodes the ToJson text as UTF-8, and FromDorronoPayloadBytes decodes it with UTF-8 before
	/// parsing.
	/// </summary>
	public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());
	public static SpindleFeedback? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));

	/// <summary>
	/// This is static metadata for IDorronoTopicMessage. The name and device scope repeat the
	/// literals that SpindleFeedbackPubSub passes, so a change here must be mirrored there. QoS 0
	/// and retain false are fixed for this type.
	/// </summary>
	public static string DorronoMessageName => "spindle_feedback";
	public static dorrono_topic_route_scope_t DorronoRouteScope => dorrono_topic_route_scope_t.DORRONO_TOPIC_ROUTE_SCOPE_DEVICE;
	public static dorrono_encoding_t DorronoEncoding => dorrono_encoding_t.DORRONO_ENCODING_JSON;
	public static string DorronoDirection => "publish";
	public static uint DorronoQos => 0;
	public static bool DorronoRetain => false;
}
