/*
 * Names achievements: None plus 31 others, numbered implicitly from 0 in declared order. None is
 * 0, the default value of an unset field of this enum. Each other member matches a GPGConstants
 * constant whose name is the member's name in snake case.
 */
namespace FurFight.Framework.Social
{
    public enum AchivementsNames
    {
        None,
        FurFighter,
        Gamer,
        Winner,
        Overachiever,
        Badass,
        Legend,
        GoldDigger,
        GoldCollector,
        GoldMiner,
        GoldAddict,
        GoldMaster,
        GemDigger,
        GemCollector,
        GemMiner,
        GemAddict,
        GemMaster,
        SkinCollector,
        SkinCraver,
        SkinAddict,
        SkinMaster,
        EpicCollector,
        EpicAddict,
        LegendaryCollector,
        LegendaryAddict,
        PetLover,
        AnimalSaver,
        WildlifeEnthusiast,
        ZooKeeper,
        Talent,
        GameMaster,
        ProGamer
    }
}
