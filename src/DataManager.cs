/*
 * Keeps last-play and per-mode best results in static fields and writes them with ES2, each value
 * under its own tag on one file path. LocalSave always writes the last-play values first. It then
 * writes the shared best-result fields to the SPEED or LIFE key set, depending on the mode passed;
 * any other mode writes only the last-play values. LocalLoad reads back just the last-play values
 * and leaves a field unchanged when its key is absent. One set of best-result fields serves both
 * modes, so it must hold the right mode's values before LocalSave is called.
 */
using UnityEngine;

public static class DataManager {
    /** Save **/
    public static readonly string FILE_PATH          = "data.hz3?tag=";
    public static readonly string ID_LPTYPE          = "lp_type";
    public static readonly string ID_LPSCORE         = "lp_score";
    public static readonly string ID_LPOKDOOR        = "lp_okdoor";
    public static readonly string ID_LPLAYOUT        = "lp_layout";
    public static readonly string ID_S_HSSCORE       = "s_hs_score";
    public static readonly string ID_S_HSOKDOOR      = "s_hs_okdoor";
    public static readonly string ID_S_HSLAYOUT      = "s_hs_layout";
    public static readonly string ID_S_PLAYCOUNT     = "s_playcount";
    public static readonly string ID_L_HSSCORE       = "l_hs_score";
    public static readonly string ID_L_HSOKDOOR      = "l_hs_okdoor";
    public static readonly string ID_L_HSLAYOUT      = "l_hs_layout";
    public static readonly string ID_L_PLAYCOUNT     = "l_playcount";

    /** LastPlay **/
    public static string lpType   = string.Empty;
    public static int    lpScore  = 0;
    public static int    lpOKDoor = 0;
    public static string lpLayout = string.Empty;

    /** TrainingMode **/
    public static int    hsScore   = 0;
    public static int    hsOKDoor  = 0;
    public static string hsLayout  = string.Empty;
    public static int    playCount = 1;


    /** LocalSave **/
    public static void LocalSave(PlaySceneManager.PLAY_TYPE type) {
        // common
        LocalCommonSave();

        // each type
        if (type == PlaySceneManager.PLAY_TYPE.SPEED) {
            ES2.Save(hsScore,  FILE_PATH + ID_S_HSSCORE);
            ES2.Save(hsOKDoor, FILE_PATH + ID_S_HSOKDOOR);
            ES2.Save(hsLayout, FILE_PATH + ID_S_HSLAYOUT);
            ES2.Save(playCount, FILE_PATH + ID_S_PLAYCOUNT);
        } else if (type == PlaySceneManager.PLAY_TYPE.LIFE) {
            ES2.Save(hsScore,  FILE_PATH + ID_L_HSSCORE);
            ES2.Save(hsOKDoor, FILE_PATH + ID_L_HSOKDOOR);
            ES2.Save(hsLayout, FILE_PATH + ID_L_HSLAYOUT);
            ES2.Save(playCount, FILE_PATH + ID_L_PLAYCOUNT);
        }
    }
    public static void LocalCommonSave() {
        // last play score
        ES2.Save(lpType,   FILE_PATH + ID_LPTYPE);
        ES2.Save(lpScore,  FILE_PATH + ID_LPSCORE);
        ES2.Save(lpOKDoor, FILE_PATH + ID_LPOKDOOR);
        ES2.Save(lpLayout, FILE_PATH + ID_LPLAYOUT);
    }

    /** LocalLoad **/
    public static void LocalLoad() {

        // last play score
        if (ES2.Exists(FILE_PATH + ID_LPTYPE)) {
            lpType = ES2.Load<string>(FILE_PATH + ID_LPTYPE);
        }
        if (ES2.Exists(FILE_PATH + ID_LPSCORE)) {
            lpScore = ES2.Load<int>(FILE_PATH + ID_LPSCORE);
        }
        if (ES2.Exists(FILE_PATH + ID_LPOKDOOR)) {
            lpOKDoor = ES2.Load<int>(FILE_PATH + ID_LPOKDOOR);
        }
        if (ES2.Exists(FILE_PATH + ID_LPLAYOUT)) {
            lpLayout = ES2.Load<string>(FILE_PATH + ID_LPLAYOUT);
        }
    }

    /// <summary>
    /// Deletes the file named by GameDataManager.FILE_NAME, the same data.hz3 file the tags above
    /// are stored in.
    /// </summary>
    public static void LocalDelete() {
        ES2.Delete(GameDataManager.FILE_NAME);
    }
}
