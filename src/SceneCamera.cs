/*
 * Drives the main camera in a level. The camera looks at the point set by lookAt (the hero) from
 * behind and above: its horizontal direction and tilt are angles in degrees, and the zoom (0..1)
 * picks the distance between the config row's minDis and maxDis. Tick places it each frame and
 * adds the running shake. Camera animations (SetCameraAnimation, and the zoom back after bullet
 * time) run on the hero's normal-speed delta, so bullet time does not slow them.
 */
using System;
using UnityEngine;

public class SceneCamera
{
    public static readonly SceneCamera Instance = new SceneCamera();

    const float DefaultDirection = 0f;      //默认水平朝向(度), 0 = 看向 +z
    const float DefaultTilt = 45f;          //默认俯角(度)
    const float MinTilt = 10f;
    const float MaxTilt = 80f;
    const float DirectionSpeed = 10f;       //AddDirection 每单位转动的角度
    const float TiltSpeed = 30f;            //UpDown 每单位转动的角度
    const float BulletTimeAnimTime = 0.5f;  //退出子弹时间后拉回镜头的时间

    Camera camera;
    DBC_CAMERA_CFG cfg;
    Vector3 lookPoint = Vector3.zero;
    float zoom;
    float direction;
    float tilt;

    bool isShaking = false;
    float shakeElapsed;

    bool isAnimating = false;
    bool isBulletTimeAnim = false;
    float animTime, animElapsed;
    float fromDirection, toDirection, fromTilt, toTilt, fromZoom, toZoom;

    bool inBulletTime = false;
    float zoomBeforeBulletTime;

    private SceneCamera()
    {
    }

    public void InitCamera()
    {
        camera = Camera.main;
        cfg = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_CAMERA_CFG).Search_Index_EQU<DBC_CAMERA_CFG>(0);
        camera.farClipPlane = cfg.farPlaneDis;
        isShaking = false;
        isAnimating = false;
        isBulletTimeAnim = false;
        inBulletTime = false;
        ResetCamera();
    }

    public void ResetCamera()
    {
        zoom = cfg.defaultZoom;
        direction = DefaultDirection;
        tilt = DefaultTilt;
    }

    public void lookAt(ref Vector3 pos)
    {
        lookPoint = pos;
    }

    public void Tick()
    {
        float deltaTime = TimeSystem.Instance.GetDeltaTime(true);

        if (isAnimating)
        {
            animElapsed += deltaTime;
            float t = animTime > 0 ? Mathf.Clamp01(animElapsed / animTime) : 1f;
            direction = fromDirection + (toDirection - fromDirection) * t;
            tilt = fromTilt + (toTilt - fromTilt) * t;
            zoom = fromZoom + (toZoom - fromZoom) * t;
            if (t >= 1f)
            {
                isAnimating = false;
                isBulletTimeAnim = false;
            }
        }

        float distance = cfg.minDis + (cfg.maxDis - cfg.minDis) * zoom;
        float yaw = direction * Mathf.PI / 180f;
        float pitch = tilt * Mathf.PI / 180f;
        Vector3 forward = new Vector3(Mathf.Sin(yaw) * Mathf.Cos(pitch), -Mathf.Sin(pitch), Mathf.Cos(yaw) * Mathf.Cos(pitch));
        Vector3 pos = lookPoint - forward * distance;

        if (isShaking)
        {
            shakeElapsed += deltaTime;
            if (shakeElapsed >= cfg.shakeTime)
            {
                isShaking = false;
            }
            else
            {
                // Up and down, shakeFreq radians a second, fading out over shakeTime.
                float amount = Mathf.Sin(cfg.shakeFreq * shakeElapsed) * cfg.shakeDis * (1f - shakeElapsed / cfg.shakeTime);
                pos = pos + Vector3.up * amount;
            }
        }

        camera.transform.position = pos;
        camera.transform.rotation = Quaternion.LookRotation(forward);
    }

    public void shake()
    {
        isShaking = true;
        shakeElapsed = 0;
    }

    // delta > 0 brings the camera closer.
    public void Zoom(float delta)
    {
        zoom = Mathf.Clamp01(zoom - delta);
    }

    public float getZoom()
    {
        return zoom;
    }

    public void AddDirection(float delta)
    {
        direction += delta * DirectionSpeed;
    }

    public void UpDown(float delta)
    {
        tilt = Math.Min(MaxTilt, Math.Max(MinTilt, tilt - delta * TiltSpeed));
    }

    // BulletTimeSystem zooms in while bullet time plays; the zoom before it is kept for the exit.
    public void Set2BulletTimeCamera()
    {
        inBulletTime = true;
        zoomBeforeBulletTime = zoom;
    }

    public void ExitBulletTimeCamera()
    {
        if (!inBulletTime)
        {
            return;
        }
        inBulletTime = false;
        StartAnimation(direction, tilt, zoomBeforeBulletTime, BulletTimeAnimTime);
        isBulletTimeAnim = true;
    }

    public bool IsPlayingBulletTimeAnim()
    {
        return isBulletTimeAnim;
    }

    // Turns to the direction and tilt of rotation over time; a zoom below 0 keeps the zoom.
    public void SetCameraAnimation(Quaternion rotation, float zoomTo, float time)
    {
        Vector3 forward = rotation * new Vector3(0, 0, 1);
        float yaw = (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI);
        float pitch = (float)(Math.Asin(Math.Max(-1f, Math.Min(1f, -forward.y))) * 180 / Math.PI);
        // The shorter way round: the difference is brought into -180..180.
        float turn = ((yaw - direction) % 360f + 540f) % 360f - 180f;
        StartAnimation(direction + turn, pitch, zoomTo < 0 ? zoom : zoomTo, time);
    }

    // 角色死亡: the camera stays where the hero fell, then the next hero takes over (or game over).
    public void PlayerDead(Player player)
    {
        Vector3 pos = player.getRealPosition();
        lookAt(ref pos);
        PlayerManager.Instance.OnPlayerDeath();
    }

    void StartAnimation(float directionTo, float tiltTo, float zoomTo, float time)
    {
        fromDirection = direction;
        fromTilt = tilt;
        fromZoom = zoom;
        toDirection = directionTo;
        toTilt = tiltTo;
        toZoom = zoomTo;
        animTime = time;
        animElapsed = 0;
        isAnimating = true;
        isBulletTimeAnim = false;
    }
}
