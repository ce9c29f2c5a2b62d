/*
 * Turns keyboard and touch input into movement, roll and camera commands while the game is
 * running. On editor, web and Flash platforms Update polls the Horizontal/Vertical axes and Left
 * Shift. Elsewhere FingerGestures callbacks, registered in OnEnable, record finger state that
 * Update turns into commands each frame. The first finger on the left half of the screen becomes
 * the movement finger, and its offset from the on-screen joystick centre is pushed as
 * GE_START_MOVE every frame. The first finger on the right half becomes the camera finger, and its
 * offset from where it landed turns or tilts SceneCamera every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private const float DoubleClickTime = 0.2f;  // 双击的最大时间间隔
    /// <summary>
    /// Dead zone in pixels for horizontal camera drags; the horizontal offset must exceed it before
    /// the camera turns.
    /// </summary>
    private static float IGNORE_MOVE_RANGE = 0.1f;
    /// <summary>
    /// Dead zone in pixels for vertical camera drags, checked only when the vertical offset is the
    /// larger one.
    /// </summary>
    private static float IGNORE_CAM_MOVE_RANGE = 50;

    /// <summary>
    /// OnFingerTap compares the tap count with this using ==, so only single taps roll.
    /// </summary>
    private const int rollTapCount = 1;

    /// <summary>
    /// Set in Start with integer division before the float assignment, e.g. 1365 becomes 682; x at
    /// or below it is the move side, and x at or above it is the camera side.
    /// </summary>
    private float HALF_SCREEN_WIDTH;
    /// <summary>
    /// -1 means no finger owns movement, so only one finger can hold it at a time.
    /// </summary>
    private int moveFingerIndex = -1;  // 开始移动的角色的 fingerIndex
    private Vector2 currentTouchPos = Vector2.zero;
    /// <summary>
    /// Stays zero until DealFingerMove first computes it from the joystick's screen position, and
    /// it is reused after that.
    /// </summary>
    private Vector2 clickCenterPos = Vector2.zero;  // 对移动的手指的初始位置

    private bool isInTouch;  // 是否已经触碰屏幕(输入端)

    /// <summary>
    /// Compared with a squared length, so 40000 stands for an offset 200 pixels long.
    /// </summary>
    private static int CheckRollMinDistance = 40000;
    private static float CheckRollMinTime = 0.2f;

    private float touchStartTime;	// 点击屏幕的起始时间(输入端)

    /// <summary>
    /// -1 means no finger owns the camera.
    /// </summary>
    private int cameraFingerIndex = -1;  // 开始移动的角色的 cameraFingerIndex 
    private Vector2 currCamTouchPos = Vector2.zero;
    /// <summary>
    /// Set where the camera finger lands and not moved while it drags, so DealMoveCamera applies
    /// the offset from this point on every frame.
    /// </summary>
    private Vector2 clickCamCenterPos = Vector2.zero;  // 对移动的手指的初始位置

    private bool isControlCamera = false;  // 是否正在控制相机(输入端)

    private float lastFingerDownTime;		// 最后一次点击屏幕的时间
    public int requiredTapCount = 2;		// 判定为重置相机点击的次数

    // 最右侧按钮的范围
    float btnWidth = 300.0f;
    /// <summary>
    /// With btnWidth this marks a square measured from the right edge and up from y = 0, where
    /// double taps do not reset the camera.
    /// </summary>
    float btnHeight = 300.0f;


    void Start()
    {
        HALF_SCREEN_WIDTH = Screen.width / 2;
    }

    void Update()
    {
        // Nothing is pushed while the game is not running, but the finger callbacks still update
        // their state.
        if (!GameInfoManager.Instance.IsGameRuning())
        {
            return;
        }

        // 有关移动输入的Update
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsWebPlayer ||
            Application.platform == RuntimePlatform.FlashPlayer ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            // Keyboard input replaces touch movement here, but the camera block below runs on
            // every platform.
            UpdateInputInPc();
        }
        else if (isInTouch)
        {
            DealFingerMove(currentTouchPos);
        }

        // 有关相机输入的Update
        if (isControlCamera)
        {
            // Runs every frame the camera finger is held, even when it is still, because the
            // offset is measured from the press point.
            DealMoveCamera(currCamTouchPos);
        }
    }

    private void UpdateInputInPc()
    {
        float horiMove = Input.GetAxis("Horizontal");
        float vertMove = Input.GetAxis("Vertical");
        float IGNORE_PC_MOVE = 0.1f;
        // During bullet time the dead zone drops from 0.1 to 0.01.
        if (BulletTimeSystem.Instance.IsPlaying)
        {
            IGNORE_PC_MOVE *= 0.1f;
        }
        // If either axis passes the threshold, both axis values are sent as strings. Otherwise
        // GE_STOP_MOVE is pushed on every idle frame.
        if (Mathf.Abs(horiMove) >= IGNORE_PC_MOVE ||
            Mathf.Abs(vertMove) >= IGNORE_PC_MOVE)
        {
            List<string> moveParams = new List<string>();
            moveParams.Add(horiMove.ToString());
            moveParams.Add(vertMove.ToString());
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_START_MOVE, moveParams);
        }
        else
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_STOP_MOVE);
        }

        // GetKeyUp fires once, when Shift is released, so holding it triggers one roll.
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_START_ROLL);
        }
    }

    /// <summary>
    /// The FingerGestures events are static and keep these handlers until OnDisable removes them,
    /// so every += here needs a matching -= there.
    /// </summary>
    void OnEnable()
    {
        Debug.Log("Registering finger gesture events from C# script");

        // simple events:
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnFingerMoveBegin += FingerGestures_OnFingerMoveBegin;
        FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
        FingerGestures.OnFingerMoveEnd += FingerGestures_OnFingerMoveEnd;
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
        FingerGestures.OnPinchMove += FingerGestures_OnPinchMove;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        FingerGestures.OnFingerMoveBegin -= FingerGestures_OnFingerMoveBegin;
        FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;
        FingerGestures.OnFingerMoveEnd -= FingerGestures_OnFingerMoveEnd;
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
        FingerGestures.OnPinchMove -= FingerGestures_OnPinchMove;
    }

    #region finger gestures events handler

    // 每个手指到达/离开屏幕时都会发出事件
    void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        // 移动输入端
        if (IsInMoveRange(fingerPos) && moveFingerIndex == -1)
        {
            // The move side is checked first, so a finger exactly on the middle line, which both
            // range checks accept, goes to movement when it is free. A finger landing on a side
            // that is already owned is ignored.
            moveFingerIndex = fingerIndex;
            currentTouchPos = fingerPos;
            isInTouch = true;
            touchStartTime = TimeSystem.Instance.GetTimeNow();
            List<string> vParam = new List<string>();
            vParam.Add(fingerPos.x.ToString());
            vParam.Add(fingerPos.y.ToString());
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_FINGER_DOWN, vParam);
        }
        // 相机输入端
        else if (IsInCameraRange(fingerPos) && cameraFingerIndex == -1)
        {
            cameraFingerIndex = fingerIndex;
            isControlCamera = true;
            // Anchor and current point both start at the landing point, so the first camera offset
            // is zero.
            currCamTouchPos = clickCamCenterPos = fingerPos;
        }
    }


    // 每个手指到达/离开屏幕时都会发出事件
    void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        // Only the finger that claimed a role releases it; lifting any other finger changes
        // nothing.
        if (moveFingerIndex == fingerIndex)
        {
            moveFingerIndex = -1;
            currentTouchPos = Vector2.zero;
            isInTouch = false;
            touchStartTime = 0.0f;
            // GE_STOP_MOVE is pushed before GE_FINGER_UP.
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_STOP_MOVE);
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_FINGER_UP);
        }
        else if (cameraFingerIndex == fingerIndex)
        {
            cameraFingerIndex = -1;
            currCamTouchPos = clickCamCenterPos = Vector2.zero;
            isControlCamera	= false;
        }
    }

    // 每个手指开始移动时都会发出事件
    void FingerGestures_OnFingerMoveBegin(int fingerIndex, Vector2 fingerPos)
    {
    }

    // 每个手指浮动时都有事件 全拖动事件  作用：我需要左边的摇杆做拖动，右边的区域以及按钮的区域作为相机拖动
    void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos)
    {
        // 角色移动
        if (fingerIndex == moveFingerIndex)
        {
            // CheckInRange returns true for every input, so each move of the movement finger
            // updates currentTouchPos here.
            if (CheckInRange(clickCenterPos, fingerPos, 150.0f))
            {
                currentTouchPos = fingerPos;
                isInTouch = true;
            }
            else
            {
                isInTouch = false;
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_STOP_MOVE);
            }
        }
        // 相机移动
        else if(fingerIndex == cameraFingerIndex)
        {
            if (CheckInRange(currCamTouchPos, fingerPos, 200.0f))
            {
                // DealMoveCamera reads this point on the next Update.
                currCamTouchPos = fingerPos;
            }
        }
    }

    /// <summary>
    /// The two checks are independent. A tap count of 2 or more on the right half, outside the
    /// corner button square and with no camera finger held, resets the camera. A tap count of
    /// exactly 1 in the left half, with y below half the screen height, pushes GE_START_ROLL.
    /// </summary>
    void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
        // 双击事件
        if (tapCount >= requiredTapCount && IsInCameraRange(fingerPos) && !IsInBtnRange(fingerPos))
        {
            if (cameraFingerIndex == -1)
            {
                SceneCamera.Instance.ResetCamera();
            }
        }

        // 翻滚事件
        if (IsInTabRollRange(fingerPos))
        {
            if (tapCount == rollTapCount)
            {
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_START_ROLL);
            }
        }
    }

    // 每个手指停止移动时都会发出事件
    void FingerGestures_OnFingerMoveEnd(int fingerIndex, Vector2 fingerPos)
    {
    }

    void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        // The pinch delta goes to Zoom unchanged, wherever the fingers are.
        SceneCamera.Instance.Zoom(delta);
    }
    #endregion

    /// <summary>
    /// Ignores its arguments and returns true.
    /// </summary>
    bool CheckInRange(Vector2 pos1, Vector2 pos2, float range)
    {
        return true;
    }

    // 处理手指触控移动后的事件
    void DealFingerMove(Vector2 fingerPos)
    {
        if (isInTouch)
        {
            // Zero marks the joystick centre as not yet computed; the UI camera converts the
            // joystick's world position to screen pixels once.
            if (clickCenterPos == Vector2.zero)
            {
                clickCenterPos = UIGoManager.Instance.UI2DCamera.WorldToScreenPoint(UIGoManager.Instance.gameControlDirection.transform.position);
            }

            // 得到摇杆的中心位置，然后将两个点连线作为新的角色移动的朝向
            Vector2 distance = fingerPos - clickCenterPos;
            // The offset is sent raw and not normalised, e.g. finger (300, 250) with centre (200,
            // 200) sends "100" and "50".
            List<string> moveParams = new List<string>();
            moveParams.Add(distance.x.ToString());
            moveParams.Add(distance.y.ToString());
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_START_MOVE, moveParams);
        }
    }

    // 检测当前是否可以进行翻滚
    bool CheckIsSwipe(Vector2 distance)
    {
        // Offset (120, 160) has squared length 14400 + 25600 = 40000 and passes; a passing check
        // also zeroes touchStartTime.
        if (distance.SqrMagnitude() >= CheckRollMinDistance)
        {
            touchStartTime = 0.0f;                
            return true;
        }
        return false;
    }

    // 旋转镜头
    void DealMoveCamera(Vector2 currCamTouchPos)
    {
        if (clickCamCenterPos != Vector2.zero)
        {
            float nLenX = currCamTouchPos.x - clickCamCenterPos.x;
            float nLenY = currCamTouchPos.y - clickCamCenterPos.y;

            // The larger axis of the offset decides whether the camera turns or tilts, so a
            // diagonal drag does only one of the two.
            if (Mathf.Abs(nLenX) > Mathf.Abs(nLenY))
            {
                if (Mathf.Abs(nLenX) > IGNORE_MOVE_RANGE)
                {
                    // A 100-pixel drag to the right calls AddDirection(0.1) every frame.
                    SceneCamera.Instance.AddDirection(nLenX * 0.001f);
                }
            }
            else
            {
                if (Mathf.Abs(nLenY) > IGNORE_CAM_MOVE_RANGE)
                {
                    // nLenY 200 on an 800-pixel-high screen calls UpDown(0.25) and Zoom(0.02) each
                    // frame.
                    SceneCamera.Instance.UpDown(nLenY / Screen.height);
                    SceneCamera.Instance.Zoom(nLenY / 10000);
                }
            }
        }
    }

    bool IsInMoveRange(Vector2 pos)
    {
        if (pos.x <= HALF_SCREEN_WIDTH
            && pos.y >= 0
            && pos.y < Screen.height)
        {
            return true;
        }
        return false;
    }

    bool IsInTabRollRange(Vector2 pos)
    {
        // Integer division means y must stay below the truncated half of Screen.height.
        if (pos.x <= HALF_SCREEN_WIDTH
            && pos.y >= 0
            && pos.y < Screen.height / 2)
        {
            return true;
        }
        return false;
    }

    bool IsInActionRange(Vector2 pos)
    {
        return !IsInMoveRange(pos);
    }

    bool IsInCameraRange(Vector2 pos)
    {
        if (pos.x >= HALF_SCREEN_WIDTH
            && pos.y >= 0
            && pos.y < Screen.height)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否在最右侧按钮的区域内。
    /// </summary>
    /// <param name="fingerPos"></param>
    /// <returns></returns>
    bool IsInBtnRange(Vector2 fingerPos)
    {
        // On a 1280-wide screen, (1000, 100) is 280 from the right edge and below 300, so it is
        // inside.
        if (fingerPos.y <= btnHeight && Screen.width - fingerPos.x <= btnWidth)
        {
            return true;
        }
        return false;
    }
}
