// Stand-in for Telerik UI for Blazor, written from how the campus calls it.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;

namespace Telerik.Blazor.Internal;

/// <summary>
/// Reads and writes the members that Field, TextField and ValueField name, including nested paths
/// such as "A.B", and converts values to the type a component is bound to.
/// </summary>
internal static class FieldReader
{
    private static readonly ConcurrentDictionary<(Type, string), MemberInfo> Members = new();

    public static object GetValue(object item, string path)
    {
        if (item is null || string.IsNullOrEmpty(path))
        {
            return item;
        }

        object current = item;
        foreach (var part in path.Split('.'))
        {
            if (current is null)
            {
                return null;
            }

            current = Find(current.GetType(), part) switch
            {
                PropertyInfo property => property.GetValue(current),
                FieldInfo field => field.GetValue(current),
                _ => null
            };
        }

        return current;
    }

    public static Type GetMemberType(Type type, string path)
    {
        foreach (var part in path.Split('.'))
        {
            type = Find(type, part) switch
            {
                PropertyInfo property => property.PropertyType,
                FieldInfo field => field.FieldType,
                _ => null
            };
            if (type is null)
            {
                return null;
            }
        }

        return type;
    }

    public static void SetValue(object item, string path, object value)
    {
        var dot = path.LastIndexOf('.');
        var owner = dot < 0 ? item : GetValue(item, path[..dot]);
        if (owner is null)
        {
            return;
        }

        switch (Find(owner.GetType(), path[(dot + 1)..]))
        {
            case PropertyInfo property when property.CanWrite:
                property.SetValue(owner, ConvertTo(value, property.PropertyType));
                break;
            case FieldInfo field:
                field.SetValue(owner, ConvertTo(value, field.FieldType));
                break;
        }
    }

    public static T ConvertTo<T>(object value) => (T)ConvertTo(value, typeof(T));

    public static object ConvertTo(object value, Type target)
    {
        if (value is null || (value is string text && text.Length == 0 && target != typeof(string)))
        {
            return target.IsValueType && Nullable.GetUnderlyingType(target) is null ? Activator.CreateInstance(target) : null;
        }

        if (target.IsInstanceOfType(value))
        {
            return value;
        }

        var underlying = Nullable.GetUnderlyingType(target) ?? target;
        if (underlying.IsEnum)
        {
            return value is string name ? Enum.Parse(underlying, name) : Enum.ToObject(underlying, value);
        }

        if (underlying == typeof(string))
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        return Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture);
    }

    /// <summary>Formats like the campus's DisplayFormat strings, e.g. "{0:dd.MM.yyyy}" or "{0:C}".</summary>
    public static string Format(object value, string format)
    {
        if (value is null)
        {
            return string.Empty;
        }

        return string.IsNullOrEmpty(format)
            ? Convert.ToString(value, CultureInfo.CurrentCulture)
            : string.Format(CultureInfo.CurrentCulture, format, value);
    }

    private static MemberInfo Find(Type type, string name) =>
        Members.GetOrAdd((type, name), key =>
            (MemberInfo)key.Item1.GetProperty(key.Item2, BindingFlags.Public | BindingFlags.Instance)
            ?? key.Item1.GetField(key.Item2, BindingFlags.Public | BindingFlags.Instance));
}
