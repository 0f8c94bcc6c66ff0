/// <summary>
/// Holds string constants for two leaderboards and for achievements, grouped as point thresholds,
/// per-type kill and collection counts, a combo, accumulated totals, point thresholds without
/// dying, and item, shield and deflection goals. Each value is a const literal, so C# copies it
/// into every place that references it, and code using it must be rebuilt when a value changes.
/// Nothing here is computed or checked; the names and values are the only contract, so a wrong
/// literal goes unnoticed until it is used.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_global_leaderboard = "LEADERBOARD_GLOBAL_ID";
    public const string leaderboard_second_leaderboard = "LEADERBOARD_SECOND_ID";

    public const string achievement_100k_points = "ACHIEVEMENT_100K_POINTS_ID";
    public const string achievement_200k_points = "ACHIEVEMENT_200K_POINTS_ID";
    public const string achievement_300k_points = "ACHIEVEMENT_300K_POINTS_ID";
    public const string achievement_500k_points = "ACHIEVEMENT_500K_POINTS_ID";
    public const string achievement_1_000k_points = "ACHIEVEMENT_1_000K_POINTS_ID";

    public const string achievement_arrowing_10k = "ACHIEVEMENT_ARROWING_10K_ID";
    public const string achievement_the_hollower_20k = "ACHIEVEMENT_THE_HOLLOWER_20K_ID";
    public const string achievement_zuckerneser_30k = "ACHIEVEMENT_ZUCKERNESER_30K_ID";

    public const string achievement_asteroid_50_kia = "ACHIEVEMENT_ASTEROID_50_KIA_ID";
    public const string achievement_enemy_50_kia = "ACHIEVEMENT_ENEMY_50_KIA_ID";

    public const string achievement_5_enemy_combo = "ACHIEVEMENT_5_ENEMY_COMBO_ID";
    public const string achievement_10_coins = "ACHIEVEMENT_10_COINS_ID";
    public const string achievement_100_coins_accum = "ACHIEVEMENT_100_COINS_ACCUM_ID";
    public const string achievement_500_enemies_accum = "ACHIEVEMENT_500_ENEMIES_ACCUM_ID";
    public const string achievement_1k_asteroids_accum = "ACHIEVEMENT_1K_ASTEROIDS_ACCUM_ID";
    
    public const string achievement_100k_points_no_die = "ACHIEVEMENT_100K_POINTS_NO_DIE_ID";
    public const string achievement_200k_points_no_die = "ACHIEVEMENT_200K_POINTS_NO_DIE_ID";
    public const string achievement_300k_points_no_die = "ACHIEVEMENT_300K_POINTS_NO_DIE_ID";
    public const string achievement_500k_points_no_die = "ACHIEVEMENT_500K_POINTS_NO_DIE_ID";
    public const string achievement_1_000k_points_no_die = "ACHIEVEMENT_1_000K_POINTS_NO_DIE_ID";

    public const string achievement_10_min_evolved = "ACHIEVEMENT_10_MIN_EVOLVED_ID";
    public const string achievement_10_bombs = "ACHIEVEMENT_10_BOMBS_ID";
    public const string achievement_10_shields = "ACHIEVEMENT_10_SHIELDS_ID";
    public const string achievement_50_shielded_kia = "ACHIEVEMENT_50_SHIELDED_KIA_ID";
    public const string achievement_50_deflector_kia = "ACHIEVEMENT_50_DEFLECTOR_KIA_ID";
    public const string achievement_100_items_accum = "ACHIEVEMENT_100_ITEMS_ACCUM_ID";

    public const string achievement_enemy_15_accident_kia_accum = "ACHIEVEMENT_ENEMY_15_ACCIDENT_KIA_ACCUM_ID";
    public const string achievement_50_extra_items_accum = "ACHIEVEMENT_50_EXTRA_ITEMS_ACCUM_ID";
    public const string achievement_500_deflected_shoots_kia_accum = "ACHIEVEMENT_500_DEFLECTED_SHOOTS_KIA_ACCUM_ID";
    public const string achievement_enemy_100_shield_blow_kia_accum = "ACHIEVEMENT_ENEMY_100_SHIELD_BLOW_KIA_ACCUM_ID";
}
