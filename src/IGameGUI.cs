/*
 * In-game GUI contract: time and cooldown updates, canvas scale, float-array data and center
 * points for the controls, input following and updates, ability selection and sprites, and arrow
 * direction. Controls are addressed by integer ids, and FolowInput pairs a control id with a
 * follow id that UnfolowInput releases by control id alone.
 */
using UnityEngine;

public interface IGameGUI
{
    void TimeUpdate(int secondsLeft);
    float getMainCanvasScale();

    //Get data functions
    float[] getGUIAbility01Data();
    float[] getGUIAbility02Data();
    float[] getGUIMovementData();
    float[] getGUIAimingData();

    Vector2 getMovGUICenter();
    Vector2 getBasicGUICenter();
    Vector2 getSpecialGUICenter();

    void FolowInput(int controlId, int folowId);
    void UnfolowInput(int controlId);

    void UpdateInput(int inputId, Vector2 input, bool snap);
    void SelectAbility(int abilityId);
    void UpdateCooldown(int controlId, float cooldown);

    void ShowAbility01Sprite(Sprite abilitySprite);
    void ShowAbility02Sprite(Sprite abilitySprite);

    void HideAbility01Sprite();
    void HideAbility02Sprite();

    void UpdateArrowDirection(float angle, bool isActive, int controlId);
}
