/*
 * Each fixed step, moves and turns this object and feeds a shader from the rotation of the object
 * named "Setting". Start records the starting local pose and the renderer's material. SpeedContral
 * offsets from that stored pose, so motion never accumulates.
 */
using UnityEngine;

public class MoveSpeed : MonoBehaviour
{
    GameObject cameraSetting;
    Vector3 settingRotation; 
    public float speed = 1; 
    public float rotationSpeed = 1; 
    Vector3 locPosition;
    Vector3 locRotation;
    public Vector2 cameraVector;
    public Material mat;
    void Start()
    {
        cameraSetting = GameObject.Find("Setting");
        locPosition = transform.localPosition;
        locRotation = transform.localEulerAngles;
        mat = GetComponent<Renderer>().material;
    }
    private void FixedUpdate()
    {
        SpeedContral();
    }
    void SpeedContral()
    {
        //Gets the camera angle
        settingRotation = cameraSetting.transform.localEulerAngles;

    
        // Maps Euler angles of 300 or more to negatives, for example 350 becomes -10, so a small
        // tilt either way gives a small signed offset.
        if (settingRotation.x >= 300)
        {
            settingRotation.x = settingRotation.x - 360;
        }
        if (settingRotation.y >= 300)
        {
            settingRotation.y = settingRotation.y - 360;
        }
        if (settingRotation.z >= 300)
        {
            settingRotation.z = settingRotation.z - 360;
        }

        //Updates the camera angle to the shader
        cameraVector.x = settingRotation.x;
        cameraVector.y = settingRotation.y; 
        mat.SetVector("_CameraVector", cameraVector);

        //Controls the movement of the video
        transform.localPosition = new Vector3(settingRotation.x * speed + locPosition.x, settingRotation.y * speed * 0.6f + locPosition.y, settingRotation.z * speed + locPosition.z);
        // Yaw turns opposite to the Setting pitch, scaled by rotationSpeed. The y position offset
        // above uses only 0.6 of speed.
        transform.localEulerAngles = new Vector3(locRotation.x, -settingRotation.x* rotationSpeed+locRotation.y, locRotation.z);
    }


}
