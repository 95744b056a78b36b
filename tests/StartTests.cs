/*
 * Drives the player's tank right by holding D for 1 s and checks it lands between x 2.5 and 3.1 on
 * y 0, then stays put for 0.5 s after release.
 */
using UnityEngine;
using Xunit;

public class StartTests : World
{
    [Fact]
    public void PlayersTankDrivesRightWhileDIsHeldAndStopsWhenReleased()
    {
        var level = Level.Build();
        Engine.Step();
        Hold("d", 1);
        Assert.InRange(level.player.transform.position.x, 2.5f, 3.1f);
        Assert.Equal(0, level.player.transform.position.y, 3);
        // One frame after release passes before the position is sampled, so the stop is measured
        // once the tank has come to rest.
        Engine.Step();
        float x = level.player.transform.position.x;
        Engine.Run(0.5f);
        Assert.Equal(x, level.player.transform.position.x);
    }
}
