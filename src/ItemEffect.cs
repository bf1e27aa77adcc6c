/// <summary>
/// Picks an item's visual effect: pulsing, fading or none.
/// </summary>
public enum ItemEffect
{
    Pulsing = 0,
    Fade = 1,
    None = 2,
}
