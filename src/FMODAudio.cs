/*
 * Plays sounds through FMOD Studio by creating and starting a new event instance on each call; the
 * one-argument overload plays at volume 1.
 */
using FMOD.Studio;
using FMODUnity;

public class FMODAudio : IAudio
{
    public FMODAudio() { }

    public override void PlaySound(string soundId)
    {
        PlaySound(soundId, 1);
    }

    public override void PlaySound(string soundId, float volume)
    {
        EventInstance sound = RuntimeManager.CreateInstance(soundId);
        sound.setVolume(volume);
        sound.start();
    }

    public override void StopAllSounds()
    {
    }
}
