/*
 * Drives a _Command vector on a material through a short beat intro and then an endless beat loop.
 * Showing plays four beats whose lengths come from the frequence curve, building x from the hv_in
 * curve and y and z from colour and blur curves. After the last beat it holds the beat counter at
 * 3 and moves to Show. Show repeats cycles of a fixed length and animates only y and z from two
 * further curves. Meanwhile x keeps its last intro value and w stays at the 0 set by Show.
 * Fade-out copies the command and scales y and z down.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{//慢动作2
    public class Slomo2Effect : AbsEffect
    {
        public EffectState state;

        private System.Action endLis;
        Vector4 command;
        AnimationCurve frequence;
        AnimationCurve commandXCurve;
        AnimationCurve commandYCurve;
        AnimationCurve commandZCurve;
        AnimationCurve beatCurve;
        AnimationCurve color1Curve;

        /// <summary>
        /// A float so it divides straight into t; it counts 0 to 3 during the intro and is held at
        /// 3 afterward.
        /// </summary>
        float currentBeat;
        float currentTime;
        const float beatCount = 3;
        float maxBeatDuration = 0.9f;
        public float showTime = 0;
        public Slomo2Effect(CEffect tp, Material mat)
        {
            this.type = tp;
            this.mat = mat;
            frequence = CCurveManager.INSTANCE.GetCurve("hv_slomo_time");
            commandXCurve = CCurveManager.INSTANCE.GetCurve("hv_in");
            commandYCurve = CCurveManager.INSTANCE.GetCurve("hv_slomo_color");
            commandZCurve = CCurveManager.INSTANCE.GetCurve("hv_slomo_blur");
            beatCurve = CCurveManager.INSTANCE.GetCurve("hv_slomo_beat");
            color1Curve = CCurveManager.INSTANCE.GetCurve("hv_slomo_color1");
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
                    currentTime += deltaTime;
                    // Fixed cycle length of 4 × frequence(1) × 0.9; if that curve value were 0.5,
                    // each cycle would last 1.8 seconds.
                    float duration0 = 4 * frequence.Evaluate(1) * maxBeatDuration;
                    float progress0 = currentTime / duration0;
                    if (progress0 > 1)
                    {
                        progress0 = 1;
                    }
                    // The 0.3 base matches the end of the intro, where t reaches 1 and y there is
                    // 0.3 plus the colour term, so y carries on without a jump.
                    command.y = 0.3f + color1Curve.Evaluate(progress0) * 0.1f;
                    command.z = beatCurve.Evaluate(progress0) * 0.01f;

                    // Each finished cycle restarts currentTime, so progress0 sweeps both curves
                    // again; the beat counter stays clamped at 3 and does not change the cycle
                    // length.
                    if (currentTime > duration0)
                    {
                        currentBeat++;
                        currentTime = 0;
                        if (currentBeat > beatCount)
                        {
                            currentBeat = beatCount;
                        }
                    }
                    mat.SetVector("_Command", command);
                    mat.SetFloat("_PTime", timeSinceLoad);
                    break;
                case EffectState.Showing:
                    currentTime += deltaTime;
                    // t climbs in thirds, 0, 0.333, 0.667 and 1, and sets both the beat length and
                    // the 0.3-weighted base of y.
                    float t = currentBeat / beatCount;
                    float duration = frequence.Evaluate(t) * maxBeatDuration;
                    float progress = currentTime / duration;
                    if (progress > 1)
                    {
                        progress = 1;
                    }
                    command.x = commandXCurve.Evaluate(progress) * 15;
                    command.y = t * 0.3f + commandYCurve.Evaluate(progress) * 0.1f;
                    command.z = commandZCurve.Evaluate(progress) * 0.02f;

                    if (currentTime > duration)
                    {
                        currentBeat++;
                        currentTime = 0;
                        if (currentBeat > beatCount)
                        {
                            // Putting the counter back to 3 keeps t at 1 for any later read,
                            // matching the base the Show state assumes.
                            currentBeat = beatCount;
                            state = EffectState.Show;
                        }
                    }
                    mat.SetVector("_Command", command);
                    mat.SetFloat("_PTime", timeSinceLoad);
                    break;
            }
            return false;
        }

        public override void OnStart()
        {
            Show(null);
        }

        Vector4 tmpCommand;
        public void Show(System.Action endAction)
        {
            this.endLis = endAction;
            this.state = EffectState.Showing;
            currentBeat = 0f;
            currentTime = 0;
            command.w = 0;
            showTime = 3;
        }
        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            tmpCommand.Set(command.x, command.y, command.z, command.w);
        }
        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // Scales the live command, so the fade is linear in t.
            tmpCommand.y = command.y * (1 - t);
            tmpCommand.z = command.z * (1 - t);
            mat.SetVector("_Command", tmpCommand);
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
