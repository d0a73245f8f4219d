/// <summary>
/// Names seven character classes, valued zero to six in declaration order.
/// </summary>
public enum CharacterClasses
{
    RedPanda,
    Lemur,
    SlowLoris,
    Meerkat,
    PolarBear,
    Llamas,
    Echidnas
}
