/// <summary>
/// The four suits; Table and AIPlayer cast 0 to 3 to this.
/// </summary>
public enum CardType
{
    Clubs,
    Diamonds,
    Hearts,
    Spades
}
