using System.Collections.Generic;
using FurFight.Framework.Managers;
using UnityEngine;

/// <summary>
/// A tutorial target. Only the listed ability ids hurt it; when its health is gone it tells the
/// tutorial once.
/// </summary>
public class TargetDummyObjective : MonoBehaviour, IDamagable {
    [SerializeField] private float maxHealth = 1f;

    private float health;
    private List<int> allowedAbilities;

    private void Awake() {
        health = maxHealth;
    }

    public void ResetDummy() {
        ResetDummy(null);
    }

    /// <summary>
    /// Restores the health; null lets every ability hurt it.
    /// </summary>
    public void ResetDummy(List<int> abilityIds) {
        allowedAbilities = abilityIds;
        health = maxHealth;
    }

    public float GetHealth() {
        return health;
    }

    public void DoDamage(float damage, short abilityId) {
        if (health <= 0 || (allowedAbilities != null && !allowedAbilities.Contains(abilityId))) {
            return;
        }

        health -= damage;
        if (health <= 0) {
            TutorialManager.instance.DestroyedTargetDummyObjective();
        }
    }

    public void DoDamage(float damage, short abilityId, PlayerStatus abilityOwner) {
        DoDamage(damage, abilityId);
    }

    public void AddActionStop(float duration) {
    }

    public void AddSpeedDebuff(float duration, int strength) {
    }
}
