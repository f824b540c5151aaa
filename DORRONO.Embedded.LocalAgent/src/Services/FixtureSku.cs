/*
 * Trims a candidate SKU and checks it against the rules IsValidSkuSegment applies: 1 to 64
 * characters, alphanumeric at both ends, only letters, digits, '.', '_' or '-', and no "..".
 */
namespace DORRONO.Embedded.LocalAgent.Services
{
    public static class FixtureSku
    {
        public static bool TryNormalize(string? value, out string sku)
        {
            // Null becomes "", and the trimmed value is returned through sku even when the check
            // fails.
            sku = value?.Trim() ?? "";
            if (sku.Length is < 1 or > 64
                || !IsAsciiAlphaNumeric(sku[0])
                || !IsAsciiAlphaNumeric(sku[^1])
                || sku.Contains("..", StringComparison.Ordinal))
            {
                return false;
            }

            foreach (var character in sku)
            {
                if (!IsAsciiAlphaNumeric(character)
                    && character is not ('.' or '_' or '-'))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsAsciiAlphaNumeric(char character) =>
            character is (>= 'A' and <= 'Z') or (>= 'a' and <= 'z') or (>= '0' and <= '9');
    }
}
