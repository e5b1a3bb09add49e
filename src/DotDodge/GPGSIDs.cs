/*
 * Holds the identifier strings that the game passes to Google Play Games services for its
 * achievements and its one leaderboard. They sit in a static class so callers use a constant name
 * instead of a string literal. Every value follows one pattern: the constant's name in upper case
 * with "_ID" appended.
 */
using UnityEngine;

using GooglePlayGames;

namespace DotDodge
{
    /// <summary>
    /// Each value is a const, so the compiler copies it into every caller at build time, and any
    /// assembly that uses a value must be rebuilt after the value changes. The class holds no state
    /// and cannot be instantiated.
    /// </summary>
    public static class GPGSIDs
    {
        /// <summary>
        /// Each achievement_ constant names one achievement; for example, achievement_firework
        /// holds ACHIEVEMENT_FIREWORK_ID.
        /// </summary>
        public const string achievement_firework = "ACHIEVEMENT_FIREWORK_ID";
        public const string achievement_flower = "ACHIEVEMENT_FLOWER_ID";
        public const string achievement_compression = "ACHIEVEMENT_COMPRESSION_ID";
        public const string achievement_star = "ACHIEVEMENT_STAR_ID";
        public const string achievement_clone = "ACHIEVEMENT_CLONE_ID";
        public const string achievement_sprinkler = "ACHIEVEMENT_SPRINKLER_ID";
        public const string achievement_heavy_machine_gun = "ACHIEVEMENT_HEAVY_MACHINE_GUN_ID";
        public const string achievement_hypnosis = "ACHIEVEMENT_HYPNOSIS_ID";
        public const string achievement_expressway = "ACHIEVEMENT_EXPRESSWAY_ID";
        public const string achievement_hunger = "ACHIEVEMENT_HUNGER_ID";
        public const string achievement_circle = "ACHIEVEMENT_CIRCLE_ID";
        public const string achievement_laser_cutter = "ACHIEVEMENT_LASER_CUTTER_ID";
        public const string achievement_game_master = "ACHIEVEMENT_GAME_MASTER_ID";
        public const string achievement_hail = "ACHIEVEMENT_HAIL_ID";
        public const string achievement_snow = "ACHIEVEMENT_SNOW_ID";
        public const string achievement_falling = "ACHIEVEMENT_FALLING_ID";
        public const string achievement_meteor = "ACHIEVEMENT_METEOR_ID";
        public const string achievement_sword = "ACHIEVEMENT_SWORD_ID";
        public const string achievement_missile = "ACHIEVEMENT_MISSILE_ID";
        public const string achievement_rain = "ACHIEVEMENT_RAIN_ID";
        public const string achievement_leaf = "ACHIEVEMENT_LEAF_ID";
        public const string achievement_laser = "ACHIEVEMENT_LASER_ID";
        public const string achievement_arrow = "ACHIEVEMENT_ARROW_ID";
        public const string achievement_hellfire_missile = "ACHIEVEMENT_HELLFIRE_MISSILE_ID";
        public const string achievement_grenade = "ACHIEVEMENT_GRENADE_ID";
        public const string achievement_laser_beam = "ACHIEVEMENT_LASER_BEAM_ID";
        public const string achievement_slime = "ACHIEVEMENT_SLIME_ID";
        public const string achievement_maze = "ACHIEVEMENT_MAZE_ID";
        public const string achievement_torpedo = "ACHIEVEMENT_TORPEDO_ID";
        public const string achievement_bubble = "ACHIEVEMENT_BUBBLE_ID";
        public const string achievement_pollen = "ACHIEVEMENT_POLLEN_ID";
        public const string achievement_wave = "ACHIEVEMENT_WAVE_ID";
        public const string achievement_tornado = "ACHIEVEMENT_TORNADO_ID";
        public const string achievement_iron_ball = "ACHIEVEMENT_IRON_BALL_ID";
        /// <summary>
        /// leaderboard_ranking is the only leaderboard identifier and sits among the achievements;
        /// the other 37 constants are achievement identifiers.
        /// </summary>
        public const string leaderboard_ranking = "LEADERBOARD_RANKING_ID";
        public const string achievement_laser_reflection = "ACHIEVEMENT_LASER_REFLECTION_ID";
        public const string achievement_plasma_beam = "ACHIEVEMENT_PLASMA_BEAM_ID";
        public const string achievement_sniper = "ACHIEVEMENT_SNIPER_ID";
    }
}
