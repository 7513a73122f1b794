using System;
using System.IO;
using SkiaSharp;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player anew, with no PlayerPrefs, and runs its lines as the Android app does.
public abstract class PlayerTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected PlayerTest()
    {
        File.Delete(PlayerPrefs.path);
        Console.SetOut(output);
        Player.Start();
    }

    public void Dispose() => Directory.Delete(folder, true);

    protected string Output => output.ToString();

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Player.Run(line);
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static Material MaterialOf(string name) => Get<Renderer>(name).material;

    protected static Vector4 TilingOf(string name) => Get<Renderer>(name).block.vectors["_MainTex_ST"];

    // A grey picture in the format of its name's extension.
    protected string Picture(string name, int width, int height)
    {
        using var bitmap = new SKBitmap(width, height);
        bitmap.Erase(SKColors.Gray);
        var format = name.EndsWith(".webp") ? SKEncodedImageFormat.Webp : name.EndsWith(".png") ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg;
        File.WriteAllBytes(Path.Combine(folder, name), bitmap.Encode(format, 90).ToArray());
        return Path.Combine(folder, name);
    }

    // One of the effect videos (64x128), under another name.
    protected string Video(string name)
    {
        File.Copy(Path.Combine(Application.streamingAssetsPath, "luoye.mp4"), Path.Combine(folder, name));
        return Path.Combine(folder, name);
    }
}
