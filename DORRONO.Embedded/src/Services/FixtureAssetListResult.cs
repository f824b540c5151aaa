using Dorrono.Generated;

namespace DORRONO.Embedded.Services;

/// <summary>
/// The device's fixture library as listed for the requested SKUs; Fixtures is empty, never null,
/// when the device reports none.
/// </summary>
public sealed record FixtureAssetListResult(
    string? LibraryRoot,
    IReadOnlyList<FixtureSkuAssetStatus> Fixtures);
