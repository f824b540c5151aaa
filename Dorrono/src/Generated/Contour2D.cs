/*
 * Wraps a list of Point values with a presence flag and converts it to and from JSON, handing each
 * element to Point's own ToDictionary and FromJson. FromJson accepts the list only when every
 * element parses, so the flag stays false on any element failure.
 */
namespace Dorrono.Generated;

#pragma warning disable CS8618, CS0169, CS8603

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

public sealed class Contour2DValidity
{
	[JsonPropertyName("points")]
	public bool Points { get; internal set; }
}

public sealed class Contour2D : IDorronoJsonPayload<Contour2D>
{
	[JsonPropertyName("points")]
	public List<Point> Points
	{
		get
		{
			if (!IsValid.Points)
				throw new InvalidOperationException("Contour2D.Points is not present in this payload");
			return _Points;
		}
		set
		{
			_Points = value;
			// The list is stored by reference, so later changes by the caller show up in
			// ToDictionary; assigning null clears the flag.
			IsValid.Points = value != null;
		}
	}

	private List<Point> _Points;

	[JsonPropertyName("is_valid")]
	public Contour2DValidity IsValid { get; } = new Contour2DValidity();

	public Dictionary<string, object> ToDictionary()
	{
		var dict = new Dictionary<string, object>();

		if (IsValid.Points && Points != null)
		{
			var list = new List<object>();
			foreach (var item in Points)
				list.Add(item.ToDictionary());
			dict["points"] = list;
		}

		return dict;
	}

	public string ToJson() => JsonSerializer.Serialize(ToDictionary());

	public static Contour2D? FromJson(string json)
	{
		using var doc = JsonDocument.Parse(json);
		var root = doc.RootElement;
		if (root.ValueKind != JsonValueKind.Object)
			return null;

		var result = new Contour2D();

		// A missing key or a non-array value such as "points":{} leaves Points absent; an empty
		// array gives a present, empty list that serializes as [].
		if (root.TryGetProperty("points", out var pointsElement) && pointsElement.ValueKind == JsonValueKind.Array)
		{
			var list = new List<Point>();
			var ok = true;
			foreach (var el in pointsElement.EnumerateArray())
			{
				var item = Point.FromJson(el.GetRawText());
				// One element for which Point.FromJson returns null discards the whole list rather
				// than keeping the elements parsed before it.
				if (item == null) { ok = false; break; }
				list.Add(item);
			}
			if (ok)
			{
				result.Points = list;
				result.IsValid.Points = true;
			}
		}

		return result;
	}

	public byte[] ToDorronoPayloadBytes() => Encoding.UTF8.GetBytes(ToJson());
	public static Contour2D? FromDorronoPayloadBytes(byte[] payload) => FromJson(Encoding.UTF8.GetString(payload));
}
