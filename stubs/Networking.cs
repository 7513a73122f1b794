// Stand-in for UnityEngine.Networking: the scripts send only file:/// URLs, which are read at once;
// a missing file gives a network error.
using System;
using System.IO;
using SkiaSharp;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string path;
        public DownloadHandler downloadHandler = new DownloadHandler();
        public bool isNetworkError, isHttpError;
        public string error;

        UnityWebRequest(string url) { path = url.Substring("file:///".Length); }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                downloadHandler.data = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose() { }

        internal string fileName => Path.GetFileName(path);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public byte[] data;
    }

    public static class DownloadHandlerTexture
    {
        // Decodes JPG and PNG; the texture is named after its file.
        public static Texture2D GetContent(UnityWebRequest www) =>
            Texture2D.Decode(www.downloadHandler.data, www.fileName, SKEncodedImageFormat.Jpeg, SKEncodedImageFormat.Png);
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => UnityWebRequest.Get(uri);
    }
}
