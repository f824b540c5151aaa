/*
 * Writes and reads public instance properties on SDK message objects by name, through reflection.
 * SetProperty converts the value with ConvertValue before writing, and MarkValid sets the named
 * flags to true on the object held in its IsValid property. When a named property is missing or
 * read-only, nothing is written and no exception is thrown.
 */
using System.Globalization;
using System.Reflection;

namespace DORRONO.Embedded.Services;

internal static class SdkMessageReflectionHelper
{
    public static void SetProperty(object target, string propertyName, object? value)
    {
        // A null value is skipped, so this method cannot clear a property; it keeps its current
        // value.
        if (value == null)
        {
            return;
        }

        PropertyInfo? property = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
        if (property == null || !property.CanWrite)
        {
            return;
        }

        object? converted = ConvertValue(property.PropertyType, value);
        property.SetValue(target, converted);
    }

    public static void MarkValid(object target, params string[] propertyNames)
    {
        object? isValidValue = target.GetType()
            .GetProperty("IsValid", BindingFlags.Instance | BindingFlags.Public)?
            .GetValue(target);
        if (isValidValue == null)
        {
            return;
        }

        foreach (string propertyName in propertyNames)
        {
            PropertyInfo? property = isValidValue.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
            if (property != null && property.CanWrite)
            {
                property.SetValue(isValidValue, ConvertValue(property.PropertyType, true));
            }
        }
    }

    /// <summary>
    /// Returns null when the property is missing or holds null; otherwise it returns the ToString
    /// text.
    /// </summary>
    public static string? ReadString(object target, string propertyName)
    {
        return target.GetType()
            .GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public)?
            .GetValue(target)?
            .ToString();
    }

    public static IReadOnlyList<string> ReadStringList(object target, string propertyName)
    {
        // A missing property or a value that is not enumerable gives an empty list; null items are
        // dropped below.
        if (target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public)?.GetValue(target) is not System.Collections.IEnumerable values)
        {
            return Array.Empty<string>();
        }

        List<string> result = [];
        foreach (object? value in values)
        {
            if (value != null)
            {
                result.Add(value.ToString() ?? string.Empty);
            }
        }

        return result;
    }

    private static object? ConvertValue(Type targetType, object value)
    {
        // Nullable targets are converted to their underlying type, so a long 5 written to an int?
        // property becomes int 5 through ChangeType.
        Type actualType = Nullable.GetUnderlyingType(targetType) ?? targetType;
        if (actualType.IsInstanceOfType(value))
        {
            return value;
        }

        if (actualType.IsEnum)
        {
            if (value is string text)
            {
                // Enum names match case-insensitively, and numeric values map through ToObject.
                return Enum.Parse(actualType, text, ignoreCase: true);
            }

            return Enum.ToObject(actualType, value);
        }

        if (actualType == typeof(string))
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        if (actualType == typeof(bool))
        {
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        if (typeof(IConvertible).IsAssignableFrom(actualType))
        {
            return Convert.ChangeType(value, actualType, CultureInfo.InvariantCulture);
        }

        // A value that matches none of these branches is returned unchanged, and the SetValue call
        // that follows fails if the types do not fit.
        return value;
    }
}
