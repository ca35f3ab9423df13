namespace C_SCREEN_EFFECT
{
    public enum EffectState
    {
        Dismiss,
        Dismissed,
        Show,
        Showing
    }
}
