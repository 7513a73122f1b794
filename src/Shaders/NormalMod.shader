// Placeholder: the renderer is not rebuilt. It declares the shader's name and the properties that
// the scripts set.
Shader "ScreenEffect/NormalMod"
{
    Properties
    {
        _MainTex ("Texture", 2D) = "white" {}
        _Gain ("Gain", Float) = 0
        _Weaken ("Weaken", Float) = 0
        _ScreenPos ("Screen Position", Vector) = (0, 0, 0, 0)
        _CameraVector ("Camera Vector", Vector) = (0, 0, 0, 0)
    }
}
