/*
 * Connects the game to a Java billing class on Android. Awake hands the current Unity activity to
 * that class's Init, and the static Billing then maps a product string to a three-digit item code
 * and asks for BuyItem. Purchase results arrive as item codes that grant a bonus and refresh the
 * shop, while an Escape event pauses the game and calls ExitGame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PayCmBilling : MonoBehaviour {
    static AndroidJavaObject MainActivity;
    static AndroidJavaClass CmBilingUnity;

    #region MapDefine

    static Dictionary<string, int> levelUnlockMap;

    static Dictionary<string, int> itemIdMap;
    #endregion
    private void Awake() {
        CmBilingUnity = new AndroidJavaClass("CmbilingUnity");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        MainActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The static class handle is only assigned here, so an instance must have run Awake before
        // Billing or the Escape handler can reach the Java side.
        CmBilingUnity.CallStatic("Init", MainActivity);

    }
    // Use this for initialization
    void Start() {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.Escape, HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam) {
        if (gameEventId == GAME_EVENT_ID.Escape) {
            GameInfoManager.Instance.PauseGame();
            // Gameplay is paused before ExitGame is called on the Java side; CB_ResumeGame is the
            // method that resumes it.
            PayCmBilling.CmBilingUnity.CallStatic("ExitGame");
        }
    }

    //继续游戏
    public void CB_ResumeGame(string info) {
        GameInfoManager.Instance.ResumeGame();
    }

    //退出游戏
    public void CB_ExitGame(string info) {
        Application.Quit();
    }

    //通知Unity开关音效
    //enableVoice : true 		表示需要打开声音
    //				false		表示需要关闭声音
    void EnableVoice(string enableVoice) {
        // Only the exact string "1" unpauses audio; any other value, null included, pauses it.
        if (enableVoice == "1") {
            AudioListener.pause = false;
        }
        else {
            AudioListener.pause = true;
        }
    }
    //got an billing result
    private void OnBillingResult(string itemId) {
        Debug.Log("BillingResult=" + itemId);

        string id = itemId;
        switch (id) {
            case "001":
                BonusSystem.Instance.AddShenQiW01();
                Debug.Log("purchase AddShenQiS01 success");
                break;
            case "002":
                BonusSystem.Instance.AddShenQiWi01();
                Debug.Log("purchase AddShenQiW01 success");
                break;
            case "003":
                BonusSystem.Instance.AddShenQiS01();
                Debug.Log("purchase AddShenQiWi01 success");
                break;
        }

        // An id matching no case grants nothing, but the shop display is still refreshed.
        UI_UpdateShop.Instance.UpdateItemInfo();
    }



    //购买接口
    public static void Billing(string index) {
        // Starts at "001", so an index matching no case still requests item 001.
        string result = "001";

        switch (index) {
            case "cn.pritavio.thesaints.weapon_zs01":
                result = "001";
                break;
            case "cn.pritavio.thesaints.weapon_fs01":
                result = "002";          
                break;
            case "cn.pritavio.thesaints.weapon_zhs01":
                result = "003";          
                break;
            default:
                break;
        }

        CmBilingUnity.CallStatic("BuyItem", result);
    }
}
