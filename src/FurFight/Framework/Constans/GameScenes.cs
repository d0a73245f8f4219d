/*
 * Names seven scenes, numbered implicitly 0 to 6 in the order listed.
 */
namespace FurFight.Framework.Constans
{ 
    public enum GameScenes
    {
        InitScene,
        Animatics,
        FinalScore,
        Canyon,
        MainMenu,
        Tutorial,
        JungleRiver
    }
}
