/*
 * Calls a static method on an Android Java player class one second after the component starts,
 * then again every hour.
 */
using System.Threading;
using UnityEngine;

using LitJson;

public class Timer : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
        InvokeRepeating("Report", 1f, 3600f);
    }
    void Report()
    {
        AndroidJNIHelper.debug = true;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.U3dPlayer")) 
        {
            jc.CallStatic("startWorker", "unity report");
        }
    }
}
