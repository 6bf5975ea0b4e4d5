/*
 * Holds one AudioClip field for each named sound, grouped as hero, spells, enemies and bosses,
 * objects and obstacles, menus and background tracks. SoundController keeps one instance, marked
 * Serializable, and passes its clips to PlaySound or PlayBg. Scene.BuildServices fills it by
 * reflection: for every public field, it passes the field's exact name to Art<AudioClip> and
 * stores the result in that field. A renamed field therefore receives a differently named asset.
 */
using System;
using UnityEngine;

/// <summary>
/// The clips SoundController plays, set in the inspector.
/// </summary>
[Serializable]
public class Sound
{
    // Hero
    public AudioClip Char1_attack_voice;
    /// <summary>
    /// Field names keep their case exactly as written (Char1 above, char1 here), because that name
    /// is the one BuildServices uses to fetch the asset.
    /// </summary>
    public AudioClip char1_attackhit_sfx;
    public AudioClip char1_attackmiss_sfx;
    public AudioClip char1_beingattack_sfx;
    public AudioClip char1_die_sfx;
    public AudioClip char1_jump_sfx;
    public AudioClip char1_skill1_sfx;
    public AudioClip char1_skill1_voice;

    // Spells
    public AudioClip spell_fireball_sfx;
    public AudioClip spell_ice_shard_sfx;
    public AudioClip spell_healingwell_sfx;
    public AudioClip spell_adv_fireball_sfx;
    public AudioClip spell_Adv_iceshard_sfx;
    public AudioClip spell_mana_shield;
    /// <summary>
    /// Names without an _sfx suffix, such as this one and spell_mana_shield, are fetched by those
    /// exact names too.
    /// </summary>
    public AudioClip spell_electric_lightning_blast_01;
    public AudioClip spell_slow_poision;
    public AudioClip spell_lightning_bolt_sfx;
    public AudioClip spell_Dragonbreath_sfx;

    // Enemies and bosses
    public AudioClip E_die_sfx;
    public AudioClip E_mole_atk_sfx;
    public AudioClip E_Bee_atk_sfx;
    public AudioClip E_Hedgehog_atk_sfx;
    public AudioClip E_Hedgehog_die_sfx;
    public AudioClip E_bandit_atk_range_sfx;
    public AudioClip E_bandit_die_sfx;
    public AudioClip mB2_motherthorn_atk_sfx;
    public AudioClip mB2_motherthorn_die_sfx;
    public AudioClip B2_Eviltree_atk_sfx;
    public AudioClip B2_Eviltree_skill2_summonthorn_sfx;
    public AudioClip B2_Eviltree_die_sfx;

    // Objects and obstacles
    public AudioClip obj_checkpoint_sfx;
    public AudioClip obj_Chest_epicchest_open_sfx;
    public AudioClip obj_Jump_flower;
    public AudioClip obj_Oldvase_broken1_sfx;
    public AudioClip i7_i8_i9_use_sfx;
    public AudioClip obs_fallen_punk_sfx;
    public AudioClip obs_punk;
    public AudioClip obs_sfx;

    // Menus
    public AudioClip Ui_Button_In;
    public AudioClip Ui_Button_out;
    public AudioClip Ui_Buy;
    public AudioClip Ui_Sell;
    public AudioClip Ui_change_Equipment;
    public AudioClip Ui_Level_up;
    public AudioClip Ui_Evolve;
    public AudioClip Ui_Win;
    public AudioClip Ui_Lose;

    // Background tracks
    public AudioClip Ui_main_menu;
    public AudioClip map_background_wind_chimes;
    public AudioClip map_hang_dong;
}
