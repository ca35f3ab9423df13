/*
 * Takes a material through a two-stage entrance and then keeps a shimmer looping, writing only
 * shader floats. Show resets the state to Showing and seeds _Amp at 0 and _ColorB at 1.1. Update
 * raises _Amp first, then lowers _ColorB, and switches to Show once both are done. UpdateShine
 * runs in both Showing and Show. OnFadeOutStart must run before OnFadeOutUpdate, because it takes
 * the _Amp snapshot that the fade then scales down.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class ShieldEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        const float maxColorB = 0.5f;
        const float minColorB = 0.45f;
        const float maxShine = 1f;
        const float minShine = 0.1f;

        float time = 0;
        float amp = 0;
        float colorB;
        float shine = 0;
        bool isShowingShowed = false;
        bool isIncreaseShine = false;
        float tamp;
        public ShieldEffect(CEffect tp, Material mat)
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
                    UpdateShine();
                    break;
                case EffectState.Showing:
                    UpdateShine();
                    // The two stages share the time counter, which is reset to 0 between them.
                    // Steps use Time.deltaTime rather than the deltaTime argument.
                    if (isShowingShowed)
                    {
                        time += Time.deltaTime * subEnterTimeScale;
                        time = Mathf.Clamp01(time);
                        if (time >= 1)
                        {
                            state = EffectState.Show;
                        }
                        // Lerps from 1.1 down to 0.5; at time 0.25 this gives 0.75 × 1.1 + 0.25 ×
                        // 0.5 = 0.95. The state changes above, but this write still runs on the
                        // last frame, so _ColorB lands on 0.5.
                        colorB = (1 - time) * 1.1f + time * maxColorB;
                        mat.SetFloat("_ColorB", colorB);
                    }
                    else
                    {
                        time += Time.deltaTime * subEnterTimeScale;
                        // Capped at 0.5, and _Amp is written as twice this, so _Amp climbs from 0
                        // to 1; at a time scale of 1 this stage lasts half a second.
                        time = Mathf.Clamp(time, 0, maxColorB);
                        amp = time;
                        if (time >= 0.5f)
                        {
                            time = 0;
                            isShowingShowed = true;
                        }
                        mat.SetFloat("_Amp", amp * 2);
                    }
                    break;
            }
            return false;
        }

        void UpdateShine()
        {
            if (isIncreaseShine)
            {
                // minShine doubles as the rate, so shine moves 0.1 per second and each sweep
                // between 0.1 and 1 takes about 9 seconds. The clamp also lifts the initial 0 to
                // 0.1 on the first call, which flips the direction to increasing.
                shine += minShine * Time.deltaTime;
                shine = Mathf.Clamp(shine, minShine, maxShine);
                if (shine >= maxShine)
                {
                    isIncreaseShine = !isIncreaseShine;
                }
            }
            else
            {
                shine -= minShine * Time.deltaTime;
                shine = Mathf.Clamp(shine, minShine, maxShine);
                if (shine <= minShine)
                {
                    isIncreaseShine = !isIncreaseShine;
                }
            }
            mat.SetFloat("_Shine", shine);
        }

        public override void OnStart()
        {
            Show(null);
        }

        public void Show(System.Action endAction)
        {
            this.state = EffectState.Showing;
            time = 0;
            mat.SetFloat("_Amp", 0);
            mat.SetFloat("_ColorB", 1.1f);
            isShowingShowed = false;
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            tamp = mat.GetFloat("_Amp");

        }
        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            mat.SetFloat("_Amp", tamp * (1 - t));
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
