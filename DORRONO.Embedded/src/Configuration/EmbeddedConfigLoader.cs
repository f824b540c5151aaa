/*
 * Finds the SDK configuration file and makes any relative pairing certificate paths in it
 * absolute. The base for those paths is the folder that holds the config file.
 * ResolveSdkConfigPath picks a candidate path and hands it to PrepareSdkConfigPath. That method
 * parses the JSON and walks it recursively to rewrite matching properties. It then writes the
 * result to a temp file whose name comes from GetPreparedConfigPath. The caller gets the path of
 * that copy, or the original path when nothing changed or when reading or writing failed.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.Options;

namespace DORRONO.Embedded.Configuration;

public sealed class EmbeddedConfigLoader
{
    /// <summary>
    /// Only string properties with exactly these keys are rewritten. Keys are matched
    /// case-sensitively and at any depth in the JSON tree.
    /// </summary>
    private static readonly string[] PairingCertificatePathPropertyNames =
    [
        "pairing_ca_cert_path",
        "pairing_client_cert_path",
        "pairing_client_key_path"
    ];

    private readonly IOptions<EmbeddedSdkOptions> _options;

    public EmbeddedConfigLoader(
        IOptions<EmbeddedSdkOptions> options)
    {
        _options = options;
    }

    /// <summary>
    /// Lookup order is the option, then DORRONO_SDK_CONFIG, then two default locations. A configured
    /// or environment path is returned even if the file is missing. Null means no candidate exists.
    /// </summary>
    public string? ResolveSdkConfigPath()
    {
        var configured = _options.Value.SdkConfigPath;
        if (!string.IsNullOrWhiteSpace(configured))
        {
            // A relative option is anchored to the application base directory, not the working
            // directory; for example "cfg/sdk.json" becomes <base>/cfg/sdk.json.
            var configuredPath = Path.IsPathRooted(configured)
                ? configured
                : Path.Combine(AppContext.BaseDirectory, configured);
            return PrepareSdkConfigPath(Path.GetFullPath(configuredPath));
        }

        var environmentPath = Environment.GetEnvironmentVariable("DORRONO_SDK_CONFIG");
        if (!string.IsNullOrWhiteSpace(environmentPath))
        {
            // GetFullPath resolves a relative environment value against the current working
            // directory, not the base directory.
            return PrepareSdkConfigPath(Path.GetFullPath(environmentPath));
        }

        var defaultCandidates = new[]
        {
            Path.Combine(AppContext.BaseDirectory, "dorrono_sdk.config.json"),
            Path.Combine(AppContext.BaseDirectory, "config", "dorrono_sdk.config.json")
        };

        // FirstOrDefault yields null when neither default file exists, and PrepareSdkConfigPath
        // hands that null straight back.
        return PrepareSdkConfigPath(defaultCandidates.FirstOrDefault(File.Exists));
    }

    /// <summary>
    /// Returns a null, blank or missing path unchanged. Otherwise it returns the rewritten copy's
    /// path only when at least one certificate path was changed.
    /// </summary>
    private static string? PrepareSdkConfigPath(string? sdkConfigPath)
    {
        if (string.IsNullOrWhiteSpace(sdkConfigPath) || !File.Exists(sdkConfigPath))
        {
            return sdkConfigPath;
        }

        try
        {
            // A JSON literal null parses to a null node, so the original path stays in use.
            var config = JsonNode.Parse(File.ReadAllText(sdkConfigPath));
            if (config is null)
            {
                return sdkConfigPath;
            }

            var configDirectory = Path.GetDirectoryName(sdkConfigPath);
            // When no property held a relative path, no copy is written and the source file is
            // used as is.
            if (string.IsNullOrWhiteSpace(configDirectory) ||
                !ResolveRelativePairingCertificatePaths(config, configDirectory))
            {
                return sdkConfigPath;
            }

            var preparedConfigPath = GetPreparedConfigPath(sdkConfigPath);
            // The temp subfolder may not exist yet. The prepared path is always built with a
            // directory part, so the null-forgiving operator holds.
            Directory.CreateDirectory(Path.GetDirectoryName(preparedConfigPath)!);
            File.WriteAllText(
                preparedConfigPath,
                config.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            return preparedConfigPath;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException)
        {
            // 读取或改写配置失败时沿用原配置路径。
            return sdkConfigPath;
        }
    }

    /// <summary>
    /// Walks objects and arrays depth-first and rewrites matching relative string values in place.
    /// Returns whether any rewrite happened anywhere below this node.
    /// </summary>
    private static bool ResolveRelativePairingCertificatePaths(
        JsonNode node,
        string configDirectory)
    {
        var changed = false;

        if (node is JsonObject obj)
        {
            // ToList takes a snapshot of the properties, because assigning obj[key] while
            // enumerating the live object would modify the collection being iterated.
            foreach (var property in obj.ToList())
            {
                // Rooted paths, blank strings and non-string values under these keys are left
                // alone. For example, "certs/ca.pem" in a config under /opt/app becomes
                // /opt/app/certs/ca.pem.
                if (property.Value is JsonValue { } value &&
                    PairingCertificatePathPropertyNames.Contains(
                        property.Key,
                        StringComparer.Ordinal) &&
                    value.TryGetValue<string>(out var path) &&
                    !string.IsNullOrWhiteSpace(path) &&
                    !Path.IsPathRooted(path))
                {
                    obj[property.Key] = Path.GetFullPath(
                        Path.Combine(configDirectory, path));
                    changed = true;
                    // The rewritten value is a plain string, so there is nothing beneath it to
                    // recurse into.
                    continue;
                }

                // Any other non-null property is searched recursively, so nested objects and
                // arrays are covered too.
                if (property.Value is not null)
                {
                    changed |= ResolveRelativePairingCertificatePaths(
                        property.Value,
                        configDirectory);
                }
            }

            return changed;
        }

        if (node is JsonArray array)
        {
            foreach (var item in array)
            {
                if (item is not null)
                {
                    changed |= ResolveRelativePairingCertificatePaths(item, configDirectory);
                }
            }
        }

        // Primitive values return false here, and arrays return whatever their items reported.
        return changed;
    }

    /// <summary>
    /// The name depends on the path and last write time, so editing the source gives a new file. An
    /// unchanged source overwrites the same copy. For example, dorrono_sdk.config.json becomes
    /// dorrono_sdk.config.&lt;16 hex chars&gt;.json, where the hex is the first 8 bytes of the
    /// SHA-256.
    /// </summary>
    private static string GetPreparedConfigPath(string sdkConfigPath)
    {
        var fingerprint = $"{sdkConfigPath}|{File.GetLastWriteTimeUtc(sdkConfigPath).Ticks}";
        var hash = Convert.ToHexString(
            SHA256.HashData(Encoding.UTF8.GetBytes(fingerprint)))[..16];
        // All copies share one fixed subfolder under the user temp directory and differ only by
        // base name and hash.
        return Path.Combine(
            Path.GetTempPath(),
            "DORRONO.Embedded.LocalAgent",
            "sdk-config",
            $"{Path.GetFileNameWithoutExtension(sdkConfigPath)}.{hash}.json");
    }
}
