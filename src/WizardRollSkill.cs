/*
 * Fades the caster out and back in while a single roll skill runs. Init swaps renderer materials
 * to a transparent shader before starting the skill. Tick drives the skill and then writes a
 * shared alpha to every swapped material. Release restores the saved shaders and alphas before
 * releasing the skill.
 */
using UnityEngine;
using System.Collections.Generic;
public class WizardRollSkill:CommandSkill {

    bool revHide;

    List<Material> allMaterials;
    List<Shader> oldShaders;
    List<float> oldAlpha;

    float alpha = 255;
    public WizardRollSkill(DBC_SKILL_CFG skill, Character me) : base(skill, me) {

    }

    public override void Init() {
        ChangeTransparentShader();
        base.Init();
    }

    public override void Tick() {
        base.Tick();
        // Fades at 510 per second, twice the two-step roll's rate. At 60 frames per second alpha
        // loses about 8.5 a frame and reaches zero near frame 30, then climbs back.
        float deltaAlpha = -255 * TimeSystem.Instance.GetDeltaTime(true)*2;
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

    public override void Release() {
        ReFreshShader();
        base.Release();
    }
    void ChangeTransparentShader() {
        this.allMaterials = new List<Material>();
        this.oldShaders = new List<Shader>();
        this.oldAlpha = new List<float>();

        Renderer[] allRenders = this.Me.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in allRenders) {
            // Renderers on objects with a particle system keep their own shaders and are never
            // faded.
            if (r.gameObject.particleSystem != null) {
                continue;
            }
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
}
