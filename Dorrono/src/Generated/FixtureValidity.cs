/*
 * Defines ten presence flags, one per fixture field, each bound to its JSON key through
 * JsonPropertyName. Only code in the same assembly can set them, because the setters are internal.
 */
namespace Dorrono.Generated;

#pragma warning disable CS8618, CS0169, CS8603

using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// All flags start false, so a new instance reports every field absent.
/// </summary>
public sealed class FixtureValidity
{
	[JsonPropertyName("id")]
	public bool Id { get; internal set; }

	[JsonPropertyName("stock_ids")]
	public bool Stock_ids { get; internal set; }

	[JsonPropertyName("fixture_type")]
	public bool Fixture_type { get; internal set; }

	[JsonPropertyName("aabb")]
	public bool Aabb { get; internal set; }

	[JsonPropertyName("trans_worktable_fixture")]
	public bool Trans_worktable_fixture { get; internal set; }

	[JsonPropertyName("geom_size")]
	public bool Geom_size { get; internal set; }

	[JsonPropertyName("sku_code")]
	public bool Sku_code { get; internal set; }

	[JsonPropertyName("points")]
	public bool Points { get; internal set; }

	[JsonPropertyName("model_id")]
	public bool Model_id { get; internal set; }

	[JsonPropertyName("pose_source")]
	public bool Pose_source { get; internal set; }
}
