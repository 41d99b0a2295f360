/*
 * Gathers ten string constants under names for eight stage achievements, a tutorial achievement
 * and a campaign leaderboard. Because they are const, each value is copied into calling code at
 * compile time, so a changed value only takes effect in callers once they are rebuilt.
 */
using UnityEngine;

public static class GPGConst {

    public const string achievement_completa_el_stage_1 = "YOUR_ACHIEVEMENT_STAGE_1_ID";

    public const string achievement_completa_el_stage_2 = "YOUR_ACHIEVEMENT_STAGE_2_ID";

    public const string achievement_completa_el_stage_3 = "YOUR_ACHIEVEMENT_STAGE_3_ID";

    public const string achievement_completa_el_stage_4 = "YOUR_ACHIEVEMENT_STAGE_4_ID";
	
    public const string achievement_completa_el_stage_5 = "YOUR_ACHIEVEMENT_STAGE_5_ID";
	
    public const string achievement_completa_el_stage_6 = "YOUR_ACHIEVEMENT_STAGE_6_ID";
	
    public const string achievement_completa_el_stage_7 = "YOUR_ACHIEVEMENT_STAGE_7_ID";
	
    public const string achievement_completa_el_stage_8 = "YOUR_ACHIEVEMENT_STAGE_8_ID";

    public const string leaderboard_campaignleaderboard = "YOUR_LEADERBOARD_ID";

    public const string achievement_completa_el_tutorial = "YOUR_ACHIEVEMENT_TUTORIAL_ID";


}
