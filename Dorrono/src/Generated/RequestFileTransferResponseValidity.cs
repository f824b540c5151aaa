
/*
 * Records, for each field of the file-transfer response, whether it is present. The flags can be
 * read publicly but set only inside this assembly.
 */
namespace Dorrono.Generated
{
public sealed class RequestFileTransferResponseValidity
{
    /// <summary>
    /// These JSON names take effect only when an instance of this class is itself serialized.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("success")]
    public bool Success { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public bool Message { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("file_id")]
    public bool File_id { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("file_name")]
    public bool File_name { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("remote_path")]
    public bool Remote_path { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("protocol")]
    public bool Protocol { get; internal set; }
    [System.Text.Json.Serialization.JsonPropertyName("transfer_path")]
    public bool Transfer_path { get; internal set; }
}
}
