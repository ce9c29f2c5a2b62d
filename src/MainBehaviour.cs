/*
 * Keeps one object alive across scene loads and running in the background, and caps the frame rate
 * by platform. On Start it sets up static game state and activates the menu procedure. Each frame
 * it ticks the active procedure and turns an Escape press into an Escape event, logging any
 * exception. On quit it releases the static state.
 */
using System;
using DBSystem;
using UnityEngine;


public class MainBehaviour : MonoBehaviour {
    void Awake() {
        Application.runInBackground = true;
        DontDestroyOnLoad(gameObject);
        SetTargetFps();
    }

    private void SetTargetFps() {
        // 根据平台设置一个不同的fps
        // 不设置的话使用平台的默认值
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player) {
            Application.targetFrameRate = 30;
        }
        else {
            Application.targetFrameRate = 60;
        }
    }

    void Start() {
        FirstInitial();
    }

    // Update is called once per frame
    void Update() {
        try {
            GameProcedure.TickActive();
            CheckEscape();
        }
        catch (Exception e) {
            LogManager.LogError(e.ToString());
        }
    }

    static void FirstInitial() {
        GameProcedure.InitStaticMemeber();
        GameProcedure.SetActiveProc(GameProcedure.s_ProcMenu);
        // Seeds Unity's random generator from the current millisecond, so the seed is always
        // between 0 and 999.
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        Physics.sleepAngularVelocity = 1.0f;
        Physics.sleepVelocity = 1.0f;
    }

    void OnApplicationQuit() {
        GameProcedure.ReleaseStaticMember();
    }

    void CheckEscape() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.Escape);
        }
    }
}
