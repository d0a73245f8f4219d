using UnityEngine;
using System.Collections;

public class PlayerAIDeath : PlayerDeath
{
    /// <summary>
    /// The timings count physics steps, so real duration depends on the fixed timestep; at 0.02 s,
    /// 128 + 32 steps is about 3.2 s.
    /// </summary>
    protected override IEnumerator Death()
    {
        //update status
        _playerStatus.isDead = true;

        //unequip any used abilities
        _playerAbilities.ResetState();

        //hide the health bar
        _playerVisuals.HideHealthbar();

        //play death animation
        _playerAnimations.DoDeathAnimation();

        //emit some dramatic death particles
        _playerVisuals.DeathParticleEffect();

        //wait before "despawning" the player
        for (int i = 0; i < 128; i++)
        {
            yield return new WaitForFixedUpdate();
        }

        for (int i = 0; i < 32; i++)
        {
            yield return new WaitForFixedUpdate();
        }
        //disable renders of player model and weapons disappear
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        // Hides every child renderer, weapons included, after the death animation has played.
        foreach (Renderer renderer in renderers)
        {
            renderer.enabled = false;
        }
    }

    /// <summary>
    /// The renderers are re-enabled only after 32 steps, so the teleport itself is never drawn.
    /// </summary>
    protected override IEnumerator Respawn(Vector3 respawnPos)
    {
        //respawn the player in the specified location
        gameObject.transform.position = respawnPos;

        //wait some ms before showing player
        for (int i = 0; i < 32; i++)
        {
            yield return new WaitForFixedUpdate();
        }

        //play some particles to show the player is respawning
        _playerVisuals.RespawnParticleEffect();

        //bring player model and weapons back
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
            renderer.enabled = true;
        }

        //wait some ms before bringing back the players []
        for (int i = 0; i < 96; i++)
        {
            yield return new WaitForFixedUpdate();
        }

        // Only the host restores status; other clients receive it through sync.
        if (PhotonNetwork.isMasterClient)
        {
            //update status
            _playerStatus.Respawn();
        }
        //wait before activating health bar and bringing back movement of player
        for (int i = 0; i < 64; i++)
        {
            yield return new WaitForFixedUpdate();
        }

        //show the health bar
        _playerVisuals.ShowHealthbar();

        //player can respawn again
        _playerStatus.isDead = false;
    }
}
