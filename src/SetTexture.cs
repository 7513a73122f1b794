/*
 * Builds a three-layer parallax wallpaper from the scene objects Top, Middle and Bottom. Each
 * layer gets a picture or a video from a local folder, and the folder can also supply four side
 * panels under Bottom, height-map masks and a data.json with per-layer motion values and shader
 * names. In LoadLocalResource, Init applies saved gyro prefs, LoadAllTop/LoadAllMiddle/LoadAllBack
 * pick a file by fixed name and extension priority, LoadSide starts its loads, SetJsonToPaper
 * applies the JSON (falling back to ClearData), and LoadMask runs last because it checks the
 * shaders the JSON just set. Videos start in the prepareCompleted handlers and images in
 * UnityWebRequest coroutines, with WebP decoded by the WebP library. Both paths fit the texture's
 * aspect through _MainTex_ST, and some of them notify Java code through SetLoadState. The
 * single-string setters adjust one value each, and SaveAllToJson writes the live values back in
 * the format ReadJosnSetting reads.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Time = UnityEngine.Time;
using WebP;

/// <summary>
/// All layer work goes through the Top, Middle and Bottom fields and through TopFx and Setting,
/// which are looked up by name, so those objects must exist in the scene with the expected
/// components.
/// </summary>
public class SetTexture : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake and used by every non-static method; ClearData and ReadJosnSetting look
    /// the objects up again by name instead.
    /// </summary>
    private GameObject Top;
    private GameObject Middle;
    private GameObject Bottom;

    /// <summary>
    /// Caches the three layer objects and hooks the TopFx video player so its clip starts playing
    /// as soon as it has prepared.
    /// </summary>
    private void Awake()
    {
        Bottom = GameObject.Find("Bottom");
        Top = GameObject.Find("Top");
        Middle = GameObject.Find("Middle");
        // GameObject.Find returns only active objects, so TopFx must be active when Awake runs or
        // this line throws before the handler is attached.
        GameObject.Find("TopFx").GetComponent<VideoPlayer>().prepareCompleted += Vp_TopFx;
    }


    /// <summary>
    /// Loads the built-in textures from a Resources folder, for example obj "X" reads "X/back",
    /// "X/middle" and "X/top"; a missing asset gives a null texture.
    /// </summary>
    private void LoadLocalResource1(string obj)
    {
        // sharedMaterial changes the material asset itself, so every renderer using that material
        // shows the change, unlike the coroutines, which use the per-renderer material.
        Bottom.GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture) Resources.Load(obj + "/back");
        Middle.GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture) Resources.Load(obj + "/middle");
        Top.GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture) Resources.Load(obj + "/top");
    }

    /// <summary>
    /// Returns the scene to its built-in look: stops all four video players, hides the side panels,
    /// reapplies the ZHENGZE textures and resets motion values and the filter.
    /// </summary>
    private void ClearLocalResource()
    {
        Bottom.GetComponent<VideoPlayer>().enabled = false;
        Middle.GetComponent<VideoPlayer>().enabled = false;
        Top.GetComponent<VideoPlayer>().enabled = false;
        GameObject.Find("TopFx").GetComponent<VideoPlayer>().enabled = false;

        // The four side panels are children of Bottom and are found by hierarchy path; LoadSide
        // enables them again only when a complete set of side images exists.
        GameObject.Find("Bottom/on").GetComponent<Renderer>().enabled = false;
        GameObject.Find("Bottom/down").GetComponent<Renderer>().enabled = false;
        GameObject.Find("Bottom/left").GetComponent<Renderer>().enabled = false;
        GameObject.Find("Bottom/right").GetComponent<Renderer>().enabled = false;

        Bottom.GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture) Resources.Load("ZHENGZE/back");
        Middle.GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture) Resources.Load("ZHENGZE/middle");
        Top.GetComponent<Renderer>().sharedMaterial.mainTexture = (Texture) Resources.Load("ZHENGZE/top");

        // ClearData also sets every layer's shader back to NormalMod, so masks from an earlier
        // wallpaper no longer qualify in LoadMask.
        ClearData();
    }

    /// <summary>
    /// Entry point for a wallpaper folder; the path is a directory, and fixed file names are
    /// appended to it.
    /// </summary>
    private void LoadLocalResource(String path)
    {
        //重置视差壁纸
        Init();
        // These calls only choose files and start coroutines or video preparation, so textures and
        // videos appear after this method has returned, in no set order.
        LoadAllTop(path);
        LoadAllMiddle(path);
        LoadAllBack(path);
        LoadSide(path);

        // Must run before LoadMask, because LoadMask decides by each layer's current shader name,
        // which data.json sets here.
        SetJsonToPaper(path + "/data.json");
        LoadMask(path);
    }

    //设置遮罩
    private void LoadMask(string path)
    {
        // Loads mask1, mask2 and mask3 into _HeightMap of Bottom, Middle and Top, but only for a
        // layer whose shader is exactly ScreenEffect/NormalModHight; after ClearData every shader
        // is NormalMod, so no mask loads.
        Debug.Log("Mask Path" + path);
        //加载mask1.jpg mask2.jpg mask3.jpg

        if (File.Exists(path + "/mask1.jpg") && Bottom.GetComponent<Renderer>().material.shader.name == "ScreenEffect/NormalModHight")
        {
            //加载
            StartCoroutine(LoadMaskIE(path + "/mask1.jpg", "Bottom"));
        }

        // Each layer is checked on its own, so a folder can hold a mask for one layer and not the
        // others.
        if (File.Exists(path + "/mask2.jpg") && Middle.GetComponent<Renderer>().material.shader.name == "ScreenEffect/NormalModHight")
        {
            //加载
            StartCoroutine(LoadMaskIE(path + "/mask2.jpg", "Middle"));
        }

        if (File.Exists(path + "/mask3.jpg") && Top.GetComponent<Renderer>().material.shader.name == "ScreenEffect/NormalModHight")
        {
            //加载
            StartCoroutine(LoadMaskIE(path + "/mask3.jpg", "Top"));
        }
    }

    //侧面反射贴图
    private void LoadSide(string path)
    {
        // Uses WebP only if all four webp panels exist, else JPEG only if all four jpg panels
        // exist; with three webp and four jpg files the jpg set is used, and with neither set
        // complete all panels are hidden.
        if (File.Exists(path + "/on.webp") && File.Exists(path + "/down.webp") &&
            File.Exists(path + "/left.webp") &&
            File.Exists(path + "/right.webp"))
        {
            GameObject.Find("Bottom/on").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSidewebpIE(path + "/on.webp", "Bottom/on"));
            GameObject.Find("Bottom/down").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSidewebpIE(path + "/down.webp", "Bottom/down"));
            GameObject.Find("Bottom/left").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSidewebpIE(path + "/left.webp", "Bottom/left"));
            GameObject.Find("Bottom/right").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSidewebpIE(path + "/right.webp", "Bottom/right"));
        }
        else if (File.Exists(path + "/on.jpg") && File.Exists(path + "/down.jpg") && File.Exists(path + "/left.jpg") &&
                 File.Exists(path + "/right.jpg"))
        {
            GameObject.Find("Bottom/on").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSideIE(path + "/on.jpg", "Bottom/on"));
            GameObject.Find("Bottom/down").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSideIE(path + "/down.jpg", "Bottom/down"));
            GameObject.Find("Bottom/left").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSideIE(path + "/left.jpg", "Bottom/left"));
            GameObject.Find("Bottom/right").GetComponent<Renderer>().enabled = true;
            StartCoroutine(LoadSideIE(path + "/right.jpg", "Bottom/right"));
        }
        else
        {
            // No complete set of panels was found, so all four stay hidden, including any left
            // visible by an earlier wallpaper.
            GameObject.Find("Bottom/on").GetComponent<Renderer>().enabled = false;
            GameObject.Find("Bottom/down").GetComponent<Renderer>().enabled = false;
            GameObject.Find("Bottom/left").GetComponent<Renderer>().enabled = false;
            GameObject.Find("Bottom/right").GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Picks the Bottom layer source in the order mp4, avi, 3gp, mpeg, webp, jpg, and only the
    /// first existing file is used.
    /// </summary>
    private void LoadAllBack(String path)
    {
        // A video branch only sets the URL and enables the player; fitting and Play happen later
        // in Vp_BottomprepareCompleted.
        if (File.Exists(path + "/back.mp4"))
        {
            Debug.Log("Local Video Start");
            var v1 = Bottom.GetComponent<VideoPlayer>();
            v1.url = path + "/back.mp4";
            v1.enabled = true;
            // The handler is removed before it is added, so repeated loads keep one on the player.
            v1.prepareCompleted -= Vp_BottomprepareCompleted;
            v1.prepareCompleted += Vp_BottomprepareCompleted;
            // Frees assets that are no longer referenced, such as a texture the previous wallpaper
            // left on this layer.
            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/back.avi"))
        {
            Debug.Log("Local Video Start");
            var v1 = Bottom.GetComponent<VideoPlayer>();
            v1.url = path + "/back.avi";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_BottomprepareCompleted;
            v1.prepareCompleted += Vp_BottomprepareCompleted;
            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/back.3gp"))
        {
            Debug.Log("Local Video Start");
            var v1 = Bottom.GetComponent<VideoPlayer>();
            v1.url = path + "/back.3gp";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_BottomprepareCompleted;
            v1.prepareCompleted += Vp_BottomprepareCompleted;
            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/back.mpeg"))
        {
            Debug.Log("Local Video Start");
            var v1 = Bottom.GetComponent<VideoPlayer>();
            v1.url = path + "/back.mpeg";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_BottomprepareCompleted;
            v1.prepareCompleted += Vp_BottomprepareCompleted;
            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/back.webp"))
        {
            // The video player is switched off first so a running video does not keep drawing over
            // the picture that is loading.
            Bottom.GetComponent<VideoPlayer>().enabled = false;
            StartCoroutine(LoadBackwebpIE(path + "/back.webp"));
        }
        else if (File.Exists(path + "/back.jpg"))
        {
            // jpg is tried before png here and in LoadAllMiddle, while LoadAllTop tries png before
            // jpg.
            Bottom.GetComponent<VideoPlayer>().enabled = false;
            StartCoroutine(LoadBackIE(path + "/back.jpg"));
        }
        else
        {
            // png is the final choice and its existence is not checked; a failed request is
            // handled inside LoadBackIE, which then shows the built-in back texture.
            try
            {
                Bottom.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadBackIE(path + "/back.png"));
            }
            catch (Exception e)
            {
            }
        }
    }


    /// <summary>
    /// Takes a full file path rather than a folder; the literal string "null" and a missing file
    /// both restore the built-in back texture.
    /// </summary>
    private void LoadBack(String path)
    {
        print(path);
        // Compares against the four-letter text "null", not a null reference.
        if (path == "null")
        {
            Bottom.GetComponent<VideoPlayer>().enabled = false;
            Bottom.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/back");
        }
        else if (File.Exists(path))
        {
            // Extensions are matched by case-sensitive suffix without the dot, so "clip.MP4"
            // matches no branch and the layer stays unchanged; an existing file with any other
            // extension changes nothing either.
            if (path.EndsWith("mp4") || path.EndsWith("avi") || path.EndsWith("3gp") || path.EndsWith("mpeg"))
            {
                Debug.Log("Local Video Start");
                var v1 = Bottom.GetComponent<VideoPlayer>();
                v1.url = path;
                v1.enabled = true;
                try
                {
                    v1.prepareCompleted -= Vp_BottomprepareCompleted;
                    v1.prepareCompleted += Vp_BottomprepareCompleted;
                }
                catch (Exception e)
                {
                    Bottom.GetComponent<VideoPlayer>().enabled = false;
                }

                Resources.UnloadUnusedAssets();
            }

            // These are separate ifs, but no path can end in two of these suffixes, so at most one
            // branch runs.
            if (path.EndsWith("webp"))
            {
                Bottom.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadBackwebpIE(path));
            }

            if (path.EndsWith("png"))
            {
                Bottom.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadBackIE(path));
            }

            if (path.EndsWith("jpg"))
            {
                Bottom.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadBackIE(path));
            }
        }
        else
        {
            // The file is missing, so the video is stopped and the built-in back texture is shown
            // instead.
            Debug.Log("=========The Path Of Wallpaper Dont Exist=========");
            Bottom.GetComponent<VideoPlayer>().enabled = false;
            Bottom.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/back");
        }
    }

    /// <summary>
    /// Same selection as LoadAllBack for the Middle layer, using middle.* names and the Middle
    /// handler.
    /// </summary>
    private void LoadAllMiddle(String path)
    {
        // Priority is mp4, avi, 3gp, mpeg, webp, jpg, then png unchecked.
        if (File.Exists(path + "/middle.mp4"))
        {
            Debug.Log("Local Video Start");
            var v1 = Middle.GetComponent<VideoPlayer>();
            v1.url = path + "/middle.mp4";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_MiddleprepareCompleted;
            v1.prepareCompleted += Vp_MiddleprepareCompleted;

            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/middle.avi"))
        {
            Debug.Log("Local Video Start");
            var v1 = Middle.GetComponent<VideoPlayer>();
            v1.url = path + "/middle.avi";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_MiddleprepareCompleted;
            v1.prepareCompleted += Vp_MiddleprepareCompleted;

            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/middle.3gp"))
        {
            Debug.Log("Local Video Start");
            var v1 = Middle.GetComponent<VideoPlayer>();
            v1.url = path + "/middle.3gp";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_MiddleprepareCompleted;
            v1.prepareCompleted += Vp_MiddleprepareCompleted;

            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/middle.mpeg"))
        {
            Debug.Log("Local Video Start");
            var v1 = Middle.GetComponent<VideoPlayer>();
            v1.url = path + "/middle.mpeg";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_MiddleprepareCompleted;
            v1.prepareCompleted += Vp_MiddleprepareCompleted;

            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/middle.webp"))
        {
            Middle.GetComponent<VideoPlayer>().enabled = false;
            StartCoroutine(LoadMiddlewebpIE(path + "/middle.webp"));
        }
        else if (File.Exists(path + "/middle.jpg"))
        {
            Middle.GetComponent<VideoPlayer>().enabled = false;
            StartCoroutine(LoadMiddleIE(path + "/middle.jpg"));
        }
        else
        {
            // As with back.png, a missing middle.png ends in LoadMiddleIE's error branch, which
            // shows the built-in middle texture.
            try
            {
                Middle.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadMiddleIE(path + "/middle.png"));
            }
            catch (Exception e)
            {
            }
        }
    }

    /// <summary>
    /// Middle counterpart of LoadBack: "null" or a missing file restores the built-in texture, and
    /// the suffix picks video, WebP or a decoded image.
    /// </summary>
    private void LoadMiddle(String path)
    {
        print(path);
        if (path == "null")
        {
            Middle.GetComponent<VideoPlayer>().enabled = false;
            Middle.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/middle");
        }
        else if (File.Exists(path))
        {
            // Only lower-case suffixes match, as in LoadBack.
            if (path.EndsWith("mp4") || path.EndsWith("avi") || path.EndsWith("3gp") || path.EndsWith("mpeg"))
            {
                Debug.Log("Local Video Start");
                var v1 = Middle.GetComponent<VideoPlayer>();
                v1.url = path;
                v1.enabled = true;
                try
                {
                    v1.prepareCompleted -= Vp_MiddleprepareCompleted;
                    v1.prepareCompleted += Vp_MiddleprepareCompleted;
                }
                catch (Exception e)
                {
                    Middle.GetComponent<VideoPlayer>().enabled = false;
                }

                Resources.UnloadUnusedAssets();
            }

            if (path.EndsWith("webp"))
            {
                Middle.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadMiddlewebpIE(path));
            }

            if (path.EndsWith("png"))
            {
                Middle.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadMiddleIE(path));
            }

            if (path.EndsWith("jpg"))
            {
                Middle.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadMiddleIE(path));
            }
        }
        else
        {
            Debug.Log("=========The Path Of Wallpaper Dont Exist=========");
            Middle.GetComponent<VideoPlayer>().enabled = false;
            Middle.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/middle");
        }
    }

    /// <summary>
    /// The Top video is named TParticle.* while its images are top.*, so a folder can hold
    /// TParticle.mp4 and top.png and the video wins.
    /// </summary>
    private void LoadAllTop(String path)
    {
        // Priority is TParticle mp4, avi, 3gp, mpeg, then top webp, png, and finally top.jpg
        // unchecked.
        if (File.Exists(path + "/TParticle.mp4"))
        {
            var v1 = Top.GetComponent<VideoPlayer>();
            v1.url = path + "/TParticle.mp4";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_TopprepareCompleted;
            v1.prepareCompleted += Vp_TopprepareCompleted;
            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/TParticle.avi"))
        {
            Debug.Log("Local Video Start");
            var v1 = Top.GetComponent<VideoPlayer>();
            v1.url = path + "/TParticle.avi";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_TopprepareCompleted;
            v1.prepareCompleted += Vp_TopprepareCompleted;

            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/TParticle.3gp"))
        {
            Debug.Log("Local Video Start");
            var v1 = Top.GetComponent<VideoPlayer>();
            v1.url = path + "/TParticle.3gp";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_TopprepareCompleted;
            v1.prepareCompleted += Vp_TopprepareCompleted;

            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/TParticle.mpeg"))
        {
            Debug.Log("Local Video Start");
            var v1 = Top.GetComponent<VideoPlayer>();
            v1.url = path + "/TParticle.mpeg";
            v1.enabled = true;
            v1.prepareCompleted -= Vp_TopprepareCompleted;
            v1.prepareCompleted += Vp_TopprepareCompleted;

            Resources.UnloadUnusedAssets();
        }
        else if (File.Exists(path + "/top.webp"))
        {
            // The Top video player is disabled before any picture loads, so the picture is not
            // hidden behind video output.
            Top.GetComponent<VideoPlayer>().enabled = false;
            StartCoroutine(LoadTopwebpIE(path + "/top.webp"));
        }
        else if (File.Exists(path + "/top.png"))
        {
            Top.GetComponent<VideoPlayer>().enabled = false;
            StartCoroutine(LoadTopIE(path + "/top.png"));
        }
        else
        {
            // A missing top.jpg ends in LoadTopIE's error branch and the built-in top texture is
            // shown.
            try
            {
                Top.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadTopIE(path + "/top.jpg"));
            }
            catch (Exception e)
            {
            }
        }
    }

    /// <summary>
    /// Top counterpart of LoadBack and LoadMiddle for a single file path.
    /// </summary>
    private void LoadTop(String path)
    {
        print(path);
        if (path == "null")
        {
            Top.GetComponent<VideoPlayer>().enabled = false;
            Top.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
        }
        else if (File.Exists(path))
        {
            if (path.EndsWith("mp4") || path.EndsWith("avi") || path.EndsWith("3gp") || path.EndsWith("mpeg"))
            {
                Debug.Log("Local Video Start");
                var v1 = Top.GetComponent<VideoPlayer>();
                v1.url = path;
                v1.enabled = true;
                try
                {
                    v1.prepareCompleted -= Vp_TopprepareCompleted;
                    v1.prepareCompleted += Vp_TopprepareCompleted;
                    // This is the only loader that calls Prepare itself; the others leave
                    // preparation to the player after enabling it.
                    v1.Prepare();
                }
                catch (Exception e)
                {
                    Top.GetComponent<VideoPlayer>().enabled = false;
                }

                Resources.UnloadUnusedAssets();
            }

            if (path.EndsWith("webp"))
            {
                Top.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadTopwebpIE(path));
            }

            if (path.EndsWith("jpg"))
            {
                Top.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadTopIE(path));
            }

            if (path.EndsWith("png"))
            {
                Top.GetComponent<VideoPlayer>().enabled = false;
                StartCoroutine(LoadTopIE(path));
            }
        }
        else
        {
            Debug.Log("=========The Path Of Wallpaper Dont Exist=========");
            Top.GetComponent<VideoPlayer>().enabled = false;
            Top.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
        }
    }

    /// <summary>
    /// Forwards a filter name to the CameraFilter on TopFx.
    /// </summary>
    void LoadFilter(String name)
    {
        GameObject.Find("TopFx").GetComponent<CameraFilter>().SetFilter(name);

    }

    /// <summary>
    /// Sends a text message to the static Java method getUnityMessage of
    /// com.unity3d.player.U3dPlayer; it is static so handlers and coroutines can all call it.
    /// </summary>
    static void SetLoadState(string message)
    {
        // Turns on JNI debug logging for every later Java call in the app, not only this one.
        AndroidJNIHelper.debug = true;
        // The using block releases the Java class reference after each call, so each message
        // creates a new one.
        using (var androidJc = new AndroidJavaClass("com.unity3d.player.U3dPlayer"))
        {
            androidJc.CallStatic("getUnityMessage", message);
        }
    }

    /// <summary>
    /// Runs once the Bottom player has prepared; the video's width and height are known only now,
    /// which is why the aspect fitting is done here and not when the URL is set.
    /// </summary>
    private void Vp_BottomprepareCompleted(VideoPlayer source)
    {
        // Fits the video into the layer's material, as described in SetOffsetTilling.
        SetOffsetTilling(source, Bottom);
        source.Prepare();

        source.Play();
        // Each layer that finishes preparing sends the same message, so a wallpaper with three
        // videos sends it three times.
        SetLoadState("==============Unity Send Message============");
    }

    private void Vp_MiddleprepareCompleted(VideoPlayer source)
    {
        SetOffsetTilling(source, Middle);
        source.Prepare();

        source.Play();
        SetLoadState("==============Unity Send Message============");
    }

    private void Vp_TopprepareCompleted(VideoPlayer source)
    {
        SetOffsetTilling(source, Top);
        source.Prepare();

        source.Play();
        SetLoadState("==============Unity Send Message============");
    }

    /// <summary>
    /// TopFx is only played, with no aspect fitting, unlike the three layer handlers.
    /// </summary>
    private void Vp_TopFx(VideoPlayer source)
    {
        source.Play();
        SetLoadState("==============Unity Send Message============");
    }

    /// <summary>
    /// Loads build index 0, which may differ from the active scene; ReLoadScene reloads the active
    /// one.
    /// </summary>
    private void Reload()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Applies settings stored by setGyroRate and setRotateRange; any error, such as a missing
    /// Setting object, is swallowed so wallpaper loading continues.
    /// </summary>
    private void Init()
    {
        try
        {
            if (PlayerPrefs.HasKey("gyroRate"))
            {
                // gyroRate is stored as updates per second and turned into seconds per update, for
                // example 50 gives 0.02; a stored 0 gives infinity, because this is float
                // division.
                Input.gyro.updateInterval = 1 / PlayerPrefs.GetFloat("gyroRate");
            }

            if (PlayerPrefs.HasKey("rotateRange"))
            {
                // rotateRange goes to the gyroscope component on the Setting object and takes
                // effect only when Init runs again.
                GameObject.Find("Setting").GetComponent<gyroscope>().rotateRange = PlayerPrefs.GetFloat("rotateRange");
            }
        }
        catch
        {
        }
    }


    /// <summary>
    /// Fits a video to the layer by setting _MainTex_ST (x,y scale and z,w offset) in a property
    /// block, which overrides the material's value for this renderer only.
    /// </summary>
    private void SetOffsetTilling(VideoPlayer vp, GameObject obj)
    {
        var block = new MaterialPropertyBlock();
        //vp pic
        var videow = (float) vp.width;
        var videoh = (float) vp.height;
        Debug.Log("VideoPlayer==========>" + videow + videoh);
        obj.GetComponent<Renderer>().GetPropertyBlock(block);
        // Horizontal scale is height/width with a centring offset; for 1920x1080 the scale is
        // 0.5625 and the offset 0.21875, so u runs from 0.21875 to 0.78125, the middle band, while
        // v is untouched.
        block.SetVector("_MainTex_ST", new Vector4(videoh / videow, 1, 0.5f - videoh / videow / 2, 0));
        obj.GetComponent<Renderer>().SetPropertyBlock(block);
    }

    /// <summary>
    /// Reads a local mask through a file URL and puts it in _HeightMap of the named object; on
    /// failure that slot is cleared so an older mask does not stay.
    /// </summary>
    IEnumerator LoadMaskIE(string path, String obj)
    {
        using (var uwr = UnityWebRequestTexture.GetTexture("file:///" + path))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.LogWarning("Mask cant be found");
                GameObject.Find(obj).GetComponent<Renderer>().material.SetTexture("_HeightMap", null);
            }
            else
            {
                GameObject.Find(obj).GetComponent<Renderer>().material.SetTexture("_HeightMap",
                    DownloadHandlerTexture.GetContent(uwr));
            }

            uwr.Dispose();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Decodes a JPEG or PNG with the texture download handler and, on success, fits and assigns it
    /// to Top; on failure it shows the built-in top texture.
    /// </summary>
    IEnumerator LoadTopIE(string name)
    {
        using (var uwr = UnityWebRequestTexture.GetTexture("file:///" + name))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                Top.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
            }
            else
            {
                var texture = DownloadHandlerTexture.GetContent(uwr);
                // The fit is set before the texture is assigned, so the first frame shown already
                // uses the new scale.
                SetPicOffsetTilling(texture, Top); //本地图片
                Top.GetComponent<Renderer>().material.mainTexture = texture;
            }

            uwr.Dispose();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Loads raw bytes with a plain GET, because the texture handler cannot decode WebP, then
    /// decodes them with the WebP library.
    /// </summary>
    IEnumerator LoadTopwebpIE(string name)
    {
        using (var uwr = UnityWebRequest.Get(("file:///" + name)))
        {
            yield return uwr.SendWebRequest();

            Error e;

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                Top.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
            }
            else
            {
                // Same decoder as the extension-method calls in the other WebP coroutines, called
                // here in static form.
                var texture = Texture2DExt.CreateTexture2DFromWebP(uwr.downloadHandler.data, true, true, out e);
                // Only a Success result is used; on any other error the layer keeps whatever
                // texture it had before, unlike a request failure, which restores the built-in
                // texture.
                if (e == Error.Success)
                {
                    SetPicOffsetTilling(texture, Top); //本地图片
                    Top.GetComponent<Renderer>().material.mainTexture = texture;
                }
                else
                {
                    Debug.Log("Webp Load Error : " + e);
                }
            }

            uwr.Dispose();
            Resources.UnloadUnusedAssets();
        }
    }


    /// <summary>
    /// Middle counterpart of LoadTopIE, falling back to the built-in middle texture.
    /// </summary>
    IEnumerator LoadMiddleIE(string name)
    {
        using (var uwr = UnityWebRequestTexture.GetTexture("file:///" + name))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                Middle.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/middle");
            }
            else
            {
                var texture = DownloadHandlerTexture.GetContent(uwr);
                SetPicOffsetTilling(texture, Middle);
                Middle.GetComponent<Renderer>().material.mainTexture = texture;
            }

            uwr.Dispose();
            Resources.UnloadUnusedAssets();
        }
    }


    /// <summary>
    /// Middle counterpart of LoadTopwebpIE.
    /// </summary>
    IEnumerator LoadMiddlewebpIE(string name)
    {
        using (var uwr = UnityWebRequest.Get(("file:///" + name)))
        {
            yield return uwr.SendWebRequest();
            Error e;

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                Middle.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/middle");
            }
            else
            {
                var texture = uwr.downloadHandler.data.CreateTexture2DFromWebP(true, true, out e);
                if (e == Error.Success)
                {
                    SetPicOffsetTilling(texture, Middle); //本地图片
                    Middle.GetComponent<Renderer>().material.mainTexture = texture;
                }
                else
                {
                    Debug.Log("Webp Load Error : " + e);
                }
            }

            uwr.Dispose();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Bottom image loader; unlike the Top and Middle ones it sends the load-state message after
    /// both success and failure.
    /// </summary>
    IEnumerator LoadBackIE(string name)
    {
        using (var uwr = UnityWebRequestTexture.GetTexture("file:///" + name))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                Bottom.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/back");
            }
            else
            {
                var texture = DownloadHandlerTexture.GetContent(uwr);
                SetPicOffsetTilling(texture, Bottom); //本地图片
                Bottom.GetComponent<Renderer>().material.mainTexture = texture;
            }

            uwr.Dispose();
            Resources.UnloadUnusedAssets();

            // Sent once the back picture is settled, matching the message a back video sends from
            // its prepared handler.
            SetLoadState("==============Unity Send Message============");
        }
    }

    /// <summary>
    /// Bottom WebP loader; the message is sent whether decoding succeeded, failed or the request
    /// errored.
    /// </summary>
    IEnumerator LoadBackwebpIE(string name)
    {
        using (var uwr = UnityWebRequest.Get("file:///" + name))
        {
            yield return uwr.SendWebRequest();
            Error e;

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                Bottom.GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/back");
            }
            else
            {
                var texture = uwr.downloadHandler.data.CreateTexture2DFromWebP(true, true, out e);
                if (e == Error.Success)
                {
                    SetPicOffsetTilling(texture, Bottom); //本地图片
                    Bottom.GetComponent<Renderer>().material.mainTexture = texture;
                }
                else
                {
                    Debug.Log("Webp Load Error : " + e);
                }
            }

            SetLoadState("==============Unity Send Message============");

            uwr.Dispose();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Loads one WebP side panel into the object found at the given hierarchy path, such as
    /// "Bottom/on"; panels get no aspect fitting.
    /// </summary>
    IEnumerator LoadSidewebpIE(string name, String obj)
    {
        using (var uwr = UnityWebRequest.Get(("file:///" + name)))
        {
            yield return uwr.SendWebRequest();
            Error e;

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                // Side panels fall back to the built-in top texture, not a dedicated side texture.
                GameObject.Find(obj).GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
            }
            else
            {
                var texture = uwr.downloadHandler.data.CreateTexture2DFromWebP(true, true, out e);
                if (e == Error.Success)
                {
                    GameObject.Find(obj).GetComponent<Renderer>().material.mainTexture = texture;
                }
                else
                {
                    Debug.Log("Webp Load Error : " + e);
                }
            }

            uwr.Dispose();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// JPEG counterpart of LoadSidewebpIE, with the same fallback and no fitting.
    /// </summary>
    IEnumerator LoadSideIE(string name, String obj)
    {
        using (var uwr = UnityWebRequestTexture.GetTexture("file:///" + name))
        {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                GameObject.Find(obj).GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
            }
            else
            {
                var texture = DownloadHandlerTexture.GetContent(uwr);
                GameObject.Find(obj).GetComponent<Renderer>().material.mainTexture = texture;
            }

            uwr.Dispose();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Same fitting as SetOffsetTilling but using a picture's size; for a 1080x1920 portrait image
    /// the scale is 1.778 and the offset -0.389, so u runs from -0.389 to 1.389 around the centre.
    /// </summary>
    private void SetPicOffsetTilling(Texture texture, GameObject obj)
    {
        var block = new MaterialPropertyBlock();
        var width = (float) texture.width;
        var height = (float) texture.height;
        Debug.Log("VideoPlayer==========>" + width + height);
        obj.GetComponent<Renderer>().GetPropertyBlock(block);
        block.SetVector("_MainTex_ST", new Vector4(height / width, 1, 0.5f - height / width / 2, 0));
        obj.GetComponent<Renderer>().SetPropertyBlock(block);
    }

    /// <summary>
    /// Puts the built-in top texture on any object found by the given name or path.
    /// </summary>
    private void LoadNormalSide(string obj)
    {
        GameObject.Find(obj).GetComponent<Renderer>().material.mainTexture = (Texture) Resources.Load("ZHENGZE/top");
    }

    //几个功能杂接口
    private void ReLoadScene()
    {
        // Reloads the current scene by build index, so Awake runs again and everything loaded at
        // runtime is gone.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Sets the physics step to 1/(value+15) seconds; "45" gives 1/60, about 0.0167 s.
    /// </summary>
    private void SetFixedTime(string fixtimestr)
    {
        // float.Parse follows the device culture and throws on text it cannot read; nothing here
        // catches it.
        Time.fixedDeltaTime = 1 / (float.Parse(fixtimestr) + 15);
    }


    /// <summary>
    /// Sets the global time scale; 0 pauses time-scaled updates and 1 is normal speed.
    /// </summary>
    private void SetScaleTime(string scaleTimestr)
    {
        Time.timeScale = float.Parse(scaleTimestr);
    }

    /// <summary>
    /// Returns the wallpaperName preference; with no stored key PlayerPrefs returns an empty
    /// string.
    /// </summary>
    private string GetWallpaperName()
    {
        return PlayerPrefs.GetString("wallpaperName");
    }


    // ReSharper disable Unity.PerformanceAnalysis
    private JsonData ReadJsonData(string filepath)
    {
        // A missing file gives null, so the first indexer in ReadJosnSetting throws and
        // SetJsonToPaper falls back to ClearData.
        if (!File.Exists(filepath))
        {
            return null;
        }

        // The stream opens read and write with no sharing, so the file must not be held open
        // elsewhere; it is closed before parsing, so malformed JSON does not leave it open.
        FileStream fs = new FileStream(filepath, FileMode.Open);
        StreamReader sr = new StreamReader(fs);
        var json = sr.ReadToEnd();
        if (fs != null)
        {
            fs.Close();
        }

        if (sr != null)
        {
            sr.Close();
        }

        // The whole file is parsed into one JsonData tree; malformed text throws here and is
        // caught by SetJsonToPaper.
        return JsonMapper.ToObject(json);
    }

    /// <summary>
    /// Applies data.json, and on any error resets all three layers and the filter to the defaults
    /// in ClearData, so a half-applied file never stays in effect.
    /// </summary>
    private void SetJsonToPaper(string filepath)
    {
        try
        {
            ReadJosnSetting(filepath);
        }
        catch (Exception e)
        {
            ClearData();
        }
    }

    /// <summary>
    /// Static, so it looks the layer objects up by name instead of using the fields; it sets the
    /// defaults used whenever data.json is missing or unreadable.
    /// </summary>
    private static void ClearData()
    {
        // Top defaults: gain 0.01, no weak factor, centred position, speed 0.2, rotation 2.
        GameObject go = GameObject.Find("Top");
        go.GetComponent<NewBehaviourScript>().gain = 0.01f;
        go.GetComponent<NewBehaviourScript>().WeakFactor = 0f;
        go.GetComponent<NewBehaviourScript>().screenPos.x = 0;
        go.GetComponent<NewBehaviourScript>().screenPos.y = 0;

        go.GetComponent<MoveSpeed>().speed = 0.2f;
        go.GetComponent<MoveSpeed>().rotationSpeed = 2;
        go.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/NormalMod");

        go = GameObject.Find("Middle");
        go.GetComponent<NewBehaviourScript>().gain = 0.01f;
        go.GetComponent<NewBehaviourScript>().WeakFactor = 0f;
        go.GetComponent<NewBehaviourScript>().screenPos.x = 0;
        go.GetComponent<NewBehaviourScript>().screenPos.y = 0;
        go.GetComponent<MoveSpeed>().speed = -0.2f;
        go.GetComponent<MoveSpeed>().rotationSpeed = 2;
        go.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/NormalMod");

        // Bottom defaults differ: gain 0, speed -0.6 and rotation 0, while Middle uses gain 0.01,
        // speed -0.2 and rotation 2.
        go = GameObject.Find("Bottom");
        go.GetComponent<NewBehaviourScript>().gain = 0f;
        go.GetComponent<NewBehaviourScript>().WeakFactor = 0f;
        go.GetComponent<NewBehaviourScript>().screenPos.x = 0;
        go.GetComponent<NewBehaviourScript>().screenPos.y = 0;
        go.GetComponent<MoveSpeed>().speed = -0.6f;
        go.GetComponent<MoveSpeed>().rotationSpeed = 0;
        go.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/NormalMod");


        // A null filter name is the same value used when the JSON has no Camera filter.
        GameObject.Find("TopFx").GetComponent<CameraFilter>().SetFilter(null);
    }

    /// <summary>
    /// Reads sections top, middle and back, in that order, and then Camera; a failure in a later
    /// section throws after earlier sections were applied, and ClearData then overwrites them all.
    /// </summary>
    private void ReadJosnSetting(String filepath)
    {
        JsonData root = ReadJsonData(filepath);

        GameObject go = GameObject.Find("Top");
        // gain, speed, rotate and script are required; a missing or unparsable one aborts the
        // whole read.
        go.GetComponent<NewBehaviourScript>().gain = float.Parse(root["top"]["gain"].ToString());
        try
        {
            // weak, posx and posy are optional, but the first failure skips the rest, so a missing
            // weak also leaves posx and posy unchanged.
            go.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(root["top"]["weak"].ToString());
            go.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(root["top"]["posx"].ToString());
            go.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(root["top"]["posy"].ToString());
        }
        catch (Exception e)
        {
        }

        go.GetComponent<MoveSpeed>().speed = float.Parse(root["top"]["speed"].ToString());
        go.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(root["top"]["rotate"].ToString());
        // The script value is passed to Shader.Find unchanged, so it must be a full name such as
        // ScreenEffect/NormalMod, which is what SaveAllToJson writes.
        go.GetComponent<Renderer>().material.shader = Shader.Find(root["top"]["script"].ToString());

        go = GameObject.Find("Middle");
        go.GetComponent<NewBehaviourScript>().gain = float.Parse(root["middle"]["gain"].ToString());
        try
        {
            go.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(root["middle"]["weak"].ToString());
            go.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(root["middle"]["posx"].ToString());
            go.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(root["middle"]["posy"].ToString());
        }
        catch (Exception e)
        {
        }

        go.GetComponent<MoveSpeed>().speed = float.Parse(root["middle"]["speed"].ToString());
        go.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(root["middle"]["rotate"].ToString());
        go.GetComponent<Renderer>().material.shader = Shader.Find(root["middle"]["script"].ToString());

        go = GameObject.Find("Bottom");
        go.GetComponent<NewBehaviourScript>().gain = float.Parse(root["back"]["gain"].ToString());
        try
        {
            go.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(root["back"]["weak"].ToString());
            go.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(root["back"]["posx"].ToString());
            go.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(root["back"]["posy"].ToString());
        }
        catch (Exception e)
        {
        }

        go.GetComponent<MoveSpeed>().speed = float.Parse(root["back"]["speed"].ToString());
        go.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(root["back"]["rotate"].ToString());
        go.GetComponent<Renderer>().material.shader = Shader.Find(root["back"]["script"].ToString());

        // The Camera section is optional; when it is absent or unreadable the filter is cleared.
        try
        {
            GameObject.Find("TopFx").GetComponent<CameraFilter>().SetFilter(root["Camera"]["Filter"].ToString());
        }
        catch (Exception e)
        {
            GameObject.Find("TopFx").GetComponent<CameraFilter>().SetFilter(null);
        }
    }

    //保存配置到json
    private void SaveAllToJson(String filepath)
    {
        #region JSON进行CURD操作

        // Writes each layer's live values as strings with three decimals, for example a speed of
        // 0.2 becomes "0.200", which ReadJosnSetting parses back with float.Parse.
        GameObject go = GameObject.Find("Middle");
        JsonData middleJson = new JsonData();
        middleJson["gain"] = go.GetComponent<NewBehaviourScript>().gain.ToString("f3");
        middleJson["weak"] = go.GetComponent<NewBehaviourScript>().WeakFactor.ToString("f3");
        middleJson["posx"] = go.GetComponent<NewBehaviourScript>().screenPos.x.ToString("f3");
        middleJson["posy"] = go.GetComponent<NewBehaviourScript>().screenPos.y.ToString("f3");
        middleJson["speed"] = go.GetComponent<MoveSpeed>().speed.ToString("f3");
        middleJson["rotate"] = go.GetComponent<MoveSpeed>().rotationSpeed.ToString("f3");
        // Stores the full shader name, so the file works with ReadJosnSetting, while the
        // Set*Shader methods take a name without the ScreenEffect/ prefix.
        middleJson["script"] = go.GetComponent<Renderer>().material.shader.name;

        go = GameObject.Find("Bottom");
        JsonData backJson = new JsonData();
        backJson["gain"] = go.GetComponent<NewBehaviourScript>().gain.ToString("f3");
        backJson["weak"] = go.GetComponent<NewBehaviourScript>().WeakFactor.ToString("f3");
        backJson["posx"] = go.GetComponent<NewBehaviourScript>().screenPos.x.ToString("f3");
        backJson["posy"] = go.GetComponent<NewBehaviourScript>().screenPos.y.ToString("f3");
        backJson["speed"] = go.GetComponent<MoveSpeed>().speed.ToString("f3");
        backJson["rotate"] = go.GetComponent<MoveSpeed>().rotationSpeed.ToString("f3");
        backJson["script"] = go.GetComponent<Renderer>().material.shader.name;

        go = GameObject.Find("Top");
        JsonData topJson = new JsonData();
        topJson["gain"] = go.GetComponent<NewBehaviourScript>().gain.ToString("f3");
        topJson["weak"] = go.GetComponent<NewBehaviourScript>().WeakFactor.ToString("f3");
        topJson["posx"] = go.GetComponent<NewBehaviourScript>().screenPos.x.ToString("f3");
        topJson["posy"] = go.GetComponent<NewBehaviourScript>().screenPos.y.ToString("f3");
        topJson["speed"] = go.GetComponent<MoveSpeed>().speed.ToString("f3");
        topJson["rotate"] = go.GetComponent<MoveSpeed>().rotationSpeed.ToString("f3");
        topJson["script"] = go.GetComponent<Renderer>().material.shader.name;

        JsonData cameras = new JsonData();
        cameras["Filter"] = GameObject.Find("TopFx").GetComponent<CameraFilter>().FilterName;

        // The objects are added to a list and read back by position, so the order of these Add
        // calls must match the indexes below.
        JsonData jd = new JsonData();
        jd.Add(topJson);
        jd.Add(middleJson);
        jd.Add(backJson);
        jd.Add(cameras);

        // Key names and casing (top, middle, back, Camera/Filter) must match ReadJosnSetting
        // exactly.
        var root = new JsonData();
        root["top"] = jd[0];
        root["middle"] = jd[1];
        root["back"] = jd[2];
        root["Camera"] = jd[3];
        String jsonStr = root.ToJson();

        string result = ParseJsonData(jsonStr);
        // filepath is a folder and the file name is appended here, matching the path
        // LoadLocalResource reads.
        CreatJsonFile(result, filepath + "/data.json");

        #endregion
    }


    /// <summary>
    /// Replaces the whole file: an existing file is deleted first, then a new one is created and
    /// written.
    /// </summary>
    private void CreatJsonFile(string jsonStr, string filepath)
    {
        FileInfo f = new FileInfo(filepath);
        StreamWriter sw;
        if (!f.Exists)
        {
            sw = f.CreateText();
            print("文件不存在，创建数据");
        }
        else
        {
            f.Delete();
            print("文件已经存在，删除数据");
            sw = f.CreateText();
        }

        sw.Write(jsonStr);
        sw.Close();
    }

    private string ParseJsonData(string json)
    {
        return new Regex("(?i)\\\\[uU]([0-9a-f]{4})").Replace(json, m =>
            ((char) Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }

    //========================================Back
    void SetBackGain(string setGain)
    {
        // Each setter parses its text with float.Parse and assigns a single field on Bottom; text
        // that cannot be parsed throws and the value stays unchanged.
        Bottom.GetComponent<NewBehaviourScript>().gain = float.Parse(setGain);
    }

    void SetBackWeak(string setGain)
    {
        Bottom.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(setGain);
    }

    void SetBackSpeed(string setGain)
    {
        Bottom.GetComponent<MoveSpeed>().speed = float.Parse(setGain);
    }

    void SetBackRotate(string setGain)
    {
        Bottom.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(setGain);
    }

    void SetBackPosx(string setGain)
    {
        Bottom.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(setGain);
    }

    void SetBackPosy(string setGain)
    {
        Bottom.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(setGain);
    }

    void SetBackShader(string setGain)
    {
        // The ScreenEffect/ prefix is added here, so "NormalModHight" selects the shader that
        // LoadMask requires.
        Bottom.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/" + setGain);
    }

    //========================================Middle
    void SetMiddleGain(string setGain)
    {
        // Middle setters follow the same pattern as the Bottom ones.
        Middle.GetComponent<NewBehaviourScript>().gain = float.Parse(setGain);
    }

    void SetMiddleWeak(string setGain)
    {
        Middle.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(setGain);
    }

    void SetMiddleSpeed(string setGain)
    {
        Middle.GetComponent<MoveSpeed>().speed = float.Parse(setGain);
    }

    void SetMiddleRotate(string setGain)
    {
        Middle.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(setGain);
    }

    void SetMiddlePosx(string setGain)
    {
        Middle.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(setGain);
    }

    void SetMiddlePosy(string setGain)
    {
        Middle.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(setGain);
    }

    void SetMiddleShader(string setGain)
    {
        // As with the Bottom shader setter, the argument is a name without the ScreenEffect/
        // prefix.
        Middle.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/" + setGain);
    }


    //========================================Top
    void SetTopGain(string setGain)
    {
        // Top setters follow the same pattern, writing to the Top layer's components.
        Top.GetComponent<NewBehaviourScript>().gain = float.Parse(setGain);
    }

    void SetTopWeak(string setGain)
    {
        Top.GetComponent<NewBehaviourScript>().WeakFactor = float.Parse(setGain);
    }

    void SetTopSpeed(string setGain)
    {
        Top.GetComponent<MoveSpeed>().speed = float.Parse(setGain);
    }

    void SetTopRotate(string setGain)
    {
        Top.GetComponent<MoveSpeed>().rotationSpeed = float.Parse(setGain);
    }

    void SetTopPosx(string setGain)
    {
        Top.GetComponent<NewBehaviourScript>().screenPos.x = float.Parse(setGain);
    }

    void SetTopPosy(string setGain)
    {
        Top.GetComponent<NewBehaviourScript>().screenPos.y = float.Parse(setGain);
    }

    void SetTopShader(string setGain)
    {
        // A wrong name makes Shader.Find find no shader, so check against the names used in
        // data.json.
        Top.GetComponent<Renderer>().material.shader = Shader.Find("ScreenEffect/" + setGain);
    }
    
    /// <summary>
    /// Returns the full paths of the folder's direct subfolders only, not deeper ones.
    /// </summary>
    private string[] GetPathMenu(string MenuPath)
    {
        return Directory.GetDirectories(MenuPath, "*");
    }


    /// <summary>
    /// Clears the Setting object's rotation before capturing, so the screenshot shows the wallpaper
    /// without the current tilt.
    /// </summary>
    private void SaveScreenToFile(string path)
    {
        GameObject.Find("Setting").transform.localEulerAngles = Vector3.zero;
        Debug.Log("Screen:" + path);
        ScreenCapture.CaptureScreenshot(path);
    }


    /// <summary>
    /// Saves the rate for Init, which uses 1/rate for the gyro, and sets the physics step now; 30
    /// gives a gyro interval of 1/30 s at the next Init and a fixed step of 1/45 s.
    /// </summary>
    void setGyroRate(String gyro)
    {
        PlayerPrefs.SetFloat("gyroRate", float.Parse(gyro));
        // The gyro interval itself is not changed here; it changes only when Init runs on the next
        // LoadLocalResource.
        SetFixedTime(gyro);
    }

    /// <summary>
    /// Only saved; the gyroscope component gets the new range the next time Init runs.
    /// </summary>
    void setRotateRange(String range)
    {
        PlayerPrefs.SetFloat("rotateRange", float.Parse(range));
    }
}
