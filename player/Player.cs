// The start: builds the scene that the scripts imply (shared/DESIGN.md), runs Awake and Start,
// then does the Android app's part, a line of standard input at a time.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Video;

public static class Player
{
    /// <summary>
    /// Builds the scene first, then hands each line of standard input to Run until ReadLine returns
    /// null at the end of input.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>
    /// Resets game time, fixedDeltaTime (0.02), timeScale (1), the gyroscope, tweens and
    /// end-of-frame work, then has PlayerLoop call BuildScene and run Awake and Start; each test
    /// calls this for a fresh scene.
    /// </summary>
    public static void Start() => PlayerLoop.Start(BuildScene);

    // `<object> <method> [<argument>]`, `wait <seconds>`, `gyro <x> <y> <z>` or `show`.
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Keywords are matched before object names. For an object line the argument is everything
        // after the second word, with inner spaces kept by splitting into at most three parts, or
        // an empty string when there is none.
        if (words[0] == "wait")
        {
            // Frames of 1/60 s, each that much game time times Time.timeScale.
            var frames = Math.Round(Number(words[1]) * 60 / (Time.timeScale > 0 ? Time.timeScale : 1));
            // Example: wait 0.5 at timeScale 1 runs 30 frames; at timeScale 2 it runs 15 frames of
            // 2/60 s, still 0.5 s of game time. Math.Round makes wait 0.05 three frames and wait
            // 0.005 none.
            for (var i = 0; i < frames; i++) PlayerLoop.Frame();
        }
        else if (words[0] == "gyro")
            Input.gyro.rotationRate = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
        else if (words[0] == "show")
            Show();
        else if (words.Length < 2)
            Console.WriteLine("unknown line: " + line);
        else if (GameObject.Find(words[0]) is GameObject target)
            target.SendMessage(words[1], line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? "");
        else
            Debug.LogError("SendMessage: object " + words[0] + " not found");
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// PlayerLoop calls this at the start and again on each scene reload, so these values, such as
    /// rotateRange 40, are what a reload returns to; lines and GameObject.Find address the objects
    /// by these names.
    /// </summary>
    static void BuildScene()
    {
        var gyro = new GameObject("Setting").AddComponent<gyroscope>();
        gyro.speedRot = 1;
        gyro.gyroRate = 60;
        gyro.rotateRange = 40;

        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -0.5f);
        camera.AddComponent<Intro>().cameraTransform = camera.transform;

        Layer("Top", "ZHENGZE/top", 0);
        Layer("Middle", "ZHENGZE/middle", 1);
        var bottom = Layer("Bottom", "ZHENGZE/back", 2);
        // Side panels are children of Bottom, found as "Bottom/on" and so on, and start hidden;
        // their built-in texture is the top layer's.
        foreach (var side in new[] { "on", "down", "left", "right" })
        {
            var panel = new GameObject(side);
            panel.transform.parent = bottom.transform;
            AddRenderer(panel, "ZHENGZE/top").enabled = false;
        }

        var fx = new GameObject("TopFx");
        AddRenderer(fx, null);
        var filter = fx.AddComponent<CameraFilter>();
        filter.VideoPlayer = fx.AddComponent<VideoPlayer>();
        filter.VideoPlayer.enabled = false;

        var setTexture = new GameObject("SetTexture");
        setTexture.AddComponent<SetTexture>();
        setTexture.AddComponent<Timer>();
    }

    /// <summary>
    /// Each layer sits at z 0, 1 or 2 with a renderer, a disabled VideoPlayer, NewBehaviourScript
    /// and MoveSpeed; the object is returned so Bottom can parent the side panels.
    /// </summary>
    static GameObject Layer(string name, string texture, float z)
    {
        var layer = new GameObject(name);
        layer.transform.localPosition = new Vector3(0, 0, z);
        AddRenderer(layer, texture);
        layer.AddComponent<VideoPlayer>().enabled = false;
        layer.AddComponent<NewBehaviourScript>();
        layer.AddComponent<MoveSpeed>();
        return layer;
    }

    /// <summary>
    /// Every material starts on the ScreenEffect/NormalMod shader; a null path leaves mainTexture
    /// null without calling Resources.Load.
    /// </summary>
    static Renderer AddRenderer(GameObject gameObject, string texture)
    {
        var renderer = gameObject.AddComponent<Renderer>();
        renderer.material = new Material(Shader.Find("ScreenEffect/NormalMod"))
            { mainTexture = texture == null ? null : (Texture)Resources.Load(texture) };
        return renderer;
    }

    // What the renderer would draw, object by object, and the scripts' public values.
    static void Show()
    {
        Console.WriteLine("time " + Format(Time.time) + ", fixedDeltaTime " + Format(Time.fixedDeltaTime) +
                          ", timeScale " + Format(Time.timeScale) + ", gyro.updateInterval " + Format(Input.gyro.updateInterval));
        // Objects print in PlayerLoop's list order, each prefixed by its direct parent's name
        // only, so a side panel shows as Bottom/on.
        foreach (var o in PlayerLoop.objects)
        {
            var parent = o.transform.parent;
            Console.WriteLine((parent == null ? "" : parent.gameObject.name + "/") + o.name + ": position " +
                              o.transform.localPosition + ", rotation " + o.transform.localEulerAngles);
            if (o.GetComponent<Renderer>() is Renderer r)
            {
                Console.WriteLine("  renderer " + (r.enabled ? "on" : "off") + ", shader " + (r.material.shader?.name ?? "none") +
                                  ", texture " + Format(r.material.mainTexture) + ", _MainTex_ST " +
                                  (r.block.vectors.TryGetValue("_MainTex_ST", out var st) ? st.ToString() : "none") +
                                  string.Concat(r.material.values.Select(p => ", " + p.Key + " " + Format(p.Value))));
            }
            if (o.GetComponent<VideoPlayer>() is VideoPlayer v)
            {
                Console.WriteLine("  video " + (v.enabled ? "on" : "off") + ", url " + (v.url ?? "none") + ", " +
                                  v.width + "x" + v.height + (v.isPlaying ? ", playing" : ", not playing"));
            }
            // Only public instance fields declared on the script's own class, of value type or
            // string, are printed; inherited and reference-typed fields are left out, and a
            // disabled script is marked (off).
            foreach (var b in o.components.OfType<MonoBehaviour>())
            {
                var fields = b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(f => f.FieldType.IsValueType || f.FieldType == typeof(string));
                Console.WriteLine("  " + b.GetType().Name + (b.enabled ? "" : " (off)") + ":" +
                                  string.Concat(fields.Select(f => " " + f.Name + " " + Format(f.GetValue(b)))));
            }
        }
    }

    /// <summary>
    /// Floats print invariantly with at most five decimals, e.g. 1/60f as 0.01667 and 2f as 2; a
    /// texture prints as its quoted name and size, and null as none.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "none",
        Texture t => "\"" + t.name + "\" " + t.width + "x" + t.height,
        float f => f.ToString("0.#####", CultureInfo.InvariantCulture),
        _ => value.ToString()
    };
}
