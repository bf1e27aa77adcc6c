namespace UnityStandardAssets.Water
{
    /// <summary>
    /// Declared high to low, but the values rise with quality, so a larger number means higher
    /// quality.
    /// </summary>
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0,
    }
}
