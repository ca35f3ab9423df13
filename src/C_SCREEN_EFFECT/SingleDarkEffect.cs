/*
 * Fades a material's _Amp from 1 down to 0 on entry and back up toward 1 on fade-out. Show only
 * resets the counter; the first Showing Update writes _Amp, and reaching time 1 moves to Show,
 * after which Update writes nothing.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class SingleDarkEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        float time = 0;
        float tAmp;
        public SingleDarkEffect(CEffect tp, Material mat)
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
                    // Uses the deltaTime argument scaled by subEnterTimeScale; at a scale of 1
                    // entry takes one second, and at time 0.3 _Amp is 0.7.
                    time += deltaTime * subEnterTimeScale;
                    if (time > 1)
                    {
                        time = 1;
                        state = EffectState.Show;
                    }
                    mat.SetFloat("_Amp", 1 - time);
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
            this.state = EffectState.Showing;
            time = 0;
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            tAmp = mat.GetFloat("_Amp");

        }
        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // Lerps from the _Amp captured in OnFadeOutStart up to 1; with a captured 0, t = 0.5
            // writes 0.5.
            mat.SetFloat("_Amp", (1 - t) * tAmp + t);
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
