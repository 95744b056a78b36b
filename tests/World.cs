using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts afresh, as the stand-in's world is static.
public abstract class World
{
    /// <summary>
    /// Reset before every test wipes the shared world.
    /// </summary>
    protected World() => Engine.Reset();

    /// <summary>
    /// The key is released after the span, so the next frame sees it up.
    /// </summary>
    protected static void Hold(string key, float seconds)
    {
        Input.SetKey(key, true);
        Engine.Run(seconds);
        Input.SetKey(key, false);
    }
}
