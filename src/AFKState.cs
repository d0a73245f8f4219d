/// <summary>
/// A player's away state, sent as instantiation data.
/// </summary>
public enum AFKState {
    NONE
}
