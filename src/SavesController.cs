/*
 * Stores game flags, the saved game string, settings, mailbox text and past virus names through
 * PlayerPrefsHelper, under the names of SaveKeys members. Bools are stored as their ToString text
 * and read back with Convert.ToBoolean. Awake keeps a single instance across scene loads,
 * reachable through the static current. The readers for first-play, first-exit and tutorial flags
 * write a default when the key is missing, so the first call both returns and stores it. Settings
 * are written again when the application quits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SavesController : MonoBehaviour {

    // Ключи сохранения в сейфе
    private enum SaveKeys { FirstPlay, Saves, Game, Settings, MailBox, TutorialVirus, TutorialAntidote, FirstExit, NamesVirus };

    private static SavesController _current;
    public static SavesController current {
        get {
            return _current;
        }
    }

    public void Awake() {
        // GetComponentInChildren also searches this object itself. A later copy that is not the
        // stored instance destroys its whole GameObject, and the first copy becomes current and
        // survives scene loads.
        SavesController sg = GetComponentInChildren<SavesController>();
        if(_current != null) {
            if(sg != current) {
                Destroy(gameObject);
            }
        }
        else {
            _current = sg;
            DontDestroyOnLoad(current);
        }
    }

    #region Реализация сейфов

    private bool HasKey(SaveKeys key) {
        return PlayerPrefsHelper.HasKey(key.ToString());
    }

    /// <summary>
    /// A missing key reads as an empty string.
    /// </summary>
    private string GetValue(SaveKeys key) {
        return PlayerPrefsHelper.GetString(key.ToString(), string.Empty);
    }

    private void SetKeyValue(SaveKeys key, string value) {
        PlayerPrefsHelper.SetString(key.ToString(), value);
    }

    private void DeleteKey(SaveKeys key) {
        PlayerPrefsHelper.DeleteKey(key.ToString());
    }
    #endregion

    #region Реализация конкретных сейфов

    public bool isFirstPlay() {
        if(HasKey(SaveKeys.FirstPlay)) {
            // On the first call no key exists, so true is stored and returned. SetSaveGameString
            // later sets it to false.
            return Convert.ToBoolean(GetValue(SaveKeys.FirstPlay));
        }
        else {
            SetFirstPlay(true);
            return true;
        }
    }
    public void SetFirstPlay(bool value) {
        SetKeyValue(SaveKeys.FirstPlay, value.ToString());
    }
    public bool isFirstExit() {
        if(HasKey(SaveKeys.FirstExit)) {
            return Convert.ToBoolean(GetValue(SaveKeys.FirstExit));
        }
        else {
            SetFirstExit(true);
            return true;
        }
    }
    public void SetFirstExit(bool value) {
        SetKeyValue(SaveKeys.FirstExit, value.ToString());
    }

    /// <summary>
    /// Unlike the flag readers above, a missing key here writes nothing and means no save.
    /// </summary>
    public bool HasSave() {
        if(HasKey(SaveKeys.Saves)) {
            return Convert.ToBoolean(GetValue(SaveKeys.Saves));
        }
        else
            return false;
    }
    public void SetHasSave(bool value) {
        SetKeyValue(SaveKeys.Saves, value.ToString());
    }

    /// <summary>
    /// Storing the game string also marks that a save exists and that the first play is over.
    /// </summary>
    public void SetSaveGameString(string value) {
        SetKeyValue(SaveKeys.Game, value);
        SetHasSave(true);
        SetFirstPlay(false);
    }
    public string GetSaveGameString() {
        return GetValue(SaveKeys.Game);
    }

    /// <summary>
    /// 
    /// 0 - громкость музыки
    /// 1 - громкость звуков
    /// 2 - уровень сложности
    /// 
    /// </summary>
    public void SaveSettings() {
        // Stored as "Music|Sound|Difficulty". For example, 0.5, 1 and 2 give "0.5|1|2" in a
        // culture that uses '.', and LoadSettings splits on '|' and parses in the same order.
        string sttText = string.Format("{0}|{1}|{2}", StaticData.Music, StaticData.Sound, StaticData.NowDifficult);
        SetKeyValue(SaveKeys.Settings, sttText);
    }
    public void LoadSettings() {
        // Without saved settings, the StaticData values stay as they are.
        if(HasKey(SaveKeys.Settings)) {
            string value = GetValue(SaveKeys.Settings);
            string[] values = value.Split('|');
            StaticData.Music = (float)Convert.ToDouble(values[0]);
            StaticData.Sound = (float)Convert.ToDouble(values[1]);
            StaticData.NowDifficult = (float)Convert.ToDouble(values[2]);
        }
    }

    public string GetMailBoxString() {
        return GetValue(SaveKeys.MailBox);
    }
    public void SetMailBoxString(string value) {
        SetKeyValue(SaveKeys.MailBox, value);
    }

    public bool TutorialVirus_isShowed() {
        if(HasKey(SaveKeys.TutorialVirus)) {
            return Convert.ToBoolean(GetValue(SaveKeys.TutorialVirus));
        }
        else {
            SetKeyValue(SaveKeys.TutorialVirus, false.ToString());
            return false;
        }
    }
    public bool TutorialAntidote_isShowed() {
        if(HasKey(SaveKeys.TutorialAntidote)) {
            return Convert.ToBoolean(GetValue(SaveKeys.TutorialAntidote));
        }
        else {
            SetKeyValue(SaveKeys.TutorialAntidote, false.ToString());
            return false;
        }
    }
    public void TutorialVirus_nowShowed() {
        SetKeyValue(SaveKeys.TutorialVirus, true.ToString());
    }
    public void TutorialAntidote_nowShowed() {
        SetKeyValue(SaveKeys.TutorialAntidote, true.ToString());
    }

    /// <summary>
    /// Stored names are pushed in reverse, so popping returns them in stored order after the new
    /// name, and at most 50 are kept. For example, stored "A;B" plus "C" gives "C;A;B".
    /// </summary>
    public void UpdateVirusNames(string value) {
        Stack<string> names = new Stack<string>();

        if(HasKey(SaveKeys.NamesVirus)) {
            string[] s_names = GetValue(SaveKeys.NamesVirus).Split(';');

            for(int i = s_names.Length - 1; i >= 0; i--)
                names.Push(s_names[i]);

            names.Push(value);

            List<string> nn = new List<string>();
            for(int i = 0; i < 50; i++)
                if(names.Count > 0)
                    nn.Add(names.Pop());

            SetKeyValue(SaveKeys.NamesVirus, string.Join(";", nn.ToArray()));
        }
        else {
            SetKeyValue(SaveKeys.NamesVirus, value);
        }
    }

    /// <summary>
    /// With oldName set and a stored list, one past name is picked at random. Otherwise the name is
    /// "VP2-" plus the current hour and a digit from 0 to 9, so hour 14 and digit 7 give "VP2-147".
    /// </summary>
    public string GetRandomNameVirus(bool oldName) {
        if(HasKey(SaveKeys.NamesVirus) && oldName) {
            string[] s_names = GetValue(SaveKeys.NamesVirus).Split(';');
            return s_names[UnityEngine.Random.Range(0, s_names.Length)];
           
        }
        else
            return string.Format("VP2-{0}{1}", DateTime.Now.Hour, UnityEngine.Random.Range(0, 10));
    }

    #endregion

    #region Алиасы для отладки

    /// <summary>
    /// These ContextMenu entries run from the component's Inspector menu.
    /// </summary>
    [ContextMenu("ClearSaveGame")]
    public void ClearSaveGame() {
        DeleteKey(SaveKeys.Game);
        SetHasSave(false);
    }

    [ContextMenu("ClearFirstPlayTrue")]
    public void ClearFirstPlayTrue() {
        SetKeyValue(SaveKeys.FirstPlay, true.ToString());
    }

    [ContextMenu("ClearAll")]
    public void ClearAll() {
        // Calls PlayerPrefs directly and removes every key, including ones not named in SaveKeys.
        PlayerPrefs.DeleteAll();
    }

    #endregion

    private void OnApplicationQuit() {
        this.SaveSettings();
    }
}
