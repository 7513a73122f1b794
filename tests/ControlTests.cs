/*
 * Drives the SetTexture object through Player.Run lines and checks component fields, materials,
 * Time and gyro settings, written files and console output. Each test starts on a freshly built
 * scene, and waits give the engine frames, since some values reach a material, or a video finishes
 * preparing, only on a later frame.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class ControlTests : PlayerTest
{
    /// <summary>
    /// wait 0.05 is three frames, which lets the filter's video player finish preparing, since
    /// isPlaying requires it to be prepared; an unrecognized name such as rainbow is reported and
    /// the player disabled.
    /// </summary>
    [Fact]
    public void LoadFilterPlaysAKnownEffectAndTurnsOffForAnUnknownOne()
    {
        Run("SetTexture LoadFilter xingguang", "wait 0.05");
        var fx = Get<VideoPlayer>("TopFx");
        Assert.True(fx.isPlaying);
        Assert.Equal(Application.streamingAssetsPath + "/xingguang.mp4", fx.url);
        Assert.Contains("getUnityMessage", Output);

        Run("SetTexture LoadFilter rainbow");
        Assert.Contains("cant find the Camera Filter", Output);
        Assert.False(fx.enabled);
    }

    /// <summary>
    /// Speed, rotation and shader change as soon as the message runs, with ScreenEffect/ put before
    /// the given shader name; gain, weakening and screen position reach the material's values only
    /// after frames run.
    /// </summary>
    [Fact]
    public void LiveTuningReachesTheComponentsAndOnTheNextStepTheShader()
    {
        Run("SetTexture SetBackGain 0.5", "SetTexture SetMiddleWeak 0.25", "SetTexture SetTopPosx 0.1", "SetTexture SetTopPosy 0.2",
            "SetTexture SetMiddleSpeed 3", "SetTexture SetBackRotate 4", "SetTexture SetTopShader NormalModHight");
        Assert.Equal(3, Get<MoveSpeed>("Middle").speed);
        Assert.Equal(4, Get<MoveSpeed>("Bottom").rotationSpeed);
        Assert.Equal("ScreenEffect/NormalModHight", MaterialOf("Top").shader.name);
        Run("wait 0.05");
        Assert.Equal(0.5f, MaterialOf("Bottom").values["_Gain"]);
        Assert.Equal(0.25f, MaterialOf("Middle").values["_Weaken"]);
        Assert.Equal(new Vector4(0.1f, 0.2f, 0, 0), MaterialOf("Top").values["_ScreenPos"]);
    }

    /// <summary>
    /// ClearLocalResource runs between save and load, so the values checked afterwards come from
    /// data.json.
    /// </summary>
    [Fact]
    public void SaveAllToJsonIsReadBackByLoadLocalResource()
    {
        Run("SetTexture SetTopGain 0.123", "SetTexture SetMiddlePosy 0.5", "SetTexture SetBackShader NormalModHight",
            "SetTexture LoadFilter yanhua", "SetTexture SaveAllToJson " + folder);
        Assert.True(File.Exists(Path.Combine(folder, "data.json")));

        Run("SetTexture ClearLocalResource", "SetTexture LoadLocalResource " + folder, "wait 0.05");
        Assert.Equal(0.123f, Get<NewBehaviourScript>("Top").gain);
        Assert.Equal(0.5f, Get<NewBehaviourScript>("Middle").screenPos.y);
        Assert.Equal("ScreenEffect/NormalModHight", MaterialOf("Bottom").shader.name);
        Assert.True(Get<VideoPlayer>("TopFx").isPlaying);
        Assert.Equal("yanhua", Get<CameraFilter>("TopFx").FilterName);
    }

    /// <summary>
    /// The rate and range messages wait for a load: timing stays at 1/60 s and the range at 40
    /// until LoadLocalResource, even of an empty folder, applies 1/45 s and 20. SetFixedTime 5
    /// gives 0.05 s.
    /// </summary>
    [Fact]
    public void GyroSettingsAreStoredAndWaitForInit()
    {
        Run("SetTexture setGyroRate 45", "SetTexture setRotateRange 20");
        Assert.Equal(1 / 60f, Time.fixedDeltaTime, 6);
        Assert.Equal(1 / 60f, Input.gyro.updateInterval, 6);
        Assert.Equal(40, Get<gyroscope>("Setting").rotateRange);

        Run("SetTexture LoadLocalResource " + folder);
        Assert.Equal(1 / 45f, Input.gyro.updateInterval, 6);
        Assert.Equal(20, Get<gyroscope>("Setting").rotateRange);

        Run("SetTexture SetFixedTime 5", "SetTexture SetScaleTime 2");
        Assert.Equal(0.05f, Time.fixedDeltaTime, 6);
        Assert.Equal(2, Time.timeScale);
    }

    /// <summary>
    /// The rotation rate goes back to zero so the rig stops turning; 0x89 is the first byte of the
    /// PNG signature.
    /// </summary>
    [Fact]
    public void SaveScreenToFileLevelsTheRigAndWritesAPng()
    {
        var setting = GameObject.Find("Setting").transform;
        Run("gyro 0.5 0.5 0", "wait 0.1", "gyro 0 0 0");
        Assert.NotEqual(new Vector3(0, 0, 0), setting.localEulerAngles);

        Run("SetTexture SaveScreenToFile " + folder + "/shot.png", "wait 0.02");
        Assert.Equal(new Vector3(0, 0, 0), setting.localEulerAngles);
        Assert.Equal(0x89, File.ReadAllBytes(folder + "/shot.png")[0]);
    }

    /// <summary>
    /// The wait after the reload message is needed because LoadScene only sets a flag and the scene
    /// is rebuilt at the start of the next frame; PlayerPrefs keeps 25 while the rebuilt Setting
    /// has 40.
    /// </summary>
    [Fact]
    public void ReloadBuildsTheSceneAnewAndKeepsPlayerPrefs()
    {
        foreach (var message in new[] { "Reload", "ReLoadScene" })
        {
            Run("SetTexture LoadBack " + Picture(message + ".png", 10, 20), "SetTexture setRotateRange 25", "wait 0.05");
            Assert.Equal(message + ".png", MaterialOf("Bottom").mainTexture.name);
            Run("SetTexture " + message, "wait 0.05");
            Assert.Equal("ZHENGZE/back", MaterialOf("Bottom").mainTexture.name);
            Assert.Equal(40, Get<gyroscope>("Setting").rotateRange);
            Assert.Equal(25, PlayerPrefs.GetFloat("rotateRange"));
        }
    }

    /// <summary>
    /// The first two waits end at 1.05 s; at timeScale 60 each frame is 1 s, so wait 3599 ends at
    /// 3600.05 s, short of the next report at 3601 s, which the last wait passes.
    /// </summary>
    [Fact]
    public void TimerReportsAtOneSecondThenHourly()
    {
        int Reports() => Regex.Matches(Output, "startWorker\\(\"unity report\"\\)").Count;
        Run("wait 0.95");
        Assert.Equal(0, Reports());
        Run("wait 0.1");
        Assert.Equal(1, Reports());
        Run("SetTexture SetScaleTime 60", "wait 3599");
        Assert.Equal(1, Reports());
        Run("wait 1");
        Assert.Equal(2, Reports());
    }

    /// <summary>
    /// localEulerAngles wraps negative angles, so 320 is -40: the x turn stops at 40 both ways and
    /// the y turn at 30, while Top's position, yaw and _CameraVector follow the x turn.
    /// </summary>
    [Fact]
    public void GyroTurnsTheRigWithinItsRangeBothWaysAndMovesTheLayers()
    {
        var setting = GameObject.Find("Setting").transform;
        var top = GameObject.Find("Top").transform;
        Run("gyro 0 1 0", "wait 1");
        Assert.Equal(320, setting.localEulerAngles.x);
        Assert.Equal(new Vector3(-40, 0, 0), top.localPosition);
        Assert.Equal(40, top.localEulerAngles.y);
        Assert.Equal(new Vector4(-40, 0, 0, 0), MaterialOf("Top").values["_CameraVector"]);

        Run("gyro 0 -1 0", "wait 2");
        Assert.Equal(40, setting.localEulerAngles.x);
        Run("gyro 1 0 0", "wait 1");
        Assert.Equal(30, setting.localEulerAngles.y);
        Run("gyro -1 0 0", "wait 2");
        Assert.Equal(330, setting.localEulerAngles.y);
        Assert.Equal(-18, top.localPosition.y, 4);
    }
}
