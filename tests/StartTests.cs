/*
 * Checks that the camera, placed at z -0.5 by the scene, moves part way in half a second, reaches
 * (0, 0, -2) after one second and then has Intro disabled.
 */
using UnityEngine;
using Xunit;

public class StartTests : PlayerTest
{
    [Fact]
    public void IntroMovesTheCameraInOneSecondThenTurnsItselfOff()
    {
        var camera = GameObject.Find("Main Camera");
        Assert.Equal(-0.5f, camera.transform.position.z);
        Run("wait 0.5");
        Assert.InRange(camera.transform.position.z, -1.9f, -1.1f);
        Assert.True(camera.GetComponent<Intro>().enabled);
        Run("wait 0.5");
        Assert.Equal(new Vector3(0, 0, -2), camera.transform.position);
        Assert.False(camera.GetComponent<Intro>().enabled);
    }
}
