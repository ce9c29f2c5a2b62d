/*
 * Pools floating damage numbers. NewDamage takes a UIDamage from the unused list, or instantiates
 * the damageNum prefab when the list is empty, then sets its text and colour. It places the number
 * two units above the target, going from world space through the main camera to screen space and
 * then through the UI camera. Tick is called every frame from UIGoManager.Update; it advances each
 * active number and disables and re-pools any whose own Tick returns false. A number holds still
 * for half a second, then rises 0.1 units and fades 0.02 alpha per frame until its target is gone
 * or it leaves the screen vertically.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// UI 受击管理器。
/// 该类定义了受击UI的池，其他使用者可以使用NewDamage来向受击池申请一个可用UI，使用完毕后Disable该UI，让其回到池中。
/// 受击UI的滚动以及消失，则通过Tick来完成。
/// </summary>
public class UIDamageManager
{
    private List<UIDamage> usedDamage = new List<UIDamage>();	// 已经被使用的受击UI
    private List<UIDamage> unUsedDamage = new List<UIDamage>();	// 未使用的受击UI，相当于一个池


	public static readonly UIDamageManager Instance = new UIDamageManager();

	public UIDamageManager()
    {
        this.usedDamage.Clear();
        this.unUsedDamage.Clear();
    }
    
	/// <summary>
    /// 每帧调度函数，更新已使用的受击UI，并将已经消散的受击UI放入池中。
	/// </summary>
	public void Tick()
    {
        for (int i = 0; i < this.usedDamage.Count; i++)
        {
            UIDamage damage = this.usedDamage[i];
            if (!damage.Tick())
            {
                damage.Disable();
                // Removing an item shifts later ones down, so i-- makes the next pass read the
                // element that moved into this slot.
                this.usedDamage.Remove(damage);
                this.unUsedDamage.Add(damage);
                i--;
            }
        }
    }

    /// <summary>
    /// 向受击UI池中申请一个可用UI，设置其数值、颜色，并放到对象上方。
    /// </summary>
    /// <param name="srcGo">需要伤害显示的对象</param>
    /// <param name="num">显示的伤害值</param>
    /// <param name="numColor">伤害显示的颜色</param>
    public void NewDamage(GameObject srcGo, int num, Color numColor)
    {
        UIDamage newDamage = this.NextDamageLabel();
        newDamage.AttachGo = srcGo;
        newDamage.Label.text = num.ToString();
        newDamage.Label.color = numColor;
        newDamage.Label.MakePixelPerfect();

        Vector3 localPos = UIGoManager.Instance.UI2DCamera.ScreenToWorldPoint(
                                                        Camera.main.WorldToScreenPoint(srcGo.transform.position 
                                                       + new Vector3(0.0f, 2.0f, 0.0f)));
        newDamage.RootNode.transform.position = new Vector3(localPos.x, localPos.y, 0);
    }

    // 返回一个可用的伤害UI
    private UIDamage NextDamageLabel()
    {
        UIDamage newDamage = null;
        if (this.unUsedDamage.Count != 0)
        {
            // The first pooled item is reused; both paths add the item to usedDamage and call
            // Init.
            newDamage = this.unUsedDamage[0];
            newDamage.RootNode.SetActive(true);
            this.unUsedDamage.Remove(newDamage);
            this.usedDamage.Add(newDamage);
        }
        else
        {
            // 如果没有可用的了，就需要实例化一个Prefab返回给使用者
            GameObject newRoot = Object.Instantiate(UIGoManager.Instance.damageNum, Vector3.zero, Quaternion.identity) as GameObject;
            // New labels are kept under newUIRoot and are never destroyed here; they return to
            // unUsedDamage when they finish.
            newRoot.transform.parent = UIGoManager.Instance.newUIRoot;
            newRoot.SetActive(true);


            UILabel uiLabel = newRoot.GetComponentInChildren<UILabel>();
            newDamage = new UIDamage();
            newDamage.Label = uiLabel;
            newDamage.RootNode = newRoot;
            this.usedDamage.Add(newDamage);
        }
        newDamage.Init();
        return newDamage; // 被回收了就重新使用
    }
}

/// <summary>
/// 显示单个UI伤害数值
/// </summary>
public class UIDamage
{
    /// <summary>
    /// 受击文字的滚动速度
    /// </summary>
    private static float SPEED = 0.1f;

    private float startTime;		// 受击文字清理的起始时间

    /// <summary>
    /// 伤害显示的文本（NGUI）
    /// </summary>
    public UILabel Label
    {  
        get; 
        set;   
    }

	/// <summary>
	/// 伤害绑定的角色。受击文字会跟随角色一起移动
	/// </summary>
    public GameObject AttachGo     // 附着
    {  
        get;
        set; 
    }

    /// <summary>
	/// 受击文字的高度，会随着角色移动。只在本类调整
    /// </summary>
    public float HeightAdd  
    {
        get; 
        set;  
    }

    /// <summary>
	/// 受击文字的根节点
    /// </summary>
    public GameObject RootNode  
    {  
        get;
        set;   
    }

    /// <summary>
	/// 受击对象回收时的初始化函数。初始化该对象的状态。
    /// </summary>
    public void Init()
    {
        this.HeightAdd = 0.0f;

		// 每次启用一个伤害后都会播放动画
        Animation anim = RootNode.GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }
        // realtimeSinceStartup ignores Time.timeScale, so the half-second hold is measured in real
        // time.
        startTime = Time.realtimeSinceStartup;

        this.Label.alpha = 1;
    }

    /// <summary>
    /// 更新函数，更新UI的位置，并控制消散动画。
    /// 实现方式：伤害数字绑定人物角色，人物角色每帧都会得到一个世界坐标，将该坐标转换为屏幕坐标并加上UI高度，
	/// 再将该坐标转换为UI的世界坐标，这样就可以让UI一直显示在角色的上上方。为了实现跟随效果，每次跟新角色坐标时
	/// 都必须跟新UI的坐标。
    /// </summary>
	/// <returns><c>true</c>如果伤害未消散，<c>false</c>已经消散的伤害。</returns>
    public bool Tick()
    {
        if (this.AttachGo == null)
        {
            // A destroyed target also compares as null in Unity, so its label is recycled.
            return false;
        }
        float curTime = Time.realtimeSinceStartup;
        // For the first 0.5 seconds the label keeps the position NewDamage gave it and does not
        // follow the target.
        if ((curTime - startTime) <= 0.5f)
        {
            return true;
        }

        this.HeightAdd += SPEED;

        Vector3 v3a = this.AttachGo.transform.position + new Vector3(0.0f, (this.HeightAdd + 2.0f), 0.0f);

        Vector3 v3b = Camera.main.WorldToScreenPoint(v3a);
        // Leaving the screen at the top or bottom ends the label even if it has not faded out.
        if (v3b.y >= Screen.height || v3b.y <= 0)
        {
            return false;
        }
        Vector3 v3c = UIGoManager.Instance.UI2DCamera.ScreenToWorldPoint(v3b);
        v3c.z = 0;

        this.RootNode.transform.position = v3c;
        // At 0.02 per frame the label reaches zero alpha after 50 rising frames, about 0.83
        // seconds at 60 fps.
        this.Label.alpha  -= 0.02f;

        return true;
    }

    /// <summary>
    /// 伤害消散，失去绑定对象，隐藏根节点。
    /// </summary>
    public void Disable()
    {
        this.RootNode.gameObject.SetActive(false);
        this.AttachGo = null;
        this.HeightAdd = 0.0f;
    }
}
