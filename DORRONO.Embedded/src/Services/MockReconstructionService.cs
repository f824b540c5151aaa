/*
 * Serves one fixed reconstruction result built from an embedded JSON literal, both as parsed
 * objects and as the raw text. The static MockResult is built once, when the type initializes, by
 * CreateMockResult, which parses the literal, maps each object in "stocks" through MapStock and
 * the Read* helpers, and only counts the "fixtures" entries. StartAsync just logs and echoes the
 * payload back as an accepted command, and GetReconstructionResultAsync hands out the same
 * prebuilt result on every call. Optional members that are missing or of the wrong JSON kind
 * become empty arrays, nulls or zeros, but "stocks", "fixtures", "ret" and each stock's "id" are
 * required by GetProperty.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.Services;

public sealed class MockReconstructionService : IReconstructionService, IRawReconstructionResultProvider
{
    private readonly ILogger<MockReconstructionService> _logger;

    /// <summary>
    /// This text is returned verbatim by RawResultJson, copied into Summary.RawMessage, and parsed
    /// by CreateMockResult. Edits must keep "stocks" and "fixtures" as arrays, "ret" as an integer
    /// and an integer "id" on every stock object, or type initialization throws. Members such as
    /// setup_idx, fixture_type and sku_code are never read by the mapping code.
    /// </summary>
    internal const string RawReconstructionResultJson =
        """
        {
          "fixtures": [
            {
              "aabb": [
                {
                  "maxx": 0.19850000739097595,
                  "maxy": 0.17150001227855682,
                  "maxz": 0.10050000250339508,
                  "minx": 0.1495000123977661,
                  "miny": 0.10050000250339508,
                  "minz": 0.0005000000237487257
                },
                {
                  "maxx": 0.25550001859664917,
                  "maxy": 0.16550001502037048,
                  "maxz": 0.10050000250339508,
                  "minx": 0.14750000834465027,
                  "miny": 0.00950000062584877,
                  "minz": 0.0005000000237487257
                }
              ],
              "fixture_type": 1,
              "geom_size": [
                0.03179299831390381
              ],
              "id": 1,
              "sku_code": "",
              "stock_ids": [
                1
              ],
              "trans_worktable_fixture": {
                "rotation": {
                  "w": 1,
                  "x": 0,
                  "y": 0,
                  "z": 0
                },
                "translation": {
                  "x": 0,
                  "y": 0,
                  "z": 0
                }
              }
            },
            {
              "aabb": [
                {
                  "maxx": 0.15150000154972076,
                  "maxy": 0.16850000619888306,
                  "maxz": 0.101500004529953,
                  "minx": 0.1355000138282776,
                  "miny": 0.12849999964237213,
                  "minz": 0.06650000065565109
                }
              ],
              "fixture_type": 3,
              "geom_size": [],
              "id": 2,
              "sku_code": "",
              "stock_ids": [
                1
              ],
              "trans_worktable_fixture": {
                "rotation": {
                  "w": 1,
                  "x": 0,
                  "y": 0,
                  "z": 0
                },
                "translation": {
                  "x": 0,
                  "y": 0,
                  "z": 0
                }
              }
            },
            {
              "aabb": [
                {
                  "maxx": 0.1445000022649765,
                  "maxy": 0.1665000021457672,
                  "maxz": 0.03350000083446503,
                  "minx": 0.0885000005364418,
                  "miny": 0.13250000774860382,
                  "minz": 0.0005000000237487257
                }
              ],
              "fixture_type": 3,
              "geom_size": [],
              "id": 3,
              "sku_code": "",
              "stock_ids": [
                1
              ],
              "trans_worktable_fixture": {
                "rotation": {
                  "w": 1,
                  "x": 0,
                  "y": 0,
                  "z": 0
                },
                "translation": {
                  "x": 0,
                  "y": 0,
                  "z": 0
                }
              }
            },
            {
              "aabb": [
                {
                  "maxx": 0.3135000169277191,
                  "maxy": 0.09350000321865082,
                  "maxz": 0.029500002041459084,
                  "minx": 0.2305000126361847,
                  "miny": 0.057500001043081284,
                  "minz": 0.0005000000237487257
                }
              ],
              "fixture_type": 3,
              "geom_size": [],
              "id": 4,
              "sku_code": "",
              "stock_ids": [
                1
              ],
              "trans_worktable_fixture": {
                "rotation": {
                  "w": 1,
                  "x": 0,
                  "y": 0,
                  "z": 0
                },
                "translation": {
                  "x": 0,
                  "y": 0,
                  "z": 0
                }
              }
            },
            {
              "aabb": [
                {
                  "maxx": 0.2955000102519989,
                  "maxy": 0.1925000101327896,
                  "maxz": 0.027500001713633537,
                  "minx": 0.25450000166893005,
                  "miny": 0.16250000894069672,
                  "minz": 0.0005000000237487257
                }
              ],
              "fixture_type": 3,
              "geom_size": [],
              "id": 5,
              "sku_code": "",
              "stock_ids": [
                1
              ],
              "trans_worktable_fixture": {
                "rotation": {
                  "w": 1,
                  "x": 0,
                  "y": 0,
                  "z": 0
                },
                "translation": {
                  "x": 0,
                  "y": 0,
                  "z": 0
                }
              }
            }
          ],
          "ret": 0,
          "setup_idx": 1,
          "stocks": [
            {
              "fixture_ids": [
                1,
                2,
                3,
                4,
                5
              ],
              "geom_size": [
                0.08432957530021667,
                0.08401056379079819,
                0.03177245706319809
              ],
              "geom_type": 4,
              "id": 1,
              "sku_code": "",
              "stock_corner_detected": false,
              "trans_worktable_stock": {
                "rotation": {
                  "w": 0.7072932740333587,
                  "x": 0.0007250873884038207,
                  "y": 0.0001379148773080399,
                  "z": -0.7069198538271069
                },
                "translation": {
                  "x": 0.18848639483247548,
                  "y": 0.15838695241527354,
                  "z": 0.09894457716127622
                }
              }
            }
          ]
        }
        """;

    /// <summary>
    /// Because the JSON source is a const, it is available when this initializer runs. A parse or
    /// mapping error here surfaces as a TypeInitializationException on first use of the class.
    /// </summary>
    private static readonly ReconstructionFetchResult MockResult = CreateMockResult();

    public MockReconstructionService(ILogger<MockReconstructionService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Exposes the same const text that the parsed result was built from, so the raw and mapped
    /// views always agree.
    /// </summary>
    public string RawResultJson => RawReconstructionResultJson;

    public Task<SchedulerCommandResult> StartAsync(
        string payloadJson,
        string? commandId = null,
        uint? timeoutMs = null,
        CancellationToken ct = default)
    {
        // The token is checked only once, since the rest of the method completes synchronously.
        ct.ThrowIfCancellationRequested();
        _logger.LogInformation(
            "Mock reconstruction service accepted StartAsync. CommandId={CommandId}, TimeoutMs={TimeoutMs}",
            commandId ?? "<generated>",
            timeoutMs);
        // When commandId is null the result carries "mock-reconstruction". The incoming
        // payloadJson is echoed unchanged in Result, with status 0 and Accepted set.
        return Task.FromResult(new SchedulerCommandResult(
            "start_reconstruction",
            commandId ?? "mock-reconstruction",
            Accepted: true,
            Status: 0U,
            Message: "mock reconstruction started",
            Result: payloadJson,
            HandlerPath: "mock"));
    }

    /// <summary>
    /// setupIndex is ignored, so every index gets the same shared instance.
    /// </summary>
    public Task<ReconstructionFetchResult> GetReconstructionResultAsync(
        uint setupIndex,
        CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return Task.FromResult(MockResult);
    }

    private static ReconstructionFetchResult CreateMockResult()
    {
        // The document is disposed at the end of this method, so every value must be copied out
        // before it returns.
        using var document = JsonDocument.Parse(RawReconstructionResultJson);
        var root = document.RootElement;
        // ToArray forces the LINQ query to run while the document is still alive; leaving it lazy
        // would read a disposed document later. Non-object entries are skipped so that MapStock's
        // GetProperty calls don't throw on them. With the literal, this yields one stock.
        var stocks = root.GetProperty("stocks")
            .EnumerateArray()
            .Where(stock => stock.ValueKind == JsonValueKind.Object)
            .Select(MapStock)
            .ToArray();

        // Both success flags are fixed to true. Ret comes from "ret" (0 here), StocksCount is the
        // mapped count (1) and FixturesCount is the raw array length (5), even though fixtures are
        // never mapped.
        return new ReconstructionFetchResult
        {
            Success = true,
            ResponseSuccess = true,
            Message = "mock reconstruction result",
            Ret = root.GetProperty("ret").GetInt32(),
            Summary = new ReconstructionFetchSummary
            {
                RawMessage = RawReconstructionResultJson,
                StocksCount = stocks.Length,
                FixturesCount = root.GetProperty("fixtures").GetArrayLength(),
            },
            Stocks = stocks,
        };
    }

    /// <summary>
    /// "id" is read strictly and throws if it is absent or not an Int32. The mock carries no point
    /// data, hence the empty payload and zero count. For the literal, GeomSize gets three values
    /// and Transform comes from trans_worktable_stock.
    /// </summary>
    private static ReconstructionFetchStock MapStock(JsonElement stock)
    {
        return new ReconstructionFetchStock
        {
            StockId = stock.GetProperty("id").GetInt32(),
            PointCloudPayload = Array.Empty<byte>(),
            PointCount = 0,
            GeomSize = ReadDoubleArray(stock, "geom_size"),
            Transform = ReadTransform(stock, "trans_worktable_stock"),
        };
    }

    /// <summary>
    /// Returns an empty array when the property is absent or not an array. Non-numeric elements are
    /// dropped rather than zeroed, so [1, "a", 2] yields [1, 2], which is shorter than the source.
    /// </summary>
    private static double[] ReadDoubleArray(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property) ||
            property.ValueKind != JsonValueKind.Array)
        {
            return [];
        }

        return property.EnumerateArray()
            .Where(value => value.ValueKind == JsonValueKind.Number)
            .Select(value => value.GetDouble())
            .ToArray();
    }

    /// <summary>
    /// Returns null when the property is missing or not an object. Translation and Rotation are
    /// read independently, so either may be null while the transform itself is not.
    /// </summary>
    private static ReconstructionFetchTransform? ReadTransform(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property) ||
            property.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        return new ReconstructionFetchTransform
        {
            Translation = ReadVector3(property, "translation"),
            Rotation = ReadQuaternion(property, "rotation"),
        };
    }

    /// <summary>
    /// Returns null only when the whole object is missing; missing or non-numeric components become
    /// 0 via ReadDouble.
    /// </summary>
    private static ReconstructionFetchVector3? ReadVector3(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property) ||
            property.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        return new ReconstructionFetchVector3
        {
            X = ReadDouble(property, "x"),
            Y = ReadDouble(property, "y"),
            Z = ReadDouble(property, "z"),
        };
    }

    /// <summary>
    /// An object with none of x, y, z or w still yields a quaternion (0, 0, 0, 0), not null. No
    /// normalization is applied: the literal's values are kept as parsed.
    /// </summary>
    private static ReconstructionFetchQuaternion? ReadQuaternion(JsonElement root, string propertyName)
    {
        if (!root.TryGetProperty(propertyName, out var property) ||
            property.ValueKind != JsonValueKind.Object)
        {
            return null;
        }

        return new ReconstructionFetchQuaternion
        {
            X = ReadDouble(property, "x"),
            Y = ReadDouble(property, "y"),
            Z = ReadDouble(property, "z"),
            W = ReadDouble(property, "w"),
        };
    }

    /// <summary>
    /// Yields 0 for an absent member or any non-number kind, so "x": "1" written as a string reads
    /// as 0.
    /// </summary>
    private static double ReadDouble(JsonElement root, string propertyName)
    {
        return root.TryGetProperty(propertyName, out var property) && property.ValueKind == JsonValueKind.Number
            ? property.GetDouble()
            : 0;
    }
}
