/*
 * Plays FMOD events through RuntimeManager and starts each one after an optional delay. The delay
 * runs in a coroutine hosted on CharacterFactory.instance, so that object must exist whenever a
 * sound is played or stopped. One-shots are released right after they start and are not kept.
 * PlaySound instead keeps the instance in soundList under its event path until StopSound looks it
 * up. StopSound then schedules a fade-out stop and removes the entry at once.
 */
using System.Collections.Generic;
using FMOD.Studio;
using FurFight.Framework.CharactersFactory;
using UnityEngine;
using FMODUnity;
using System.Collections;
using FurFight.Framework.Services;

namespace FurFight.Framework.Helpers
{
    public static class SoundHelper
    {
        /// <summary>
        /// Sounds started through PlaySound, keyed by event path. Each path holds at most one
        /// entry, because Add here and the indexer in StopSound work on that key.
        /// </summary>
        private static Dictionary<string, EventInstance> soundList = new Dictionary<string, EventInstance>();

		#region - OneShots -

		public static EventInstance PlayOneShot(string soundId)
        {
            return PlayOneShot(soundId, 1, 0);
        }

        public static EventInstance PlayOneShot(string soundId, float volume)
        {
            return PlayOneShot(soundId, volume, 0);
        }

        /// <summary>
        /// Volume is applied before the delayed start so the first audible frame already has it;
        /// the returned instance is not tracked and cannot be stopped through StopSound, and is
        /// released once started, so FMOD frees it when it ends.
        /// </summary>
        public static EventInstance PlayOneShot(string soundId, float volume, float delay)
        {
            var soundEvent = RuntimeManager.CreateInstance(soundId);
            soundEvent.setVolume(volume);

            CharacterFactory.instance.StartCoroutine(PlayOneShotRoutine(soundEvent, volume, delay));

            return soundEvent;
        }

        static IEnumerator PlayOneShotRoutine(EventInstance soundEvent, float volume, float delay)
        {
            yield return new WaitForSeconds(delay);
            soundEvent.start();
            soundEvent.release();
        }

		#endregion

		#region - Sounds -

		public static EventInstance PlaySound(string soundId)
        {
            return PlaySound(soundId, 1, 0);
        }

        public static EventInstance PlaySound(string soundId, float volume)
        {
            return PlaySound(soundId, volume, 0);
        }

		public static EventInstance PlaySound(string soundId, float volume, float delay)
		{
			var soundEvent = RuntimeManager.CreateInstance(soundId);
			soundEvent.setVolume(volume);
            // Add throws ArgumentException if the same soundId is still registered, so a path must
            // be stopped before PlaySound can play it again.
            soundList.Add(soundId, soundEvent);

			CharacterFactory.instance.StartCoroutine(PlaySoundRoutine(soundEvent, volume, delay));

			return soundEvent;
		}

		/// <summary>
		/// The instance is not released here, because StopSound later stops the stored instance.
		/// </summary>
		static IEnumerator PlaySoundRoutine(EventInstance soundEvent, float volume, float delay)
		{
			yield return new WaitForSeconds(delay);
			soundEvent.start();
		}

		#endregion

        public static void StopSound(string soundId)
        {
            StopSound(soundId, 0);
        }

        public static void StopSound(string soundId, float delay)
        {
            // The indexer throws KeyNotFoundException for an id that was never played or was
            // already stopped. The entry is removed at once, before the delayed stop runs, so the
            // same id can be played again during the delay.
            CharacterFactory.instance.StartCoroutine(StopSoundRoutine(soundList[soundId], delay));

            soundList.Remove(soundId);
        }

        static IEnumerator StopSoundRoutine(EventInstance soundEvent, float delay)
        {
            yield return new WaitForSeconds(delay);
            soundEvent.stop(STOP_MODE.ALLOWFADEOUT);
        }
	}
}
