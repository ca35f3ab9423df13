/*
 * Drives a _Command vector on a material with an optional three-beat intro followed by a looping
 * pulse. Show reads the static ScreenEffect.stackPush flag. When it is set, the Showing intro
 * plays and ends with w = 1 and progress at 1. Otherwise Show is entered at once with w = 1 and
 * progress at 0. In Show, progress climbs to 1 to bring y and z in, tmp loops each second to pulse
 * x, and currentTime loops over a cycle timed by the frequence curve. Fade-out blends x toward 19
 * and scales y and z down.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{//慢动作3
    public class Slomo3Effect : AbsEffect
    {
        public EffectState state;

        private System.Action endLis;
        Vector4 command;
        AnimationCurve frequence;
        AnimationCurve commandXCurve;
        AnimationCurve commandYCurve;
        AnimationCurve commandZCurve;
        AnimationCurve beatCurve;
        AnimationCurve beat1Curve;
        AnimationCurve color1Curve;

        float currentBeat;
        float currentTime;
        /// <summary>
        /// With a count of 2, the intro plays beats 0, 1 and 2 before switching to Show.
        /// </summary>
        const float beatCount = 2;
        float tmp;
        /// <summary>
        /// Shared by both states: Showing sets it to currentBeat / 2, and Show ramps it to 1. After
        /// the intro it is already 1, so the Show ramp does nothing.
        /// </summary>
        float progress = 0;
        float maxBeatDuration = 0.9f;
        public float showTime = 0;
        public Slomo3Effect(CEffect tp, Material mat)
        {
            this.type = tp;
            this.mat = mat;
            frequence = CCurveManager.INSTANCE.GetCurve("hv_slomo_time");
            commandXCurve = CCurveManager.INSTANCE.GetCurve("hv_in");
            commandYCurve = CCurveManager.INSTANCE.GetCurve("hv_slomo_color");
            commandZCurve = CCurveManager.INSTANCE.GetCurve("hv_slomo_blur");
            beatCurve = CCurveManager.INSTANCE.GetCurve("hv_slomo_beat");
            color1Curve = CCurveManager.INSTANCE.GetCurve("hv_slomo_color1");

            beat1Curve = CCurveManager.INSTANCE.GetCurve("hv_slomo_beat1");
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
                    // Only below 1 here when Show was entered directly; at a time scale of 1 the
                    // ramp takes one second.
                    if (progress < 1)
                    {
                        progress += deltaTime * subEnterTimeScale;
                        if (progress > 1)
                        {
                            progress = 1;
                        }
                    }

                    // The cycle length follows progress, so it shifts while progress ramps; once
                    // progress is 1 it is 4 × frequence(1) × 0.9.
                    float duration0 = 4 * frequence.Evaluate(progress) * maxBeatDuration;
                    float progress0 = currentTime / duration0;
                    if (progress0 > 1)
                    {
                        progress0 = 1;
                    }
                    tmp += deltaTime;
                    // Reset to 0 rather than reduced by 1, so each loop of x runs slightly longer
                    // than a second, by the last frame's overshoot.
                    if (tmp > 1)
                    {
                        tmp = 0;
                    }
                    command.x = beat1Curve.Evaluate(tmp) * 19;
                    // Both y and z are multiplied by progress, so after a direct entry they start
                    // at 0 and grow with the ramp.
                    command.y = (progress) * (1.4f + color1Curve.Evaluate(progress0) * 0.6f);
                    command.z = beatCurve.Evaluate(progress0) * 0.01f * (progress);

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
                    // Beat 1 of 2 gives 0.5, which sets this beat's length and is added straight
                    // into y.
                    progress = currentBeat / beatCount;
                    float duration = frequence.Evaluate(progress) * maxBeatDuration;
                    float progress1 = currentTime / duration;
                    if (progress1 > 1)
                    {
                        progress1 = 1;
                    }
                    command.x = commandXCurve.Evaluate(progress1) * 19;
                    command.y = progress * 1 + commandYCurve.Evaluate(progress1) * 1;
                    command.z = commandZCurve.Evaluate(progress1) * 0.02f;

                    // Uses >= here, so a beat ends on the frame its time reaches the duration
                    // exactly.
                    if (currentTime >= duration)
                    {
                        currentBeat++;
                        currentTime = 0;
                        if (currentBeat > beatCount)
                        {
                            currentBeat = beatCount;
                            command.w = 1;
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
            // The state and w chosen here decide whether the intro plays or the looping state
            // starts at once.
            if (ScreenEffect.stackPush)
            {
                this.state = EffectState.Showing;
                command.w = 0;
            }
            else
            {
                this.state = EffectState.Show;
                command.w = 1;
            }
            currentBeat = 0f;
            currentTime = 0;
            showTime = 3;
            tmp = 0;
            progress = 0;
        }
        float tmpx;
        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            tmpCommand.Set(command.x, command.y, command.z, command.w);
            tmpx = tmpCommand.x;
        }
        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // x moves linearly from the value captured at fade start to 19; with a captured 5, t =
            // 0.5 writes 9.5 + 2.5 = 12.
            tmpCommand.x = 19 * (t) + (1 - t) * tmpx;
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
