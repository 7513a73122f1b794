using UnityEngine;
public class gyroscope : MonoBehaviour
{
    bool gyinfo = false;
    //即时偏转角
    Vector3 nowEuler;
    //即时转动
    Gyroscope go;
    public float speedRot;
    public float gyroRate;
    //旋转限制范围
    public float rotateRange;
    //开启陀螺仪功能
    void Awake()
    {
        gyinfo = SystemInfo.supportsGyroscope;
        go = Input.gyro;
        go.enabled = true;
    }
    void Start()
    {
        if(gyinfo)
        {
            // A gyroRate of 10 gives a 0.1 second interval.
            go.updateInterval = 1 / gyroRate;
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
        nowEuler = go.rotationRate;
        //得到速度
        Vector2 Speed = new Vector2(-nowEuler.y * speedRot, nowEuler.x * speedRot);
        Vector3 Euler = transform.localEulerAngles;
        //判断速度是否较大
        if (System.Math.Sqrt(Speed.x * Speed.x + Speed.y * Speed.y) > 0.001f)
        {
            // Roll is forced to zero, so only pitch and yaw follow the rotation rate.
            Vector3 kkk = new Vector3(Euler.x + Speed.x, Euler.y + Speed.y, 0);
            //判断是否超过旋转阈值
            if (kkk.x > rotateRange && kkk.x < 180) kkk.x = rotateRange;
            if (kkk.x < (360 - rotateRange) && kkk.x > 180) kkk.x = 360 - rotateRange;

            // Yaw is limited to three quarters of rotateRange, e.g. 40 gives 30 and 330.
            if (kkk.y > 0.75f * rotateRange && kkk.y < 180) kkk.y = 0.75f * rotateRange;
            if (kkk.y < (360 - 0.75f * rotateRange) && kkk.y > 180) kkk.y = 360 - 0.75f * rotateRange;

            transform.localEulerAngles = kkk;
        }
    }
}
