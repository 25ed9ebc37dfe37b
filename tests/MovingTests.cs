/*
 * Holds Z for one second in grotte and checks the player walks more than four units along the
 * camera's forward while staying on flat ground. Then Space must lift it above 0.5, and it must
 * land back at idle.
 */
using UnityEngine;
using Xunit;

public class MovingTests : Grotte
{
    [Fact]
    public void HoldingZWalksAlongTheCameraAndSpaceJumpsAndLands()
    {
        Vector3 start = Player.transform.position;
        Host.Hold(KeyCode.Z);
        Host.RunSeconds(1);
        Assert.Equal(Controller2.PlayerState.WALK, Player.state);
        Vector3 moved = Player.transform.position - start;
        Assert.True(Vector3.Dot(moved.normalized, Camera.main.transform.forward) > 0.99f);
        Assert.True(moved.magnitude > 4);
        // Height is compared to two decimals, so walking must not lift the player off the ground.
        Assert.Equal(0, Player.transform.position.y, 2);

        Host.Release(KeyCode.Z);
        Host.Press(KeyCode.Space);
        Host.RunSeconds(0.8f);
        Assert.True(Player.transform.position.y > 0.5f);
        Host.RunSeconds(1.5f);
        Assert.Equal(0, Player.transform.position.y, 2);
        Assert.Equal(Controller2.PlayerState.IDLE, Player.state);
        Assert.Empty(Host.Errors);
    }
}
