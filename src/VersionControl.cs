/*
 * Scene singleton holding the build's version and store channel, both set in the inspector; Awake
 * publishes the instance and logs the version.
 */
using UnityEngine;

public class VersionControl : MonoBehaviour
{

    public static VersionControl Instance;

    public enum Version
    {
        Normal = 0,
        FullOpen = 1,
    }

    /// <summary>
    /// 渠道类型
    /// </summary>
    public enum MarketType
    {
        Google = 0,
        IOS_AppStore,
        Amazon
    }

    //当前版本
    public Version CurrentVersion;

    public MarketType Market;

    void Awake()
    {
        Instance = this;
        Debug.Log("CurrentVersion:" + CurrentVersion.ToString());
    }
}
