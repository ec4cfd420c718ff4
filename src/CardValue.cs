/// <summary>
/// Card values from Two = 2 to Ace = 14; Table casts 2 to 14 to this.
/// </summary>
public enum CardValue
{
    Two = 2,
    Three,
    Four,
    Five,
    Six,
    Seven,
    Eight,
    Nine,
    Ten,
    Jack,
    Queen,
    King,
    Ace
}
