// Stand-ins for the third-party Unity plug-ins the game calls: AdMobPlugin (ads; shows nothing),
// FingerGestures (touch input; the handlers are plain delegates that the player's side may raise),
// NcEffectBehaviour (effect speed) and MeleeWeaponTrail (sword trail; draws nothing).
using UnityEngine;

public static class AdMobPlugin
{
    public static void ShowBannerView()
    {
    }

    public static void HideBannerView()
    {
    }
}

public static class FingerGestures
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);
    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

    public static FingerDownEventHandler OnFingerDown;
    public static FingerUpEventHandler OnFingerUp;
    public static FingerMoveEventHandler OnFingerMoveBegin;
    public static FingerMoveEventHandler OnFingerMove;
    public static FingerMoveEventHandler OnFingerMoveEnd;
    public static FingerTapEventHandler OnFingerTap;
    public static PinchMoveEventHandler OnPinchMove;
}

public class NcEffectBehaviour : MonoBehaviour
{
    // Hands the new speed to every effect script on the object and below it.
    public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
    {
        if (target == null) return;
        foreach (NcEffectBehaviour effect in target.GetComponentsInChildren<NcEffectBehaviour>())
        {
            effect.OnUpdateEffectSpeed(fSpeedRate, true);
        }
    }

    public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
    {
    }
}

public class MeleeWeaponTrail : MonoBehaviour
{
    public bool Emit { get; set; }
}
