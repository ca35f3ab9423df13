namespace C_SCREEN_EFFECT
{
    /// <summary>One value per screen effect; ScreenEffect.Push makes the matching effect.</summary>
    public enum CEffect
    {
        Shield,
        SingleDark,
        Slomo1,
        Slomo2,
        Slomo3,
        Test,
        UnderIce,
        UnderWater,
        Video
    }
}
