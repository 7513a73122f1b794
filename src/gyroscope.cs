/*
 * Turns this object by the device gyroscope's rotation rate and keeps it near its starting view.
 * Awake records whether a gyroscope exists and enables it, Start sets the sample rate only when
 * one exists, and each physics step applies the new angles only in that case.
 */
using UnityEngine;
public class gyroscope : MonoBehaviour
{
    bool gyinfo = false;
    //即时偏转角
    Vector3 nowEuler;
    //即时转动
    Gyroscope gyro;
    public float speedRot;
    public float gyroRate;
    //旋转限制范围
    public float rotateRange;
    //开启陀螺仪功能
    void Awake()
    {
        gyinfo = SystemInfo.supportsGyroscope;
        gyro = Input.gyro;
        gyro.enabled = true;
    }
    void Start()
    {
        if(gyinfo)
        {
            // The rate is samples per second and the interval is seconds, so 60 gives about 0.0167
            // s.
            gyro.updateInterval = 1 / gyroRate;
        }
        
    }
    void FixedUpdate()
    {
        //判断陀螺仪是否可用
        if (gyinfo)
        {
            CameraContr();
        }
    }

    private void CameraContr()
    {
        //获得即时偏转角
        nowEuler = gyro.rotationRate;
        //得到速度
        Vector2 Speed = new Vector2(-nowEuler.y * speedRot, nowEuler.x * speedRot);
        Vector3 Euler = transform.localEulerAngles;
        //判断速度是否较大
        if (System.Math.Sqrt(Speed.x * Speed.x + Speed.y * Speed.y) > 0.001f)
        {
            Vector3 targetEuler = new Vector3(Euler.x + Speed.x, Euler.y + Speed.y, 0);
            //判断是否超过旋转阈值
            if (targetEuler.x > rotateRange && targetEuler.x < 180) targetEuler.x = rotateRange;
            if (targetEuler.x < (360 - rotateRange) && targetEuler.x > 180) targetEuler.x = 360 - rotateRange;

            if (targetEuler.y > 0.75f * rotateRange && targetEuler.y < 180) targetEuler.y = 0.75f * rotateRange;
            if (targetEuler.y < (360 - 0.75f * rotateRange) && targetEuler.y > 180) targetEuler.y = 360 - 0.75f * rotateRange;

            transform.localEulerAngles = targetEuler;
        }
    }
}
