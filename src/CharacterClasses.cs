public enum CharacterClasses
{
    RedPanda,
    Lemur,
    SlowLoris,
    Meerkat
}
