/*
 * Holds the game's shared state in static fields and loads its data from Resources: country rows,
 * upgrade price tables and sprites. Init must run before the dictionaries are read, because
 * Countries, VirusAndAnidotModifications and Sprites stay null until then. GetSaveString turns the
 * counters, side, date, virus name and both progress arrays into one '&'-separated string, and
 * LoadFromString reads it back. SetClearGame zeroes the counters and progress for a fresh game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;

public static class StaticData
{
    /// <summary>
    /// Population counts are decimals, parsed with Convert.ToDecimal both from country data and
    /// from saves.
    /// </summary>
    public static decimal FullPopulation = 0;

    public static decimal NowInfected = 0;

    public static decimal NowHealthy = 0;

    public static decimal NowDead = 0;

    public static int NowDna = 0;

    public static int NowMoney = 0;

    public static DateTime NowDate;

    /// <summary>
    /// Set when the class is first touched, to the local time at that moment.
    /// </summary>
    public static DateTime nextDayBonus = DateTime.Now;

    private static Virus _NowVirus = null;

    /// <summary>
    /// Reading never returns null, because the getter creates a Virus on first access.
    /// GetSaveString and LoadFromString can therefore use NameVirus even when no virus was
    /// assigned.
    /// </summary>
    public static Virus NowVirus
    {
        get
        {
            if (_NowVirus == null) _NowVirus = new Virus();
            return _NowVirus;
        }
        set
        {
            _NowVirus = value;
        }
    }

    /// <summary>
    /// Used by Sounder.Play as the default volume.
    /// </summary>
    public static float Sound = 0.5f;

    public static float Music = 0.5f;

    public static bool isVirusGame = false;

    public static bool firstGameAntidote = true;

    public static bool firstGameVirus = true;

    public static bool newGame = true;

    public static bool loadedGame = false;

    public static float NowDifficult = 0.5f;

    public static GameStatus NowGameStatus = GameStatus.Start;

    public static float SpeedMedicalResearch = 1;

    public static float nowTimeScale = 1;

    #region Массивы цен и модификаций

    public static Dictionary<int, ModData[]> VirusAndAnidotModifications;

    /// <summary>
    /// One entry per upgrade slot. LoadFromString replaces this array with one as long as the saved
    /// list, so after a load its length follows the save, not 20.
    /// </summary>
    public static int[] VirusProgress = new int[20];
    public static int[] VirusProgressForStart = new int[20];

    /// <summary>
    /// Holds one slot more than VirusProgress. SetClearGame restores both arrays to these sizes.
    /// </summary>
    public static int[] AntidotProgress = new int[21];

    #endregion

    public static Dictionary<string, Sprite> Sprites;
    public static Dictionary<string, AudioClip> Audio;

    /// <summary>
    /// Keyed by the first field of each data row, so two rows with the same name make Add throw.
    /// </summary>
    public static Dictionary<string, CountryInfo> Countries;

    /// <summary>
    /// загружен ли класс
    /// </summary>
    public static bool loaded = false;

    /// <summary>
    /// Settings load first, then data, then sprites. loaded is set only after all three finish, so
    /// an exception in any step leaves it false.
    /// </summary>
    public static void Init()
    {
        SavesController.current.LoadSettings();
        LoadData();
        LoadSprites();
        LoadAudio();
        loaded = true;
    }

    public static GameObject LoadPrefab(string name)
    {
        // Returns null when nothing under Prefab has that name or the asset is not a GameObject.
        return Resources.Load("Prefab/" + name) as GameObject;
    }

    static void LoadSprites()
    {
        string path = "Image/";

        Sprites = new Dictionary<string, Sprite>();

        // Each sheet loads as all of its sliced sprites. First throws if a named slice is missing,
        // and Add throws if a key repeats, so every key below must be unique.
        var interMasters = Resources.LoadAll<Sprite>(path + "Panda/Inter");
        //message sprites
        Sprites.Add("MessageTypeInfo", interMasters.First(x => x.name == "Inter_6"));
        Sprites.Add("MessageTypeLose", interMasters.First(x => x.name == "Inter_11"));
        Sprites.Add("MessageTypeWin", interMasters.First(x => x.name == "Inter_6"));
        Sprites.Add("MessageTypeMessage", interMasters.First(x => x.name == "Inter_7"));

        var buttonMasters = Resources.LoadAll<Sprite>(path + "Panda/buttons");
        //button
        Sprites.Add("DButtonVirusDown", buttonMasters.First(x => x.name == "buttons_7"));
        Sprites.Add("DButtonVirusUp", buttonMasters.First(x => x.name == "buttons_7"));
        Sprites.Add("DButtonAntivirusDown", buttonMasters.First(x => x.name == "buttons_7"));
        Sprites.Add("DButtonAntivirusUp", buttonMasters.First(x => x.name == "buttons_7"));
        //sprite messages 
        Sprites.Add("MessageCloseVirus", buttonMasters.First(x => x.name == "buttons_11"));
        Sprites.Add("MessageCloseAntidot", buttonMasters.First(x => x.name == "buttons_11"));

        Sprites.Add("VAIR", buttonMasters.First(x => x.name == "buttons_23"));
        Sprites.Add("AAIR", buttonMasters.First(x => x.name == "buttons_23"));

        Sprites.Add("VAIRCLOSE", buttonMasters.First(x => x.name == "buttons_24"));
        Sprites.Add("AAIRCLOSE", buttonMasters.First(x => x.name == "buttons_24"));

        Sprites.Add("VSHIP", buttonMasters.First(x => x.name == "buttons_25"));
        Sprites.Add("ASHIP", buttonMasters.First(x => x.name == "buttons_25"));

        Sprites.Add("VSHIPCLOSE", buttonMasters.First(x => x.name == "buttons_26"));
        Sprites.Add("ASHIPCLOSE", buttonMasters.First(x => x.name == "buttons_26"));

        // The pin numbers run in opposite orders: APIN3 and VPIN1 both use buttons_16, and APIN1
        // and VPIN3 both use buttons_14.
        Sprites.Add("APIN3", buttonMasters.First(x => x.name == "buttons_16"));
        Sprites.Add("APIN2", buttonMasters.First(x => x.name == "buttons_15"));
        Sprites.Add("APIN1", buttonMasters.First(x => x.name == "buttons_14"));
        Sprites.Add("VPIN3", buttonMasters.First(x => x.name == "buttons_14"));
        Sprites.Add("VPIN2", buttonMasters.First(x => x.name == "buttons_15"));
        Sprites.Add("VPIN1", buttonMasters.First(x => x.name == "buttons_16"));

        Sprites.Add("VPINPLAY", buttonMasters.First(x => x.name == "buttons_17"));
    }

    private static void LoadAudio()
    {
        string path = "Sound/";

        Audio = new Dictionary<string, AudioClip>();
        Audio.Add("tap", Resources.Load<AudioClip>(path + "tap"));
        Audio.Add("EvolveVirus", Resources.Load<AudioClip>(path + "virus_evolve"));
        Audio.Add("EvolveAntidot", Resources.Load<AudioClip>(path + "antivirus_boil"));
        Audio.Add("WRONG", Resources.Load<AudioClip>(path + "Wrong"));
        Audio.Add("VPIN1", Resources.Load<AudioClip>(path + "virus_popup_infect"));
        Audio.Add("VPIN2", Resources.Load<AudioClip>(path + "virus_popup_dna"));
        Audio.Add("VPIN3", Resources.Load<AudioClip>(path + "virus_popup_dead"));
        Audio.Add("APIN1", Resources.Load<AudioClip>(path + "antivirus_popup_money1"));
        Audio.Add("APIN2", Resources.Load<AudioClip>(path + "antivirus_popup_money2"));
        Audio.Add("APIN3", Resources.Load<AudioClip>(path + "antivirus_popup_money3"));
        Audio.Add("VPINPLAY", Resources.Load<AudioClip>(path + "antivirus_e-mail"));
        Audio.Add("Lose", Resources.Load<AudioClip>(path + "Virus Plague 2 - The Antidote Lose"));
        Audio.Add("Win", Resources.Load<AudioClip>(path + "Virus Plague 2 - The Antidote Win"));
        Audio.Add("bonus", Resources.Load<AudioClip>(path + "daily_bonus"));
    }

    public static AudioClip AudioBig(string key)
    {
        string path = "Sound/";
        // Any other key leaves the path as the bare folder "Sound/" before loading.
        switch (key)
        {
            case "MenuMusic":
                path += "Virus Plague 2 - The Antidote Menuloop";
                break;

            case "VirusMusic":
                path += "Virus Plague 2 - The Antidote Virus Theme";
                break;

            case "AntidoteMusic":
                path += "Virus Plague 2 - The Antidote Antivirus Theme";
                break;
        }
        return Resources.Load<AudioClip>(path);
    }

    static void LoadData()
    {
        //Загрузка данных по всем странам
        string path = "Data/";

        //Загрузка данных по странам

        Countries = new Dictionary<string, CountryInfo>();

        TextAsset data = Resources.Load<TextAsset>(path + "CountriesInfo");
        // Rows are split on CRLF by first turning each "\r\n" into '+'. As a result, a '+' inside
        // the data also splits a row, and a file with plain LF line ends becomes a single row.
        string[] sp = data.text.Replace("\r\n", "+").Split('+');

        for (int i = 0; i < sp.Length; i++)
        {
            string s = sp[i];
            // Each row is name;type;temperature;climate;economics;urbanization;population,
            // followed by any number of neighbour names. A blank row, such as one after a trailing
            // line break, has only one field and makes d[1] throw.
            string[] d = s.Split(';');
            CountryInfo ci = new CountryInfo();
            // id is the row index, so reordering the file changes the ids.
            ci.id = i;
            ci.name = d[0];
            // Enum codes are cast without a range check, so an unknown number becomes an unnamed
            // enum value instead of an error.
            ci.typeCountry = (CountryType)Convert.ToInt32(d[1]);
            ci.temperature = (CountryTemperature)Convert.ToInt32(d[2]);
            ci.climate = (CountryClimate)Convert.ToInt32(d[3]);
            ci.economics = (CountryEconomics)Convert.ToInt32(d[4]);
            ci.urbanization = (CountryUrban)Convert.ToInt32(d[5]);
            ci.population = Convert.ToDecimal(d[6]);
            ci.Neighbour = new List<string>();
            for (int j = 7; j < d.Length; j++)
            {
                ci.Neighbour.Add(d[j]);
            }
            Countries.Add(ci.name, ci);
        }
        data = null; sp = null;
        //Загрузка данных по модицикациям
        VirusAndAnidotModifications = new Dictionary<int, ModData[]>();
        TextAsset modificationsData = Resources.Load<TextAsset>(path + "modifications");
        // Unlike CountriesInfo, this file is split on LF only.
        string[] modificationLines = modificationsData.text.Replace("\n", "+").Split('+');

        int count = Mathf.FloorToInt(modificationLines.Length / 3.0f);

        int next = 0;
        for (int i = 0; i < count; i++)
        {
            // Group 20 reads five lines instead of three, so 21 groups need 65 lines in all. next
            // carries across groups, so each group starts right after the previous one.
            var size = (i == 20) ? 5 : 3;

            ModData[] dt = new ModData[size];
            for (int j = 0; j < size; j++)
            {
                // Field 0 is never read. Fields 1 to 4 are the price and three stats, and each
                // stat is divided by ten, so a stored 5 becomes 0.5.
                var s = modificationLines[next].Split(';');
                // Percent is 0.2 for the first entry, 0.3 for the second, and 0.5 for every later
                // entry, including entries 3 and 4 of group 20.
                var md = new ModData
                {
                    price = Convert.ToInt32(s[1]),
                    infect = (float)Convert.ToDouble(s[2]) / 10.0f,
                    sever = (float)Convert.ToDouble(s[3]) / 10.0f,
                    letality = (float)Convert.ToDouble(s[4]) / 10.0f,
                    Percent = (j == 0) ? (20f / 100f) : (j == 1) ? (30f / 100f) : (50f / 100f)
                };
                dt[j] = md;
                next++;
            }
            VirusAndAnidotModifications.Add(i, dt);
        }
    }

    /// <summary>
    /// Получить сохранение в формате строки
    /// </summary>
    /// <returns></returns>
    public static string GetSaveString()
    {
        StringBuilder sb = new StringBuilder();

        // Fields 0 to 9 each end with '&', which puts VirusProgress at index 10 and
        // AntidotProgress at index 11. LoadFromString reads the same positions, so both methods
        // must change together. A virus name containing '&' would shift every later field.
        sb.Append(string.Format("{0}&{1}&{2}&{3}&{4}&{5}&{6}&{7}&{8}&{9}&", new object[] {
            newGame, //0
            FullPopulation,//1
            NowInfected,//2
            NowHealthy,//3
            NowDead,//4
            NowDna,//5
            NowMoney,//6
            isVirusGame,//7
            NowDate,//8
            NowVirus.NameVirus//9
        }));

        // Arrays are joined with '*', so {2,0,1} becomes "2*0*1".
        sb.Append(string.Format("{0}&", String.Join("*", VirusProgress.Select(x => x.ToString()).ToArray())));

        sb.Append(String.Join("*", AntidotProgress.Select(x => x.ToString()).ToArray()));

        return sb.ToString();
    }
    /// <summary>
    /// Загрузить из формата строки
    /// </summary>
    /// <param name="value"></param>
    public static void LoadFromString(string value)
    {
        string[] s = value.Split('&');
        // Booleans, decimals and the date are parsed with the current culture, just as
        // string.Format wrote them, so a save read under a different culture may fail to parse.
        newGame = Convert.ToBoolean(s[0]);
        FullPopulation = Convert.ToDecimal(s[1]);
        NowInfected = Convert.ToDecimal(s[2]);
        NowHealthy = Convert.ToDecimal(s[3]);
        NowDead = Convert.ToDecimal(s[4]);
        NowDna = Convert.ToInt32(s[5]);
        NowMoney = Convert.ToInt32(s[6]);
        isVirusGame = Convert.ToBoolean(s[7]);
        NowDate = Convert.ToDateTime(s[8]);
        // This goes through the NowVirus getter, which creates a Virus first if none exists.
        NowVirus.NameVirus = s[9];
        VirusProgress = ConvertStringToMassInt(s[10]);
        AntidotProgress = ConvertStringToMassInt(s[11]);
    }

    public static void SetClearGame()
    {
        // isVirusGame, NowDate and NowVirus are left as they were. Only newGame, the counters and
        // the progress arrays are reset.
        newGame = true;
        FullPopulation = 0;
        NowInfected = 0;
        NowHealthy = 0;
        NowDead = 0;
        NowDna = 0;
        NowMoney = 0;
        VirusProgress = new int[20];
        AntidotProgress = new int[21];
    }

    static int[] ConvertStringToMassInt(string value)
    {
        // Any empty piece, including the one an empty input string produces, makes int.Parse throw
        // a FormatException.
        string[] s = value.Split('*');
        return s.Select(int.Parse).ToArray();
    }
}
