/*
 * Raises a material's _Amp from 0 to 0.78 on entry and scales it back toward 0 on fade-out.
 * OnFadeOutStart sets Dismiss, so Update stops writing _Amp while the fade scales the stored
 * value.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{//冰面
    public class UnderIceEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        private System.Action endLis;
        float _Amp;


        public UnderIceEffect(CEffect tp, Material mat)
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
                    // At a time scale of 1, _Amp grows one unit per second, so it hits the 0.78
                    // cap after 0.78 seconds.
                    deltaTime *= subEnterTimeScale;
                    _Amp += (deltaTime);
                    if (_Amp > 0.78f)
                    {
                        _Amp = 0.78f;
                        state = EffectState.Show;
                    }
                    mat.SetFloat("_Amp", _Amp);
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
            _Amp = 0;
            mat.SetFloat("_Amp", 0);
        }
        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            state = EffectState.Dismiss;
        }
        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // Scales the field rather than the material value, so the fade starts wherever the
            // entry ramp had reached; after a full entry, t = 0.25 writes 0.585.
            mat.SetFloat("_Amp", (_Amp) * (1 - t));
        }
        override public void OnGUI()
        {
            base.OnGUI();
        }
    }
}
