/*
 * Keeps the game's settings and progress in PlayerPrefs behind static getters and setters: sound
 * and music switches, high scores, box spawn chances, ad timers, background music choice and
 * upgrade levels. Flags are stored as ints 1 or 0, and each getter supplies a default when its key
 * is missing. Several values link other classes: the music-changed flag is set by one caller and
 * cleared by BGMusicScript, and upgrade increments move spawn chance from the normal box to
 * heavier ones.
 */
using UnityEngine;

public static class ConfigScript 
{
    private static string BG_MUSIC_SELECTED_KEY = "bg_music_selected";
    private static string BG_MUSIC_SELECTED_GENRE_KEY = "bg_music_genre_selected";
    private static string BG_MUSIC_CHANGED_KEY = "bg_music_changed";

    /// <summary>
    /// One int key holds the music choice: -1 is shuffle, 0 is default, and any other value means
    /// genre mode, where both IsBackgroundMusicDefault and IsBackgroundMusicShuffle return false.
    /// </summary>
    private static int BG_SHUFFLE_MUSIC_INDEX = -1;
    private static int BG_DEFAULT_MUSIC_INDEX = 0;

    private static string MUSIC_STATUS_KEY = "music_status";
    private static string SOUND_STATUS_KEY = "sound_status";

    private static string HIGH_SCORE_KEY = "my_high_score";
    private static string PREVIOUS_HIGH_SCORE_KEY = "prev_high_score";

    private static string LIGHT_BOX_CHANCE_KEY = "light_box_chance";
    private static string WOOD_BOX_CHANCE_KEY = "wood_box_chance";
    private static string NORMAL_BOX_CHANCE_KEY = "normal_box_chance";
    private static string HEAVY_BOX_CHANCE_KEY = "heavy_box_chance";
    private static string GOLD_BOX_CHANCE_KEY = "golden_box_chance";

    public static bool getMusicStatus() {
        // Defaults to 1, so music counts as on until it is turned off.
        return PlayerPrefs.GetInt(MUSIC_STATUS_KEY, 1) == 1;
    }

    public static void SetMusicStatus(bool status) {
        if (status) {
            PlayerPrefs.SetInt(MUSIC_STATUS_KEY, 1);
        } else {
            PlayerPrefs.SetInt(MUSIC_STATUS_KEY, 0);
        }
        // ApplyConfiguration only sets volume from the sound switch; the music switch is acted on
        // by code that reads getMusicStatus.
        ApplyConfiguration();
    }

    public static bool getSoundStatus() {
        return PlayerPrefs.GetInt(SOUND_STATUS_KEY, 1) == 1;
    }

    public static void SetSoundStatus(bool status) {
        if (status) {
            PlayerPrefs.SetInt(SOUND_STATUS_KEY, 1);
        } else {
            PlayerPrefs.SetInt(SOUND_STATUS_KEY, 0);
        }
        ApplyConfiguration();
    }

    public static void ApplyConfiguration() {
        if (getSoundStatus()) {
            // AudioListener.volume is global, so this mutes or restores every sound in the game.
            AudioListener.volume = 1f;
        } else {
            AudioListener.volume = 0f;
        }
    }

    public static void SaveScore(int score) {
        int highScore = PlayerPrefs.GetInt(HIGH_SCORE_KEY, 0);
        // Only a strictly higher score is stored. From high 50, a score of 80 stores previous 50
        // and high 80, while 50 changes nothing.
        if (score > highScore) {
            PlayerPrefs.SetInt(PREVIOUS_HIGH_SCORE_KEY, highScore);
            PlayerPrefs.SetInt(HIGH_SCORE_KEY, score);
        }
    }

    public static int GetMyHighScore() {
        return PlayerPrefs.GetInt(HIGH_SCORE_KEY, 0);
    }

    public static int GetPrevScore() {
        return PlayerPrefs.GetInt(PREVIOUS_HIGH_SCORE_KEY, 0);
    }

    public static void ApplyDefaultBoxChanceValues() {
        PlayerPrefs.SetFloat(LIGHT_BOX_CHANCE_KEY, DEFAULT_LIGHT_BOX_CHANCE);
        PlayerPrefs.SetFloat(WOOD_BOX_CHANCE_KEY, DEFAULT_WOOD_BOX_CHANCE);
        PlayerPrefs.SetFloat(NORMAL_BOX_CHANCE_KEY, DEFAULT_NORMAL_BOX_CHANCE);
        PlayerPrefs.SetFloat(HEAVY_BOX_CHANCE_KEY, DEFAULT_HEAVY_BOX_CHANCE);
        PlayerPrefs.SetFloat(GOLD_BOX_CHANCE_KEY, DEFAULT_GOLD_BOX_CHANCE);
    }

    /// <summary>
    /// The defaults add up to 1.00, matching the cumulative thresholds that
    /// BoxGeneratorScript.GetNewBox walks through.
    /// </summary>
    private static float DEFAULT_LIGHT_BOX_CHANCE = 0.1f;
    private static float DEFAULT_WOOD_BOX_CHANCE = 0.15f;
    private static float DEFAULT_NORMAL_BOX_CHANCE = 0.70f;
    private static float DEFAULT_HEAVY_BOX_CHANCE = 0.04f;
    private static float DEFAULT_GOLD_BOX_CHANCE = 0.01f;

    private static float BOX_CHANCE_CHANGE_STEP = 0.01f;

    public static float GetLightBoxChance() {
        return PlayerPrefs.GetFloat(LIGHT_BOX_CHANCE_KEY, DEFAULT_LIGHT_BOX_CHANCE);
    }

    /// <summary>
    /// Stored without clamping, so callers keep the five chances in range and summing to 1.
    /// </summary>
    public static void SetLightBoxChance(float newChanceValue) {
        PlayerPrefs.SetFloat(LIGHT_BOX_CHANCE_KEY, newChanceValue);
    }

    public static float GetWoodBoxChance() {
        return PlayerPrefs.GetFloat(WOOD_BOX_CHANCE_KEY, DEFAULT_WOOD_BOX_CHANCE);
    }

    public static void SetWoodBoxChance(float newChanceValue) {
        PlayerPrefs.SetFloat(WOOD_BOX_CHANCE_KEY, newChanceValue);
    }

    public static float GetNormalBoxChance() {
        return PlayerPrefs.GetFloat(NORMAL_BOX_CHANCE_KEY, DEFAULT_NORMAL_BOX_CHANCE);
    }

    public static void SetNormalBoxChance(float newChanceValue) {
        PlayerPrefs.SetFloat(NORMAL_BOX_CHANCE_KEY, newChanceValue);
    }

    public static float GetHeavyBoxChance() {
        return PlayerPrefs.GetFloat(HEAVY_BOX_CHANCE_KEY, DEFAULT_HEAVY_BOX_CHANCE);
    }

    public static void SetHeavyBoxChance(float newChanceValue) {
        PlayerPrefs.SetFloat(HEAVY_BOX_CHANCE_KEY, newChanceValue);
    }

    public static float GetGoldBoxChance() {
        return PlayerPrefs.GetFloat(GOLD_BOX_CHANCE_KEY, DEFAULT_GOLD_BOX_CHANCE);
    }

    public static void SetGoldBoxChance(float newChanceValue) {
        PlayerPrefs.SetFloat(GOLD_BOX_CHANCE_KEY, newChanceValue);
    }

    private static string GOLD_AD_TIME_PASS_KEY = "gold_ad_time_pass";
    private static string RUBIN_AD_TIME_PASS_KEY = "rubin_ad_time_pass";

    /// <summary>
    /// Time.time at the last save or reset; static, so it is 0 at each launch and the first save
    /// adds the seconds since startup.
    /// </summary>
    private static float lastGoldAdSaveTime = 0f;
    private static float lastRubinAdSaveTime = 0f;

    public static void SaveGoldAdPassTime() {
        // Defaults to 301 seconds when nothing has been saved yet, the same default
        // GetGoldAdPassTime uses.
        float timePass = PlayerPrefs.GetFloat(GOLD_AD_TIME_PASS_KEY, 301);
        // Adds the time since the last save to the stored total: stored 10, Time.time 40 and last
        // save 25 store 25.
        float currentPassTime = Time.time - lastGoldAdSaveTime;
        PlayerPrefs.SetFloat(GOLD_AD_TIME_PASS_KEY, currentPassTime + timePass);
        lastGoldAdSaveTime = Time.time;
    }

    public static void ResetGoldAdPassTime() {
        // Zeroes the total and restarts the interval from now, so the next save counts only from
        // this point.
        PlayerPrefs.SetFloat(GOLD_AD_TIME_PASS_KEY, 0);
        lastGoldAdSaveTime = Time.time;
    }

    public static float GetGoldAdPassTime() {
        return PlayerPrefs.GetFloat(GOLD_AD_TIME_PASS_KEY, 301);
    }

    public static void SaveRubinAdPassTime() {
        // Same accumulation as the gold timer, on its own key and its own last-save time.
        float timePass = PlayerPrefs.GetFloat(RUBIN_AD_TIME_PASS_KEY, 301);
        float currentPassTime = Time.time - lastRubinAdSaveTime;
        PlayerPrefs.SetFloat(RUBIN_AD_TIME_PASS_KEY, currentPassTime + timePass);
        lastRubinAdSaveTime = Time.time;
    }

    public static void ResetRubinAdPassTime() {
        PlayerPrefs.SetFloat(RUBIN_AD_TIME_PASS_KEY, 0);
        lastRubinAdSaveTime = Time.time;
    }

    public static float GetRubinAdPassTime() {
        return PlayerPrefs.GetFloat(RUBIN_AD_TIME_PASS_KEY, 301);
    }

    public static void SetBackgroundMusicIndex(int index) {
        PlayerPrefs.SetInt(BG_MUSIC_SELECTED_KEY, index);
    }

    public static int getBackgroundMusicIndex() {
        return PlayerPrefs.GetInt(BG_MUSIC_SELECTED_KEY, BG_DEFAULT_MUSIC_INDEX);
    }

    public static void SetBackgroundMusicToShuffle() {
        PlayerPrefs.SetInt(BG_MUSIC_SELECTED_KEY, BG_SHUFFLE_MUSIC_INDEX);
    }

    public static void SetBackgroundMusicToDefault() {
        PlayerPrefs.SetInt(BG_MUSIC_SELECTED_KEY, BG_DEFAULT_MUSIC_INDEX);
    }

    public static void SetBackgroundMusicGenre(string value) {
        PlayerPrefs.SetString(BG_MUSIC_SELECTED_GENRE_KEY, value);
    }

    public static string GetBackgroundMusicGenre() {
        return PlayerPrefs.GetString(BG_MUSIC_SELECTED_GENRE_KEY, string.Empty);
    }

    public static bool IsBackgroundMusicDefault() {
        return PlayerPrefs.GetInt(BG_MUSIC_SELECTED_KEY, BG_DEFAULT_MUSIC_INDEX) == BG_DEFAULT_MUSIC_INDEX; 
    }

    public static bool IsBackgroundMusicShuffle() {
        return PlayerPrefs.GetInt(BG_MUSIC_SELECTED_KEY, BG_DEFAULT_MUSIC_INDEX) == BG_SHUFFLE_MUSIC_INDEX; 
    }

    /// <summary>
    /// Stored in PlayerPrefs, so the setter and BGMusicScript.Update, which checks and clears it,
    /// share no object reference.
    /// </summary>
    public static void SetBackgroundMusicChanged(bool status) {
        if (status) {
            PlayerPrefs.SetInt(BG_MUSIC_CHANGED_KEY, 1);
        } else {
            PlayerPrefs.SetInt(BG_MUSIC_CHANGED_KEY, 0);
        }
    }

    public static bool IsBackgroundMusicChanged() {
        return PlayerPrefs.GetInt(BG_MUSIC_CHANGED_KEY, 0) == 1;
    }

    private static string SKIP_LEVEL_UPGRADE_LEVEL_KEY = "skip_level_level";
    private static string BOX_SIZE_UPGRADE_LEVEL_KEY = "box_size_level";
    private static string GOLDEN_BOX_CHANCE_UPGRADE_LEVEL_KEY = "golden_box_chance_level";
    private static string HEAVY_BOX_CHANCE_UPGRADE_LEVEL_KEY = "heavy_box_chance_level";

    public static void IncrementSkipLevelLevel() {
        // Read, add one, write back: from 0 the first call stores 1.
        int value = PlayerPrefs.GetInt(SKIP_LEVEL_UPGRADE_LEVEL_KEY, 0);
        PlayerPrefs.SetInt(SKIP_LEVEL_UPGRADE_LEVEL_KEY, ++value);
    }

    public static int GetSkipLevelLevel() {
        return PlayerPrefs.GetInt(SKIP_LEVEL_UPGRADE_LEVEL_KEY, 0);
    }

    public static void IncrementBoxSizeLevel() {
        int value = PlayerPrefs.GetInt(BOX_SIZE_UPGRADE_LEVEL_KEY, 0);
        PlayerPrefs.SetInt(BOX_SIZE_UPGRADE_LEVEL_KEY, ++value);
    }

    public static int GetBoxSizeLevel() {
        return PlayerPrefs.GetInt(BOX_SIZE_UPGRADE_LEVEL_KEY, 0);
    }

    public static void IncrementGoldenBoxChanceLevel() {
        int value = PlayerPrefs.GetInt(GOLDEN_BOX_CHANCE_UPGRADE_LEVEL_KEY, 0);
        PlayerPrefs.SetInt(GOLDEN_BOX_CHANCE_UPGRADE_LEVEL_KEY, ++value);

        // Moves one step of chance from normal to golden, keeping the sum: 0.70 and 0.01 become
        // 0.69 and 0.02.
        SetNormalBoxChance(GetNormalBoxChance() - BOX_CHANCE_CHANGE_STEP);
        SetGoldBoxChance(GetGoldBoxChance() + BOX_CHANCE_CHANGE_STEP);
    }

    public static int GetGoldenBoxChanceLevel() {
        return PlayerPrefs.GetInt(GOLDEN_BOX_CHANCE_UPGRADE_LEVEL_KEY, 0);
    }

    public static void IncrementHeavyBoxChanceLevel() {
        int value = PlayerPrefs.GetInt(HEAVY_BOX_CHANCE_UPGRADE_LEVEL_KEY, 0);
        PlayerPrefs.SetInt(HEAVY_BOX_CHANCE_UPGRADE_LEVEL_KEY, ++value);

        // Same transfer as the golden upgrade, from normal to heavy: 0.70 and 0.04 become 0.69 and
        // 0.05.
        SetNormalBoxChance(GetNormalBoxChance() - BOX_CHANCE_CHANGE_STEP);
        SetHeavyBoxChance(GetHeavyBoxChance() + BOX_CHANCE_CHANGE_STEP);
    }

    public static int GetHeavyBoxChanceLevel() {
        return PlayerPrefs.GetInt(HEAVY_BOX_CHANCE_UPGRADE_LEVEL_KEY, 0);
    }

    /// <summary>
    /// Only levels are zeroed; the spawn chances shifted by the upgrades stay as they are until
    /// ApplyDefaultBoxChanceValues runs.
    /// </summary>
    public static void ResetUpgrades() {
        PlayerPrefs.SetInt(SKIP_LEVEL_UPGRADE_LEVEL_KEY, 0);
        PlayerPrefs.SetInt(BOX_SIZE_UPGRADE_LEVEL_KEY, 0);
        PlayerPrefs.SetInt(GOLDEN_BOX_CHANCE_UPGRADE_LEVEL_KEY, 0);
        PlayerPrefs.SetInt(HEAVY_BOX_CHANCE_UPGRADE_LEVEL_KEY, 0);
    }

}
