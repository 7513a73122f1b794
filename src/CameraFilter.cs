/*
 * Plays an effect video through the assigned VideoPlayer, chosen by a filter name. SetFilter is
 * the entry point. A null name disables the player. Any other name is stored and mapped by
 * StringToFilter to a file in the streaming assets folder, which SetCamFilter loads and starts. An
 * unknown name maps to null, which logs a warning and disables the player.
 */
using UnityEngine;
using UnityEngine.Video;

public class CameraFilter : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before SetFilter is called, since every path through SetFilter uses it.
    /// </summary>
    public VideoPlayer VideoPlayer;
	/// <summary>
	/// the name of the Filter
	/// </summary>
	public string FilterName; 
	/// <summary>
    /// Set the currently playing effect filter
	/// </summary>
	public void SetFilter(string name)
    {
        // Returns before FilterName is touched, so FilterName keeps the previous name.
        if (name == null)
        {
            VideoPlayer.enabled = false;
            return;
        }
        // Stored even when the name is unknown, so FilterName can hold a name whose video never
        // plays.
        FilterName = name;
        SetCamFilter(StringToFilter(name));
    }

    /// <summary>
    /// Changes the playback of the effect filter to the video specified by the file path
    /// </summary>
    /// <param name="Filter">the path of filter</param>
    private void SetCamFilter(string Filter)
    {
        if (Filter == null)
        {
            Debug.LogWarning("cant find the Camera Filter");
            VideoPlayer.enabled = false;
            return;
        }
        // Re-enabled here because an earlier null or unknown name may have disabled the player.
        VideoPlayer.enabled = true;
        // The url is a file path, for example "luoye" gives streamingAssetsPath + "/luoye.mp4".
        VideoPlayer.url = Filter;        
        VideoPlayer.Play();
        VideoPlayer.Prepare();
    }

    /// <summary>
    /// converts the filter name to the path of its video
    /// </summary>
    private string StringToFilter(string name)
    {
        // Matching is exact and case-sensitive. Each of the twelve names maps to "<name>.mp4" in
        // streaming assets, and anything else returns null, which SetCamFilter treats as not
        // found.
        switch (name)
        {
            case "guangban":
                return Application.streamingAssetsPath + "/guangban.mp4";
                
            case "luoye":
                return Application.streamingAssetsPath + "/luoye.mp4";
                
            case "paomadeng":
                return Application.streamingAssetsPath + "/paomadeng.mp4";
                
            case "pugongying":
                return Application.streamingAssetsPath + "/pugongying.mp4";
                
            case "shandian":
                return Application.streamingAssetsPath + "/shandian.mp4";
                
            case "yanhua":
                return Application.streamingAssetsPath + "/yanhua.mp4";
                
            case "yanwu":
                return Application.streamingAssetsPath + "/yanwu.mp4";
                
            case "luoyu":
                return Application.streamingAssetsPath + "/luoyu.mp4";                
                
            case "boliyudi":
                return Application.streamingAssetsPath + "/boliyudi.mp4";
                
            case "huoxing":
                return Application.streamingAssetsPath + "/huoxing.mp4";
                
            case "liuxing":
                return Application.streamingAssetsPath + "/liuxing.mp4";
                
            case "xingguang":
                return Application.streamingAssetsPath + "/xingguang.mp4";
                
            default:
                return null;
        }
    }
}
