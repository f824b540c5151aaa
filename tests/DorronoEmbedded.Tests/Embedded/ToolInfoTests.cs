/*
 * Reads a tool slot of the connected mock magazine, writes new JSON into it and reads it back,
 * checking that the stored description changed. A JSON array is well-formed but is expected to be
 * refused by the device with InvalidOperationException.
 */
using System.Text.Json;
using DORRONO.Embedded.Services;
using Xunit;

namespace DorronoEmbedded.Tests.Embedded;

/// <summary>
/// Tool slots read and written through the tool-info service against the mock device's magazine.
/// </summary>
public sealed class ToolInfoTests
{
    [Fact]
    public async Task SetToolInfo_ThenGet_ReturnsTheWrittenSlot()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();
        var toolInfo = container.Get<IToolInfoService>();
        // Slot 1 must already hold info without a business error, so that the before and after
        // texts can be compared.
        var before = await toolInfo.GetToolInfoAsync(1);
        var written = """{"number":1,"description":"Ball end mill 1 mm","diameter":1.0,"length":30.0}""";

        await toolInfo.SetToolInfoAsync(1, written);
        var after = await toolInfo.GetToolInfoAsync(1);

        Assert.False(before.IsMissing);
        Assert.False(before.HasBusinessError);
        using var document = JsonDocument.Parse(after.InfoJson!);
        Assert.Equal("Ball end mill 1 mm", document.RootElement.GetProperty("description").GetString());
        Assert.NotEqual(before.InfoJson, after.InfoJson);
    }

    [Fact]
    public async Task SetToolInfo_DeviceRefusesTheInfo_Throws()
    {
        await using var container = await MockDeviceContainer.ConnectedAsync();

        await Assert.ThrowsAsync<InvalidOperationException>(
            () => container.Get<IToolInfoService>().SetToolInfoAsync(1, "[1,2,3]"));
    }
}
