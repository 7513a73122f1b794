/*
 * Writes pictures, videos and data.json into the test's temporary folder, loads them through
 * SetTexture messages, and checks textures, tiling, side panels, shaders, script fields and video
 * state. Other cases cover fallbacks: missing settings return to defaults, a missing or
 * undecodable file leaves or restores a built-in texture, and a side set in mixed formats is
 * hidden.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class LoadingTests : PlayerTest
{
    /// <summary>
    /// Middle's values are quoted strings and the others plain numbers, and both forms are shown to
    /// load; another test removes middle's speed so that a required key is missing.
    /// </summary>
    const string Settings = "{\"top\":{\"gain\":0.5,\"speed\":1,\"rotate\":2,\"script\":\"ScreenEffect/NormalMod\"}," +
        "\"middle\":{\"gain\":\"0.25\",\"weak\":\"0.1\",\"posx\":\"0.2\",\"posy\":\"0.3\",\"speed\":-1,\"rotate\":0,\"script\":\"ScreenEffect/NormalMod\"}," +
        "\"back\":{\"gain\":0,\"speed\":-0.5,\"rotate\":0,\"script\":\"ScreenEffect/NormalModHight\"},\"Camera\":{\"Filter\":\"luoye\"}}";

    /// <summary>
    /// Four 8x4 pictures, one per panel name, all in one format.
    /// </summary>
    void SideSet(string extension)
    {
        foreach (var side in new[] { "on", "down", "left", "right" }) Picture(side + extension, 8, 4);
    }

    [Fact]
    public void LoadLocalResourceLoadsLayersSidesSettingsAndMask()
    {
        Picture("back.jpg", 200, 100);
        Picture("middle.webp", 100, 300);
        Video("TParticle.mp4");
        SideSet(".webp");
        Picture("mask1.jpg", 20, 20);
        File.WriteAllText(Path.Combine(folder, "data.json"), Settings);
        Run("SetTexture LoadLocalResource " + folder, "wait 0.1");

        Assert.Equal("back.jpg", MaterialOf("Bottom").mainTexture.name);
        // In these cases the tiling fits x = height/width and z = (1 - x) / 2: back 200x100 gives
        // 0.5 and 0.25, middle 100x300 gives 3 and -1, the 64x128 top video 2 and -0.5.
        Assert.Equal(new Vector4(0.5f, 1, 0.25f, 0), TilingOf("Bottom"));
        Assert.Equal(300, MaterialOf("Middle").mainTexture.height);
        Assert.Equal(new Vector4(3, 1, -1, 0), TilingOf("Middle"));
        var top = Get<VideoPlayer>("Top");
        Assert.True(top.isPlaying);
        Assert.Equal(folder + "/TParticle.mp4", top.url);
        Assert.Equal(new Vector4(2, 1, -0.5f, 0), TilingOf("Top"));
        Assert.True(Get<Renderer>("Bottom/right").enabled);
        Assert.Equal(8, MaterialOf("Bottom/right").mainTexture.width);
        Assert.Equal("ScreenEffect/NormalModHight", MaterialOf("Bottom").shader.name);
        Assert.Equal("mask1.jpg", ((Texture)MaterialOf("Bottom").values["_HeightMap"]).name);
        var middle = Get<NewBehaviourScript>("Middle");
        Assert.Equal((0.25f, 0.1f, 0.3f), (middle.gain, middle.WeakFactor, middle.screenPos.y));
        Assert.Equal(-1, Get<MoveSpeed>("Middle").speed);
        Assert.Equal(2, Get<MoveSpeed>("Top").rotationSpeed);
        Assert.True(Get<VideoPlayer>("TopFx").isPlaying);
        // After the top video, the back picture and the filter's video.
        Assert.Equal(3, Regex.Matches(Output, "getUnityMessage").Count);
    }

    /// <summary>
    /// Values of a fresh scene, which a failed load also returns to.
    /// </summary>
    void AssertDefaults()
    {
        Assert.Equal(0.01f, Get<NewBehaviourScript>("Top").gain);
        Assert.Equal(-0.6f, Get<MoveSpeed>("Bottom").speed);
        Assert.Equal("ScreenEffect/NormalMod", MaterialOf("Bottom").shader.name);
        Assert.False(Get<VideoPlayer>("TopFx").enabled);
    }

    /// <summary>
    /// Both an empty folder and a data.json lacking one key undo the earlier tuning and the filter.
    /// </summary>
    [Fact]
    public void MissingDataJsonOrRequiredKeyGoesBackToDefaults()
    {
        Run("SetTexture SetTopGain 0.7", "SetTexture SetBackShader NormalModHight", "SetTexture LoadFilter luoye");
        Run("SetTexture LoadLocalResource " + folder);
        AssertDefaults();

        File.WriteAllText(Path.Combine(folder, "data.json"), Settings.Replace("\"speed\":-1,", ""));
        Run("SetTexture LoadFilter luoye", "SetTexture LoadLocalResource " + folder);
        AssertDefaults();
    }

    [Fact]
    public void LoadOneLayerFromAFileOrBackToItsBuiltInTexture()
    {
        Run("SetTexture LoadTop " + Video("clip.mp4"), "SetTexture LoadMiddle " + Picture("m.png", 50, 100),
            "SetTexture LoadBack " + Picture("b.webp", 40, 20), "wait 0.1");
        Assert.True(Get<VideoPlayer>("Top").isPlaying);
        Assert.Equal(new Vector4(2, 1, -0.5f, 0), TilingOf("Top"));
        Assert.Equal("m.png", MaterialOf("Middle").mainTexture.name);
        // b.webp at 40x20 gets the same tiling as the 200x100 back picture, both being 2:1.
        Assert.Equal(new Vector4(0.5f, 1, 0.25f, 0), TilingOf("Bottom"));

        // The argument null switches the top video off and a missing file restores Bottom's
        // built-in texture.
        Run("SetTexture LoadTop null", "SetTexture LoadBack " + folder + "/missing.jpg");
        Assert.False(Get<VideoPlayer>("Top").enabled);
        Assert.Equal("ZHENGZE/top", MaterialOf("Top").mainTexture.name);
        Assert.Equal("ZHENGZE/back", MaterialOf("Bottom").mainTexture.name);
    }

    [Fact]
    public void BuiltInWallpaperClearAndNormalSide()
    {
        Video("back.mp4");
        Picture("middle.jpg", 10, 10);
        SideSet(".jpg");
        Run("SetTexture LoadLocalResource " + folder, "SetTexture LoadFilter luoye", "wait 0.1");
        // LoadLocalResource1 with ZHENGZE gives Middle its built-in texture again.
        Run("SetTexture LoadLocalResource1 ZHENGZE");
        Assert.Equal("ZHENGZE/middle", MaterialOf("Middle").mainTexture.name);

        // Clearing hides the side panels and Bottom's video and restores defaults but leaves the
        // panels' textures, which LoadNormalSide then sets back to the one BuildScene gave them.
        Run("SetTexture ClearLocalResource");
        Assert.False(Get<VideoPlayer>("Bottom").enabled);
        Assert.False(Get<Renderer>("Bottom/on").enabled);
        Assert.Equal("ZHENGZE/back", MaterialOf("Bottom").mainTexture.name);
        AssertDefaults();

        Assert.Equal("on.jpg", MaterialOf("Bottom/on").mainTexture.name);
        Run("SetTexture LoadNormalSide Bottom/on");
        Assert.Equal("ZHENGZE/top", MaterialOf("Bottom/on").mainTexture.name);
    }

    [Fact]
    public void UndecodableWebpIsLoggedAndTheLayerKeepsItsTexture()
    {
        // Plain text under a .webp name makes decoding fail.
        File.WriteAllText(Path.Combine(folder, "bad.webp"), "not a picture");
        Run("SetTexture LoadMiddle " + folder + "/bad.webp", "wait 0.1");
        Assert.Contains("Webp Load Error", Output);
        Assert.Equal("ZHENGZE/middle", MaterialOf("Middle").mainTexture.name);
    }

    [Fact]
    public void MixedSideSetHidesAllFour()
    {
        SideSet(".webp");
        Run("SetTexture LoadLocalResource " + folder);
        Assert.True(Get<Renderer>("Bottom/left").enabled);
        // Swapping one side for a .jpg makes the set mixed, and then none of the four panels is
        // shown.
        File.Delete(Path.Combine(folder, "right.webp"));
        Picture("right.jpg", 8, 4);
        Run("SetTexture LoadLocalResource " + folder);
        foreach (var side in new[] { "on", "down", "left", "right" }) Assert.False(Get<Renderer>("Bottom/" + side).enabled);
    }
}
