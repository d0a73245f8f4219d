/*
 * An IAudio whose methods all do nothing, for when the game must stay silent.
 */
using UnityEngine;

public class NullAudio : IAudio {
    public NullAudio() { }

    public override void PlaySound(string soundId) {
    }

    public override void PlaySound(string soundId, float volume) {
    }

    public override void StopAllSounds() {
    }
}
