using UnityEngine;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// A screen effect driven by ScreenEffect: it animates its own material while it is on top of
    /// the stack, and fades out when popped.
    /// </summary>
    public abstract class AbsEffect
    {
        public CEffect type;
        public Material mat;
        public float subEnterTimeScale = 1;

        /// <summary>Returns true when the effect is over and should be popped.</summary>
        public abstract bool Update(float deltaTime, float timeSinceLoad);

        public abstract void OnStart();

        public virtual void OnFadeOutStart()
        {
        }

        /// <summary>t goes from 0 to 1 over the fade-out.</summary>
        public virtual void OnFadeOutUpdate(float t)
        {
        }

        public virtual void OnGUI()
        {
        }
    }
}
