using UnityEngine;
using System.Collections.Generic;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// Sits on the camera and keeps a stack of screen effects: the top one is animated and drawn;
    /// Pop fades it out and shows the one below again.
    /// </summary>
    public class ScreenEffect : MonoBehaviour
    {
        /// <summary>True while an effect is shown because it was pushed; false when it comes back after a Pop.</summary>
        public static bool stackPush;
        public float fadeOutTime = 0.5f;

        readonly List<AbsEffect> stack = new List<AbsEffect>();
        AbsEffect fading;
        float fadeTimer;

        AbsEffect Shown
        {
            get { return fading ?? (stack.Count > 0 ? stack[stack.Count - 1] : null); }
        }

        public AbsEffect Push(CEffect type)
        {
            Material mat = new Material(Shader.Find("ScreenEffect/" + type));
            AbsEffect effect;
            switch (type)
            {
                case CEffect.Shield: effect = new ShieldEffect(type, mat); break;
                case CEffect.SingleDark: effect = new SingleDarkEffect(type, mat); break;
                case CEffect.Slomo1: effect = new Slomo1Effect(type, mat); break;
                case CEffect.Slomo2: effect = new Slomo2Effect(type, mat); break;
                case CEffect.Slomo3: effect = new Slomo3Effect(type, mat); break;
                case CEffect.Test: effect = new TestEffect(type, mat); break;
                case CEffect.UnderIce: effect = new UnderIceEffect(type, mat); break;
                case CEffect.UnderWater: effect = new UnderWaterEffect(type, mat); break;
                default: effect = new VideoEffect(type, mat); break;
            }
            stack.Add(effect);
            stackPush = true;
            effect.OnStart();
            return effect;
        }

        /// <summary>Starts fading the top effect out; nothing happens while another fade runs.</summary>
        public void Pop()
        {
            if (fading != null || stack.Count == 0)
            {
                return;
            }
            fading = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            fadeTimer = 0;
            fading.OnFadeOutStart();
        }

        void Update()
        {
            if (fading != null)
            {
                fadeTimer += Time.deltaTime;
                float t = Mathf.Clamp01(fadeTimer / fadeOutTime);
                fading.OnFadeOutUpdate(t);
                if (t >= 1)
                {
                    fading = null;
                    if (stack.Count > 0)
                    {
                        stackPush = false;
                        stack[stack.Count - 1].OnStart();
                    }
                }
            }
            else if (Shown != null && Shown.Update(Time.deltaTime, Time.timeSinceLevelLoad))
            {
                Pop();
            }
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, Shown != null ? Shown.mat : null);
        }

        void OnGUI()
        {
            if (Shown != null)
            {
                Shown.OnGUI();
            }
        }
    }
}
