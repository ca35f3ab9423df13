/*
 * Plays a fixed run of beats that drive a four-component _Command vector on a material, then holds
 * a state where only w animates. The constructor looks up four curves by name. In Showing, each
 * beat's length comes from the frequence curve, and progress through the beat feeds the x, y and z
 * curves. After the last beat the state switches to Show, where w ramps in from the hv_in curve
 * and showTime counts down. Fade-out freezes a copy of the command and scales its y and z.
 */
using UnityEngine;
using System;

namespace C_SCREEN_EFFECT
{//慢动作
    public class Slomo1Effect : AbsEffect
    {
        public EffectState state;

        private System.Action endLis;
        Vector4 command;
        AnimationCurve frequence;
        AnimationCurve commandXCurve;
        AnimationCurve commandYCurve;
        AnimationCurve commandZCurve;

        int currentBeat;
        float currentTime;
        /// <summary>
        /// Beats are numbered 0 to 3, and the switch to Show happens once currentBeat exceeds 3, so
        /// four beats play.
        /// </summary>
        const float beatCount = 3;
        float maxBeatDuration = 0.9f;
        public float showTime = 0;

        public Slomo1Effect(CEffect tp, Material mat)
        {
            this.type = tp;
            this.mat = mat;
            frequence = CCurveManager.INSTANCE.GetCurve("hv_slomo_time");
            commandXCurve = CCurveManager.INSTANCE.GetCurve("hv_in");
            commandYCurve = CCurveManager.INSTANCE.GetCurve("hv_slomo_color");
            commandZCurve = CCurveManager.INSTANCE.GetCurve("hv_slomo_blur");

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
                    // currentTime restarts at 0 on entry to Show and is capped at 1, so the w ramp
                    // runs once over the first second and then holds; x, y and z keep their last
                    // Showing values.
                    currentTime += deltaTime;
                    showTime -= deltaTime;
                    if (currentTime > 1)
                    {
                        currentTime = 1;
                    }
                    if (showTime < 0)
                    {
                        showTime = 0;
                    }
                    command.w = commandXCurve.Evaluate(currentTime) * 0.04f;
                    mat.SetVector("_Command", command);
                    mat.SetFloat("_PTime", timeSinceLoad);
                    break;
                case EffectState.Showing:
                    currentTime += deltaTime;
                    // Float division, since beatCount is a float: beat 2 gives t = 0.667, which
                    // picks this beat's length on the frequence curve and also scales y, so y is 0
                    // throughout beat 0.
                    float t = currentBeat / beatCount;
                    float duration = frequence.Evaluate(t) * maxBeatDuration;
                    float progress = currentTime / duration;
                    if (progress > 1)
                    {
                        progress = 1;
                    }
                    // These writes come before the beat check, so the frame that ends a beat still
                    // shows that beat at progress 1.
                    command.x = commandXCurve.Evaluate(progress) * 15;
                    command.y = commandYCurve.Evaluate(progress) * t;
                    command.z = commandZCurve.Evaluate(progress) * 0.02f;

                    if (currentTime > duration)
                    {
                        currentBeat++;
                        currentTime = 0;
                        if (currentBeat > beatCount)
                        {
                            state = EffectState.Show;
                            command.w = 0;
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
            currentBeat = 0;
            currentTime = 0;
            command.w = 0;
            // Decremented only in the Show state and floored at 0 there.
            showTime = 3;
        }

        public override void OnFadeOutStart()
        {
            base.OnFadeOutStart();
            // The x and w of this copy stay frozen for the whole fade; only y and z are rewritten
            // each fade frame.
            tmpCommand.Set(command.x, command.y, command.z, command.w);
        }
        public override void OnFadeOutUpdate(float t)
        {
            base.OnFadeOutUpdate(t);
            // Scales the live command, so the decay follows 1 - t linearly.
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
