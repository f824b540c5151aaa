/*
 * Holds an in-memory list of tool slots, each a JSON object string or null. The list is seeded
 * from a tool-library.mock.json array in the application's Mocks folder at construction and again
 * on Reset. Get and Set address slots by index, and a Get for slot 0 returns all slots as one JSON
 * array instead of a single entry. A single lock guards the list.
 */
using System.Text.Json;

namespace DORRONO.Embedded.Mocks.Runtime;

/// <summary>In-process state for the local ToolMagazine mock.</summary>
internal sealed class MockToolMagazine
{
    private readonly List<string?> _slots;
    private readonly object _gate = new();
    /// <summary>
    /// Only indexes 0 to 63 are accepted; outside that range Get returns null and Set throws.
    /// </summary>
    internal const int MaximumSlotCount = 64;

    public MockToolMagazine()
    {
        _slots = LoadInitialSlots();
    }

    public string? Get(int index)
    {
        if (index is < 0 or >= MaximumSlotCount)
        {
            return null;
        }

        lock (_gate)
        {
            // Index 0 is a read-all request that serializes every slot together, with empty slots
            // written as {}.
            if (index == 0)
            {
                return SerializeAllSlots();
            }

            // Slots beyond the loaded or set count read as null rather than throwing.
            return index < _slots.Count ? _slots[index] : null;
        }
    }

    public void Set(int index, string infoJson)
    {
        if (index is < 0 or >= MaximumSlotCount)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, $"Tool slot must be between 0 and {MaximumSlotCount - 1}.");
        }

        // Malformed JSON throws while parsing, and a non-object root such as an array or number
        // throws below, so slots hold only objects or null.
        using var document = JsonDocument.Parse(infoJson);
        if (document.RootElement.ValueKind != JsonValueKind.Object)
        {
            throw new ArgumentException("Tool info must be a JSON object.", nameof(infoJson));
        }

        lock (_gate)
        {
            // Setting index 10 when 4 slots exist first pads slots 4 to 9 with null.
            while (_slots.Count <= index)
            {
                _slots.Add(null);
            }

            _slots[index] = document.RootElement.GetRawText();
        }
    }

    public void Reset()
    {
        // The file is read before the lock is taken, so a missing or invalid file throws and
        // leaves the current slots untouched.
        var initial = LoadInitialSlots();
        lock (_gate)
        {
            _slots.Clear();
            _slots.AddRange(initial);
        }
    }

    private string SerializeAllSlots()
    {
        var values = new object[_slots.Count];
        for (var index = 0; index < _slots.Count; index++)
        {
            var item = _slots[index];
            values[index] = item is null
                ? new Dictionary<string, object?>()
                : JsonSerializer.Deserialize<JsonElement>(item)!;
        }

        return JsonSerializer.Serialize(values);
    }

    private static List<string?> LoadInitialSlots()
    {
        var path = Path.Combine(AppContext.BaseDirectory, "Mocks", "tool-library.mock.json");
        using var stream = File.OpenRead(path);
        using var document = JsonDocument.Parse(stream);
        if (document.RootElement.ValueKind != JsonValueKind.Array)
        {
            throw new InvalidOperationException("Mock tool library must be a JSON array.");
        }

        // Entries that are not objects, or are empty objects, load as null, so array positions
        // stay aligned with slot indexes.
        return document.RootElement.EnumerateArray()
            .Select(element => element.ValueKind == JsonValueKind.Object && element.EnumerateObject().Any()
                ? element.GetRawText()
                : null)
            .ToList();
    }
}
