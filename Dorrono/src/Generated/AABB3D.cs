/*
 * Holds an axis-aligned box's six float bounds, each paired with a presence flag in
 * AABB3DValidity, and converts the box to and from JSON text or UTF-8 bytes. Setting a bound
 * updates its flag, and reading an absent bound throws. ToJson builds a dictionary of only the
 * present bounds and serializes it. FromJson reads each known key on its own, so a bad or missing
 * key leaves just that flag false.
 */
namespace Dorrono.Generated;

#pragma warning disable CS8618, CS0169, CS8603

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// There is one flag per bound, and it is true only while the matching AABB3D property holds a
/// value; the internal setters keep code outside the assembly from changing them.
/// </summary>
public sealed class AABB3DValidity
{
	[JsonPropertyName("minx")]
	public bool Minx { get; internal set; }

	[JsonPropertyName("miny")]
	public bool Miny { get; internal set; }

	[JsonPropertyName("minz")]
	public bool Minz { get; internal set; }

	[JsonPropertyName("maxx")]
	public bool Maxx { get; internal set; }

	[JsonPropertyName("maxy")]
	public bool Maxy { get; internal set; }

	[JsonPropertyName("maxz")]
	public bool Maxz { get; internal set; }
}

public sealed class AABB3D : IDorronoJsonPayload<AABB3D>
{
	[JsonPropertyName("minx")]
	public float? Minx
	{
		get
		{
			// An absent bound is reported by throwing rather than by returning null, so check
			// IsValid.Minx first when the field may be missing; the five other bounds use the same
			// guard.
			if (!IsValid.Minx)
				throw new InvalidOperationException("AABB3D.Minx is not present in this payload");
			return _Minx;
		}
		set
		{
			_Minx = value;
			// Assigning null clears the flag, so Minx = null makes the bound absent again and
			// drops it from ToDictionary.
			IsValid.Minx = value.HasValue;
		}
	}

	private float? _Minx;

	[JsonPropertyName("miny")]
	public float? Miny
	{
		get
		{
			if (!IsValid.Miny)
				throw new InvalidOperationException("AABB3D.Miny is not present in this payload");
			return _Miny;
		}
		set
		{
			_Miny = value;
			IsValid.Miny = value.HasValue;
		}
	}

	private float? _Miny;

	[JsonPropertyName("minz")]
	public float? Minz
	{
		get
		{
			if (!IsValid.Minz)
				throw new InvalidOperationException("AABB3D.Minz is not present in this payload");
			return _Minz;
		}
		set
		{
			_Minz = value;
			IsValid.Minz = value.HasValue;
		}
	}

	private float? _Minz;

	[JsonPropertyName("maxx")]
	public float? Maxx
	{
		get
		{
			if (!IsValid.Maxx)
				throw new InvalidOperationException("AABB3D.Maxx is not present in this payload");
			return _Maxx;
		}
		set
		{
			_Maxx = value;
			IsValid.Maxx = value.HasValue;
		}
	}

	private float? _Maxx;

	[JsonPropertyName("maxy")]
	public float? Maxy
	{
		get
		{
			if (!IsValid.Maxy)
				throw new InvalidOperationException("AABB3D.Maxy is not present in this payload");
			return _Maxy;
		}
		set
		{
			_Maxy = value;
			IsValid.Maxy = value.HasValue;
		}
	}

	private float? _Maxy;

	[JsonPropertyName("maxz")]
	public float? Maxz
	{
		get
		{
			if (!IsValid.Maxz)
				throw new InvalidOperationException("AABB3D.Maxz is not present in this payload");
			return _Maxz;
		}
		set
		{
			_Maxz = value;
			IsValid.Maxz = value.HasValue;
		}
	}

	private float? _Maxz;

	[JsonPropertyName("is_valid")]
	public AABB3DValidity IsValid { get; } = new AABB3DValidity();

	public Dictionary<string, object> ToDictionary()
	{
		var dict = new Dictionary<string, object>();

		// Only present bounds become keys, so the throwing getters are never reached for absent
		// ones and a box with no bounds serializes as {}.
		if (IsValid.Minx)
			dict["minx"] = Minx;
		if (IsValid.Miny)
			dict["miny"] = Miny;
		if (IsValid.Minz)
			dict["minz"] = Minz;
		if (IsValid.Maxx)
			dict["maxx"] = Maxx;
		if (IsValid.Maxy)
			dict["maxy"] = Maxy;
		if (IsValid.Maxz)
			dict["maxz"] = Maxz;

		return dict;
	}

	public string ToJson() => JsonSerializer.Serialize(ToDictionary());

	public static AABB3D? FromJson(string json)
	{
		// Malformed JSON throws JsonException from here, uncaught; valid JSON whose root is not an
		// object, such as [1], returns null instead.
		using var doc = JsonDocument.Parse(json);
		var root = doc.RootElement;
		if (root.ValueKind != JsonValueKind.Object)
			return null;

		var result = new AABB3D();

		// Key lookup is exact and case-sensitive. For example, {"minx":1,"maxx":"a"} yields Minx
		// 1, while the string fails the float conversion, the exception is swallowed and Maxx
		// stays absent; ToJson then gives {"minx":1}.
		if (root.TryGetProperty("minx", out var minxElement))
		{
			try
			{
				// A JSON null also throws here for a float, so it counts as absent.
				var value = JsonSerializer.Deserialize<float>(minxElement.GetRawText());
				result.Minx = value;
				result.IsValid.Minx = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("miny", out var minyElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<float>(minyElement.GetRawText());
				result.Miny = value;
				result.IsValid.Miny = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("minz", out var minzElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<float>(minzElement.GetRawText());
				result.Minz = value;
				result.IsValid.Minz = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("maxx", out var maxxElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<float>(maxxElement.GetRawText());
				result.Maxx = value;
				result.IsValid.Maxx = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("maxy", out var maxyElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<float>(maxyElement.GetRawText());
				result.Maxy = value;
				result.IsValid.Maxy = true;
			}
			catch (JsonException)
			{
			}
		}

		if (root.TryGetProperty("maxz", out var maxzElement))
		{
			try
			{
				var value = JsonSerializer.Deserialize<float>(maxzElement.GetRawText());
				result.Maxz = value;
				result.IsValid.Maxz = true;
			}
			catch (JsonException)
			{
			}
		}

		return result;
	}

	public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());
	/// <summary>
	/// Decodes the bytes as UTF-8 and parses them; the same null and throw cases as FromJson apply.
	/// </summary>
	public static AABB3D? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}
