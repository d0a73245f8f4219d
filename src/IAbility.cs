/*
 * Ability contract: parameters, client triggering with position, aim and an auto-aim flag, aimer
 * display, and cooldown queries.
 */
using UnityEngine;

public interface IAbility
{
    Ability.AbilityParameters MainParameters { get; set; }

    void ClientTrigger(Vector2 position, Vector2 aim, bool doAutoAim);
    void ShowMaxRangeAimer();
    void ShowAimer(float aimX, float aimY);
    void HideAimer();
    bool GetIsOffCooldown();
    float GetCooldownShare();
}
