/*
 * Slides the camera from z -0.5 to z -2 over one second. A DOTween tween animates beforePosition,
 * and Update copies it to the camera until it arrives.
 */
using UnityEngine;
using DG.Tweening;

public class Intro : MonoBehaviour
{
    //Camera position
    public Vector3 beforePosition = new Vector3(0, 0, -0.5f);
    public Transform cameraTransform; 

    void Start()
    {
        DOTween.To(() => beforePosition, x => beforePosition = x, new Vector3(0, 0, -2), 1);
    }
    void Update()
    {
        cameraTransform.position = beforePosition;
        if (cameraTransform.position == new Vector3(0, 0, -2))
        {
            enabled = false;
        }
    }
}
