using System;

public static class FlagsHelper
{
    public static bool IsSet<T>(this T flags, T flag) where T : struct
    {
        return (Convert.ToInt64(flags) & Convert.ToInt64(flag)) != 0;
    }
}
