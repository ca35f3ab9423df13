/*
 * Ramps a material's _Amp from 0 to 1 on entry and scales it down on fade-out, while feeding the
 * shader a slow clock every frame. Show seeds _Darkness, _Luminance and _Amp. Update raises _Amp
 * only in Showing but writes _PTime in every state, including after OnFadeOutStart has set
 * Dismiss.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class VideoEffect : AbsEffect
    {
        public EffectState state;
        public float time = 0;
        private System.Action endLis;
        public float totalTime = 2.0f;
        public float realUseTime = 32.0f;
        float rate;

        float ran;
        float amp;
        float tmpAmp;
        float _Darkness;
        float _Luminance;
        public VideoEffect(CEffect tp, Material mat)
        {
            this.type = tp;
            this.mat = mat;
            // Computed once from the field initialisers, 32 / 2 = 16; assigning realUseTime or
            // totalTime later does not change it.
            rate = realUseTime / totalTime;
        }
        override public bool Update(float deltaTime, float timeSinceLoad)
        {
            switch (state)
            {
                case EffectState.Dismiss:
                    break;
                case EffectState.Dismissed:
                    break;
                case EffectState.Showing:

                    amp += deltaTime * subEnterTimeScale;

                    if (amp > 1)
                    {
                        amp = 1;
                        state = EffectState.Show;
                    }
                    mat.SetFloat("_Amp", amp);

                    break;
                case EffectState.Show:

                    break;
            }
            // Outside the switch, so the shader clock runs in every state; 60 seconds after load
            // it receives 3.
            mat.SetFloat("_PTime", timeSinceLoad / 20.0f);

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
            time = 0;
            amp = 0;
            mat.SetFloat("_Darkness", 0.5f);
            mat.SetFloat("_Luminance", 0.8f);

            mat.SetFloat("_Amp", amp);
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            _Darkness = mat.GetFloat("_Darkness");
            _Luminance = mat.GetFloat("_Luminance");

            tmpAmp = mat.GetFloat("_Amp");
            state = EffectState.Dismiss;
        }

        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // Only _Amp is faded, from its snapshot; _Darkness and _Luminance keep the values Show
            // set.
            mat.SetFloat("_Amp", tmpAmp * (1 - t));
        }
        override public void OnGUI()
        {
            base.OnGUI();
            if (GUI.Button(new Rect(10, 60, 100, 40), "Replay"))
            {
                Show(null);
            }
        }
    }
}
