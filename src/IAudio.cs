/// <summary>
/// Base audio service whose methods all do nothing; subclasses override them.
/// </summary>
public class IAudio {
    public IAudio() { }

    public virtual void PlaySound(string soundId) { }
    public virtual void PlaySound(string soundId, float volume) { }
    public virtual void StopAllSounds() { }
}
