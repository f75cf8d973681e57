using System;
using System.ComponentModel;

public static class EnumExtensions
{
    public static T GetEnumFromString<T>(this string value)
    {
        return (T)Enum.Parse(typeof(T), value);
    }

    public static int GetLength<T>()
    {
        return Enum.GetValues(typeof(T)).Length;
    }

    public static int GetLength(this Enum value)
    {
        return Enum.GetValues(value.GetType()).Length;
    }

    public static string ToDescription(this Enum value)
    {
        var attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
        return attributes.Length > 0 ? attributes[0].Description : value.ToString();
    }
}
