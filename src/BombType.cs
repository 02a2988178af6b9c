/// <summary>
/// The three bomb buttons, in order: metal, explosive and fire.
/// </summary>
public enum BombType
{
    SimpleBomb,
    ExplosiveBomb,
    FireBomb
}
