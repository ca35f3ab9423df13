/*
 * Raises a material's _Amp from 0 to 0.01 on entry and scales it back toward 0 on fade-out. Entry
 * runs only in Showing. OnFadeOutStart reads the current _Amp from the material and sets Dismiss,
 * so Update stops writing while the fade scales that snapshot.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{//水中效果
    public class UnderWaterEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        private System.Action endLis;
        float amp;
        float tmpAmp;
        public UnderWaterEffect(CEffect tp, Material mat)
        {
            this.type = tp;
            this.mat = mat;
        }
        override public bool Update(float deltaTime, float timeSinceLoad)
        {
            switch (state)
            {
                case EffectState.Dismiss:
                    break;
                case EffectState.Dismissed:
                    break;
                case EffectState.Show:
                    break;
                case EffectState.Showing:
                    // The rate is 0.01 per second times subEnterTimeScale, so reaching the 0.01
                    // cap takes 1 / subEnterTimeScale seconds, one second at a scale of 1.
                    amp += 0.01f * deltaTime * subEnterTimeScale;
                    if (amp > 0.01f)
                    {
                        amp = 0.01f;
                        state = EffectState.Show;
                    }
                    mat.SetFloat("_Amp", amp);
                    break;
            }
            return false;
        }

        public override void OnStart()
        {
            Show(null);
        }

        public void Show(System.Action endAction)
        {
            this.endLis = endAction;
            this.state = EffectState.Showing;
            amp = 0;
            mat.SetFloat("_Amp", 0f);
        }
        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            tmpAmp = mat.GetFloat("_Amp");
            state = EffectState.Dismiss;
        }
        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // After a full entry, t = 0.5 writes 0.005.
            mat.SetFloat("_Amp", tmpAmp * (1 - t));
        }

        override public void OnGUI()
        {
            base.OnGUI();
        }
    }
}
