// Stand-in for prime31's ResultLogger helper: prints a plugin result.
using UnityEngine;

public static class ResultLogger
{
    public static void logObject(object result)
    {
        EngineHost.Log(result == null ? "null" : result.ToString());
    }
}
