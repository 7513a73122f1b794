// Stand-in for the WebP plug-in, which no registry here serves: decodes with SkiaSharp.
using SkiaSharp;
using UnityEngine;

namespace WebP
{
    public enum Error
    {
        Success,
        DecodingError
    }

    public static class Texture2DExt
    {
        public static Texture2D CreateTexture2DFromWebP(this byte[] data, bool mipmaps, bool linear, out Error error)
        {
            var texture = Texture2D.Decode(data, "", SKEncodedImageFormat.Webp);
            error = texture == null ? Error.DecodingError : Error.Success;
            return texture;
        }
    }
}
