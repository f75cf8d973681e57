using UnityEngine;

public static class GameController
{
    public static bool liteExport = false;
    public static bool standAloneExport = false;

    public static bool isLite()
    {
        return liteExport;
    }

    public static bool isStandAlone()
    {
        return standAloneExport;
    }
}
