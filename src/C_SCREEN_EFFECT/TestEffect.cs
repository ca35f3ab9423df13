/*
 * Takes a material through a two-stage entrance, then a periodic wave pulse over a slow shimmer.
 * Show seeds several shader floats and sets the beat counter to the full interval, so the first
 * UpdateWaveBeat call starts a pulse at once. Stage one of Showing raises _WaveSize and
 * _DistortSize. Stage two starts the pulses, raises _Amp and _ColorB, and then switches to Show,
 * where the shimmer and pulses go on. Fade-out snapshots _Amp and _DistortSize and blends from
 * those values.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{
    public class TestEffect : AbsEffect
    {
        public EffectState state = EffectState.Dismissed;
        const float maxColorB = 0.5f;
        const float minColorB = 0.45f;
        const float maxShine = 1f;
        const float minShine = 0.1f;
        const float beatInterval = 2.0f;

        float time = 0;
        float amp = 0;
        float colorB;
        float shine = 0;
        bool isShowingShowed = false;
        bool isIncreaseShine = false;
        bool isBeat = false;
        /// <summary>
        /// When idle, counts seconds toward the next pulse; while isBeat is set, counts the pulse's
        /// own elapsed time.
        /// </summary>
        float beatCount = beatInterval;
        float tamp;
        float tDistortSize;
        public TestEffect(CEffect tp, Material mat)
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
                    UpdateWaveBeat();
                    break;
                case EffectState.Showing:
                    UpdateShine();
                    if (isShowingShowed)
                    {
                        UpdateWaveBeat();
                        time += Time.deltaTime * subEnterTimeScale;
                        time = Mathf.Clamp01(time);
                        // _ColorB lerps from 0.2 up to 0.5 over this stage; at time 0.5 it is 0.1
                        // + 0.25 = 0.35.
                        mat.SetFloat("_ColorB", (1 - time) * 0.2f + time * maxColorB);
                        mat.SetFloat("_Amp", time);
                        if (time >= 1)
                        {
                            time = 0;
                            state = EffectState.Show;
                        }
                    }
                    else
                    {
                        time += Time.deltaTime * subEnterTimeScale;
                        time = Mathf.Clamp(time, 0, 1);
                        // This stage ends with _WaveSize at 20, the same peak a pulse reaches, so
                        // the hand-off to UpdateWaveBeat has no jump; the 34 seeded in Show is
                        // overwritten on the first frame.
                        mat.SetFloat("_WaveSize", time * 20);
                        mat.SetFloat("_DistortSize", time * 2);
                        if (time >= 1)
                        {
                            time = 0;
                            isShowingShowed = true;
                        }
                    }
                    break;
            }
            return false;
        }

        void UpdateShine()
        {
            if (isIncreaseShine)
            {
                // minShine doubles as the rate: 0.1 per second, so each sweep between 0.1 and 1
                // takes about 9 seconds.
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

        void UpdateWaveBeat()
        {

            // One cycle is 2 seconds idle, then a 0.2-second pulse in which _WaveSize rises from
            // near 0 to 0.2 × 100 = 20. _WaveSize then stays at 20 until the next pulse restarts
            // it. Uses Time.deltaTime, not the Update argument.
            beatCount += Time.deltaTime;
            if (isBeat)
            {
                beatCount = Mathf.Clamp(beatCount, 0, 0.2f);
                mat.SetFloat("_WaveSize", beatCount * 100);
                if (beatCount >= 0.2f)
                {
                    isBeat = false;
                    beatCount = 0;
                }
            }
            else
            {
                if (beatCount >= beatInterval)
                {
                    beatCount = 0;
                    isBeat = true;
                }
            }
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

            mat.SetFloat("_WaveSize", 34);
            mat.SetFloat("_DistortSize", 2);
            isShowingShowed = false;
            // Starting at the interval means the first UpdateWaveBeat call meets the threshold and
            // begins a pulse at once.
            beatCount = beatInterval;
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            tamp = mat.GetFloat("_Amp");
            tDistortSize = mat.GetFloat("_DistortSize");
        }
        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            mat.SetFloat("_Amp", tamp * (1 - t));
            // Blends _DistortSize from its snapshot toward 2, the value Show seeds.
            mat.SetFloat("_DistortSize", tDistortSize * (1 - t) + 2 * t);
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
