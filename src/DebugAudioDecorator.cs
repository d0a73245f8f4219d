/*
 * Wraps another IAudio and forwards every call, with the same arguments, to it after writing a
 * Unity log line naming the call. This lets sound playback be traced without changing the real
 * audio backend. A null wrapped instance would make each call throw after its log line.
 */
using UnityEngine;

public class DebugAudioDecorator : IAudio {
    IAudio _wrappedAudio;

    public DebugAudioDecorator(IAudio wrappedAudio) {
        _wrappedAudio = wrappedAudio;
    }

    public override void PlaySound(string soundId) {
        Debug.Log("Play sound: " + soundId);
        _wrappedAudio.PlaySound(soundId);
    }

    public override void PlaySound(string soundId, float volume) {
        Debug.Log("Play sound: " + soundId + ", vol: " + volume);
        _wrappedAudio.PlaySound(soundId, volume);
    }

    public override void StopAllSounds() {
        Debug.Log("Stop all sounds");
        _wrappedAudio.StopAllSounds();
    }
}
