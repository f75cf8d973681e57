/// <summary>
/// Maps each save format to its file extension: ".xml" or ".json", none for Prefs, and ".xml" for
/// any other value.
/// </summary>
public static class UserSaveFormatExtensions
{
    public static string GetExtentsion(this UserSaveFormat format)
    {
        switch (format)
        {
            case UserSaveFormat.Xml:
                return ".xml";
            case UserSaveFormat.Json:
                return ".json";
            case UserSaveFormat.Prefs:
                return string.Empty;
        }

        return ".xml";
    }
}
