/// <summary>
/// Holds string identifiers for achievements as public constants, one for each of the 31 non-None
/// members of AchivementsNames. Each constant name is that member's name in snake case with an
/// achievement_ prefix. Each value is ACHIEVEMENT_ID_ followed by the upper-cased part of the
/// constant name after achievement_. The order is neither alphabetical nor the enum's order, so any
/// mapping must go by name rather than position. Because they are const, the values are compiled
/// into the code that uses them, and a changed value only takes effect in code recompiled against
/// it.
/// </summary>
public static class GPGConstants {

	public const string achievement_gem_collector = "ACHIEVEMENT_ID_GEM_COLLECTOR";

	public const string achievement_zoo_keeper = "ACHIEVEMENT_ID_ZOO_KEEPER";

	public const string achievement_legendary_addict = "ACHIEVEMENT_ID_LEGENDARY_ADDICT";

	public const string achievement_wildlife_enthusiast = "ACHIEVEMENT_ID_WILDLIFE_ENTHUSIAST";

	public const string achievement_legend = "ACHIEVEMENT_ID_LEGEND";

	public const string achievement_gem_addict = "ACHIEVEMENT_ID_GEM_ADDICT";

	public const string achievement_legendary_collector = "ACHIEVEMENT_ID_LEGENDARY_COLLECTOR";

	public const string achievement_badass = "ACHIEVEMENT_ID_BADASS";

	public const string achievement_talent = "ACHIEVEMENT_ID_TALENT";

	public const string achievement_game_master = "ACHIEVEMENT_ID_GAME_MASTER";

	public const string achievement_gamer = "ACHIEVEMENT_ID_GAMER";

	public const string achievement_winner = "ACHIEVEMENT_ID_WINNER";

	public const string achievement_fur_fighter = "ACHIEVEMENT_ID_FUR_FIGHTER";

	public const string achievement_pet_lover = "ACHIEVEMENT_ID_PET_LOVER";

	public const string achievement_gold_addict = "ACHIEVEMENT_ID_GOLD_ADDICT";

	public const string achievement_animal_saver = "ACHIEVEMENT_ID_ANIMAL_SAVER";

	public const string achievement_skin_addict = "ACHIEVEMENT_ID_SKIN_ADDICT";

	public const string achievement_gem_miner = "ACHIEVEMENT_ID_GEM_MINER";

	public const string achievement_skin_craver = "ACHIEVEMENT_ID_SKIN_CRAVER";

	public const string achievement_gem_digger = "ACHIEVEMENT_ID_GEM_DIGGER";

	public const string achievement_gem_master = "ACHIEVEMENT_ID_GEM_MASTER";

	public const string achievement_epic_collector = "ACHIEVEMENT_ID_EPIC_COLLECTOR";

	public const string achievement_gold_collector = "ACHIEVEMENT_ID_GOLD_COLLECTOR";

	public const string achievement_epic_addict = "ACHIEVEMENT_ID_EPIC_ADDICT";

	public const string achievement_gold_miner = "ACHIEVEMENT_ID_GOLD_MINER";

	public const string achievement_gold_master = "ACHIEVEMENT_ID_GOLD_MASTER";

	public const string achievement_skin_master = "ACHIEVEMENT_ID_SKIN_MASTER";

	public const string achievement_overachiever = "ACHIEVEMENT_ID_OVERACHIEVER";

	public const string achievement_skin_collector = "ACHIEVEMENT_ID_SKIN_COLLECTOR";

	public const string achievement_pro_gamer = "ACHIEVEMENT_ID_PRO_GAMER";

	public const string achievement_gold_digger = "ACHIEVEMENT_ID_GOLD_DIGGER";

}
