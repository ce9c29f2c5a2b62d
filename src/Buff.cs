/*
 * Timed effects on a character, and the manager that holds them. On Init a Buff reads its config
 * to set animator state and speed, attach a particle and grant invincibility. Each Tick then
 * checks the buff's duration and applies its health change about once per elapsed second, and
 * Release undoes the changes. BuffManager keeps one buff per config id, ticks them, drops finished
 * ones and multiplies their speed factors into the move speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buff {
    public Character Me {
        get;
        set;
    }

    public DBC_BUFF_CFG BuffCfg {
        get;
        set;
    }

    public float startTime;
    public float endTime;

    GameObject particleGo;

    public bool Finish { get; set; }


    float costTime;

    int lastMin=0;
    int minCount=0;
	public Buff() {
        
    }

    public void Init() {
        this.startTime = TimeSystem.Instance.GetTimeNow();
        // Holds keepTime as a duration measured from startTime, not as a clock time.
        this.endTime = BuffCfg.keepTime;

        if (this.Me != null) {
            if (this.Me.Animator != null) {
                if (!string.IsNullOrEmpty(BuffCfg.aniName)) {
                    this.Me.Animator.SetBool(BuffCfg.aniName, true);
                }
                this.Me.Animator.speed = BuffCfg.animationSpeed;
            }
            this.GenerateParticle();

            if (BuffCfg.Invincible > 0) {
                this.Me.Invincible = true;
            }
            
        }
    }


    void GenerateParticle() {
        if (!string.IsNullOrEmpty(BuffCfg.particleName)) {
            GameObject buffParticle = GameGoManager.Instance.GetParticleByName(BuffCfg.particleName);
            if (buffParticle!=null){
                particleGo = buffParticle;
                this.particleGo.SetActive(true);
                particleGo.transform.parent = this.Me.transform;
                particleGo.transform.localRotation = Quaternion.identity;
                // The particle's local height is half the collider's top above the character, so a
                // top 2 above the feet places it at 1.
                float bottom = (this.Me.collider.bounds.max.y - this.Me.transform.position.y)*0.5f;
                particleGo.transform.localPosition = new Vector3(0, bottom, 0);

            }
            
        }
    }

    public void Tick() {
        if (this.CheckFinish()) {
            return;
        }

        // Once costTime is a full second past lastMin, lastMin jumps to the whole seconds elapsed
        // and one call is queued. At 1.3 seconds, lastMin becomes 1 and the call runs this tick.
        if (costTime - lastMin >=1) {
            lastMin = (int)costTime ;
            minCount++;
        }

        if (minCount > 0) {
            this.CallFuncPerMin();
            minCount--;
        }
        
    }

    void CallFuncPerMin() {
        // Negative values deal damage by their magnitude, positive ones heal, and zero does
        // nothing.
        if (BuffCfg.changeHpPerMin < 0) {
            Me.ReduceHp(-BuffCfg.changeHpPerMin);
        }
        else if (BuffCfg.changeHpPerMin > 0) {
            Me.AddHp(BuffCfg.changeHpPerMin);
        }
        
    }

    bool CheckFinish() {
        costTime = TimeSystem.Instance.GetTimeNow() - startTime;
        if (costTime >= endTime) {
            this.Finish = true;
        }
        return Finish;
    }

    public void Release() {
        // Expects Me and its Animator to be set.
        this.Me.Animator.speed = 1;
        if (this.BuffCfg.Invincible > 0) {
            this.Me.Invincible = false;
        }
        if (!string.IsNullOrEmpty(BuffCfg.aniName)) {
            this.Me.Animator.SetBool(BuffCfg.aniName, false);
        }

        if (particleGo != null) {
            Object.Destroy(particleGo);

            

        }
    }
}

public class BuffManager {
    Character _me;
    public Character Me {
        get {
            return _me;
        }
        // Setting the owner also reassigns it on every held buff.
        set {
            _me = value;
            foreach (Buff buff in allBuff) {
                buff.Me = this._me;
            }
        }
    }

    public List<Buff> allBuff = new List<Buff>();
	public BuffManager() {
        
    }

    public void AddBuff(Buff buff){
        // A buff with the same config id is released and replaced, so reapplying restarts its
        // timer and effects instead of stacking.
        Buff oldBuff = this.BuffExist(buff);
        if (oldBuff!=null) {
            oldBuff.Release();
            this.allBuff.Remove(oldBuff);
        }
        if (buff.Me == null) {
            buff.Me = this.Me;
        }
        buff.Init();
        allBuff.Add(buff);
    }
    public void AddBuff(DBC_BUFF_CFG buffCfg) {
        Buff buff = new Buff();
        buff.BuffCfg = buffCfg;
        this.AddBuff(buff);
    }
    public void AddBuff(int buffId) {
        DBC.COMMON_DBC table = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_BUFF_CFG);
        DBC_BUFF_CFG buffCfg = table.Search_Index_EQU<DBC_BUFF_CFG>(buffId);
        this.AddBuff(buffCfg);
    }

    Buff BuffExist(Buff newBuff) {
        foreach(Buff buff in allBuff) {
            if (buff.BuffCfg.id == newBuff.BuffCfg.id) {
                return buff;
            }
        }
        return null;
    }
    public bool BuffExist(int buffId) {
        foreach (Buff buff in allBuff) {
            if (buff.BuffCfg.id == buffId) {
                return true;
            }
        }
        return false;
    }

    public void Init() {

    }

    public void Tick() {
        for (int i = 0; i < allBuff.Count; i++) {
            Buff b = allBuff[i];
            b.Tick();
            if (b.Finish) {
                b.Release();
                // Stepping i back keeps the buff that slides into this slot from being skipped.
                allBuff.Remove(b);
                i--;
            }
        }
    }

    public void Release() {
        this.Clear();
    }

    public float GetMoveSpeed() {
        float speed = this.Me.GetSpeed();
        foreach (Buff buff in allBuff) {
            // Factors multiply: base speed 5 with buffs at 0.5 and 1.2 gives 3.
            speed *= buff.BuffCfg.speedPer;
        }

        return speed;
    }

    public void Clear() {
        foreach (Buff buff in allBuff) {
            buff.Release();
        }
        this.allBuff.Clear();
    }

}
