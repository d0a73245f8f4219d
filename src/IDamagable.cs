/// <summary>
/// Damage target contract: damage with an ability id and an optional owner, action stops and speed
/// debuffs.
/// </summary>
public interface IDamagable
{
    void DoDamage(float damage, short abilityId);
    void DoDamage(float damage, short abilityId, PlayerStatus abilityOwner);
    void AddActionStop(float duration);
    void AddSpeedDebuff(float duration, int strength);
}
