/*
 * Plays the wizard's dodge as two skills in a row while fading the character out and back in. Init
 * starts the first roll skill and swaps each renderer's material to a transparent shader. When
 * that skill finishes, Tick starts the second and moves the character forward. Release must follow
 * to restore the saved shaders and alphas and to release the second skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandWizardRoll : CommandBase {
    private float accuTime;

    CommandSkill roll1;
    CommandSkill roll2;

    CommandSkill cmd;

    bool revHide;

    List<Material> allMaterials;
    List<Shader> oldShaders;
    List<float> oldAlpha;
    Vector3 moveDir = Vector3.zero;
	public CommandWizardRoll(Character me):base(me) {

    }

    static float maxLife = 0.6f;
    /// <summary>
    /// Longest jump, in world units, made between the two skills.
    /// </summary>
    static float RollDistance = 8;
    
    public override void Init() {
        roll1 = new CommandSkill(PlayerManager.Instance.wiRoll1, this.Me);
        roll2 = new CommandSkill(PlayerManager.Instance.wiRoll2, this.Me);

        cmd = roll1;
        cmd.Init();

        this.startTime = TimeSystem.Instance.GetTimeNow();
        ChangeTransparentShader();
    }
    /// <summary>
    /// Each shader and alpha is saved at the same index as its material, so ReFreshShader can
    /// restore them in pairs.
    /// </summary>
    void ChangeTransparentShader() {
        this.allMaterials = new List<Material>();
        this.oldShaders = new List<Shader>();
        this.oldAlpha= new List<float>();

        Renderer[] allRenders = this.Me.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in allRenders) {
            Material mt = r.material;
            this.oldShaders.Add(mt.shader);
            if (mt.HasProperty("_Color")) {
                this.oldAlpha.Add(mt.color.a);
            } else {
                this.oldAlpha.Add(255);
            }
            mt.shader = Shader.Find("Transparent/Diffuse");
            this.allMaterials.Add(mt);
        }
    }
    void ReFreshShader() {
        for (int i = 0; i < this.allMaterials.Count; i++) {
            Material mt = this.allMaterials[i];
            mt.shader = this.oldShaders[i];
            if (mt.HasProperty("_Color")) {
                Color c = mt.color;
                c.a = oldAlpha[i];
                mt.color = c;
            }
        }
    }
    public override void Tick() {
        if (!cmd.Finish) {
            cmd.Tick();
        } else {
            if (cmd == roll1) {
                cmd.Release();
                cmd = roll2;
                cmd.Init();


                Ray ray;
                ray = new Ray();
                ray.direction = Me.gameObject.transform.forward;
                ray.origin = Me.gameObject.transform.position;

                RaycastHit hit;
                // The ray starts 0.1 above the feet and hits only layer 0 (mask 1). A hit stops
                // the character 1 unit short, so a wall 5 units ahead moves it about 4; with no
                // hit it moves the full 8.
                if (Physics.Raycast(Me.gameObject.transform.position + new Vector3(0, 0.1f, 0),
                    Me.gameObject.transform.forward, out hit, RollDistance, LayerManager.DefaultLayerMask)) {
                    Me.gameObject.transform.position = hit.point - Me.gameObject.transform.forward * 1f;

                }
                else {
                    Me.transform.position = Me.transform.position + Me.transform.forward * CommandWizardRoll.RollDistance;
                }
            } else {
                this.Finish = true;
            }
        }

        // Alpha falls 255 per second to zero, then revHide flips the sign so it rises at the same
        // rate.
        float deltaAlpha = -255 * TimeSystem.Instance.GetDeltaTime(true);
        if (revHide) {
            deltaAlpha = -deltaAlpha;
        }
        alpha += deltaAlpha;
        if (alpha <= 0) {
            revHide = true;
        }
        foreach (Material material in this.allMaterials) {
            Color blendColor = material.color;
            blendColor.a = alpha/255;
            material.color = blendColor;
        }
    }
    float alpha=255;
    public override void Release() {
        ReFreshShader();
        cmd.Release();

    }
}
