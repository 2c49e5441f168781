/*
 * Holds game-wide state as static fields and stores progress and settings in PlayerPrefs.
 * SaveProgress, when CanSaveGame is set, stores the device identifier under "0x0ID". For each true
 * level, golden-star and secret flag it also writes a string made of a five-character slice of
 * that identifier plus a fixed tag for that entry, and it writes the score as letter pairs.
 * LoadProgress reads the settings, then accepts progress only if the stored identifier is found
 * within the current device identifier; otherwise it calls DeleteProgress. To rebuild a flag it
 * checks each stored string's slice against the device identifier and its tag against the expected
 * one. The key arrays, tag arrays and flag arrays share indexes, so they must stay the same length
 * and order.
 */
using UnityEngine;
using System;

/// <summary>
/// Static class, so each field is one shared copy for the whole run, readable and writable by any
/// script without a reference.
/// </summary>
public static class GlobalStatics 
{

    //Common Variables
    [NonSerialized]
    public static bool Alert;
    [NonSerialized]
    public static float LostEnemyCount;
    [NonSerialized]
    public static float TimeSeeEnemy = 5.0f;
    [NonSerialized]
    public static int CurrentAlertGroup = 1;

    [NonSerialized]
    public static bool PlayerDeath;
    [NonSerialized]
    public static bool[] ShowGun = new bool[5];
    [NonSerialized]
    public static bool CanSaveGame = true;

    [NonSerialized]
    public static int Hits;
    [NonSerialized]
    public static int Score;
    [NonSerialized]
    public static int RealScore;

    [NonSerialized]
    public static int BeginLifeFull;
    [NonSerialized]
    public static int BeginLifeHalf;
    [NonSerialized]
    public static int BeginPower;
    [NonSerialized]
    public static int BeginContinues;

    /// <summary>
    /// These defaults stay in use until LoadProgress finds the "0x0ID" key, because the settings
    /// are read back only in that case.
    /// </summary>
    [NonSerialized]
    public static float MasterVolume = 1.0f;
    [NonSerialized]
    public static bool IsMusicOn = true;
    [NonSerialized]
    public static bool IsBGMOn = true;
    [NonSerialized]
    public static bool IsVibrationOn = false;

    [NonSerialized]
    public static bool EndLevel;

    [NonSerialized]
    public static float TempCamAngle;
    [NonSerialized]
    public static float TempCamHeight;
    [NonSerialized]
    public static float TempCamDist;
    [NonSerialized]
    public static float TempCamTime;
    [NonSerialized]
    public static float TempCamZoom;
    [NonSerialized]
    public static float TempRotationDamp;
    [NonSerialized]
    public static int InTriggerCamera;

    [NonSerialized]
    public static bool OnPause;
    [NonSerialized]
    public static bool ReallyLoadGame;

    //Progress variables
    [NonSerialized]
    public static string CurrentLevel = "MainMenu";
    /// <summary>
    /// Nine entries, one per level; the save and load loops run to LevelNameVar.Length and index
    /// this array and LevelDoneOwnHash with the same counter.
    /// </summary>
    [NonSerialized]
    public static bool[] IsLevelDone = new bool[]{false,false,false,false,false,false,false,false,false};
    /// <summary>
    /// Nine entries indexed in step with GoldenNameVar and LevelGoldenStarOwnHash by the golden
    /// save and load loops.
    /// </summary>
    [NonSerialized]
    public static bool[] LevelGoldenStar = new bool[]{false,false,false,false,false,false,false,false,false};

    //Save & Load progress variables
    [NonSerialized]
    public static int SecretsValue;
    /// <summary>
    /// No method in this class reads or writes the SecrectIDL arrays; secret persistence goes
    /// through the RealSecrectIDL arrays below.
    /// </summary>
    [NonSerialized]
    public static bool[] SecrectIDL1 = new bool[5];
    [NonSerialized]
    public static bool[] SecrectIDL2 = new bool[5];
    [NonSerialized]
    public static bool[] SecrectIDL3 = new bool[5];
    [NonSerialized]
    public static bool[] SecrectIDL4 = new bool[5];
    [NonSerialized]
    public static bool[] SecrectIDL5 = new bool[5];
    [NonSerialized]
    public static bool[] SecrectIDL6 = new bool[5];
    [NonSerialized]
    public static bool[] SecrectIDL7 = new bool[5];
    [NonSerialized]
    public static bool[] SecrectIDL8 = new bool[5];
    [NonSerialized]
    public static bool[] SecrectIDL9 = new bool[5];

    /// <summary>
    /// Five flags per level; slot s of level n maps to flat index (n-1)*5+s in SecretNameVar and
    /// SecrectOwnHash, so RealSecrectIDL3[2] uses index 12.
    /// </summary>
    [NonSerialized]
    public static bool[] RealSecrectIDL1 = new bool[5];
    [NonSerialized]
    public static bool[] RealSecrectIDL2 = new bool[5];
    [NonSerialized]
    public static bool[] RealSecrectIDL3 = new bool[5];
    [NonSerialized]
    public static bool[] RealSecrectIDL4 = new bool[5];
    [NonSerialized]
    public static bool[] RealSecrectIDL5 = new bool[5];
    [NonSerialized]
    public static bool[] RealSecrectIDL6 = new bool[5];
    [NonSerialized]
    public static bool[] RealSecrectIDL7 = new bool[5];
    [NonSerialized]
    public static bool[] RealSecrectIDL8 = new bool[5];
    [NonSerialized]
    public static bool[] RealSecrectIDL9 = new bool[5];

    /// <summary>
    /// PlayerPrefs keys for the 45 secret flags, five per level, in the same slot order as the
    /// RealSecrectIDL arrays.
    /// </summary>
    [NonSerialized]
    public static string[] SecretNameVar = new string[]{
        "0x0SA1",//NoTracking 1 - LEVEL 1
        "0x0SA2",//SecretDoor 1 - LEVEL 1
        "0x0SA3",//SecretDoor 2 - LEVEL 1
        "0x0SA4",//NoHit       - LEVEL 1
        "0x0SA5",//NoAlert     - LEVEL 1
        "0x0SB1",//NoTracking 1 - LEVEL 2
        "0x0SB2",//SecretDoor 1 - LEVEL 2
        "0x0SB3",//SecretDoor 2 - LEVEL 2
        "0x0SB4",//NoHit       - LEVEL 2
        "0x0SB5",//NoAlert     - LEVEL 2
        "0x0SC1",//NoTracking 1 - LEVEL 3
        "0x0SC2",//SecretDoor 1 - LEVEL 3
        "0x0SC3",//SecretDoor 2 - LEVEL 3
        "0x0SC4",//NoHit       - LEVEL 3
        "0x0SC5",//NoAlert     - LEVEL 3
        "0x0SD1",//NoTracking 1 - LEVEL 4
        "0x0SD2",//SecretDoor 1 - LEVEL 4
        "0x0SD3",//SecretDoor 2 - LEVEL 4
        "0x0SD4",//NoHit       - LEVEL 4
        "0x0SD5",//NoAlert     - LEVEL 4
        "0x0SE1",//NoTracking 1 - LEVEL 5
        "0x0SE2",//SecretDoor 1 - LEVEL 5
        "0x0SE3",//SecretDoor 2 - LEVEL 5
        "0x0SE4",//NoHit       - LEVEL 5
        "0x0SE5",//NoAlert     - LEVEL 5
        "0x0SF1",//NoTracking 1 - LEVEL 6
        "0x0SF2",//SecretDoor 1 - LEVEL 6
        "0x0SF3",//SecretDoor 2 - LEVEL 6
        "0x0SF4",//NoHit       - LEVEL 6
        "0x0SF5",//NoAlert     - LEVEL 6
        "0x0SG1",//NoTracking 1 - LEVEL 7
        "0x0SG2",//SecretDoor 1 - LEVEL 7
        "0x0SG3",//SecretDoor 2 - LEVEL 7
        "0x0SG4",//NoHit       - LEVEL 7
        "0x0SG5",//NoAlert     - LEVEL 7
        "0x0SH1",//NoTracking 1 - LEVEL 8
        "0x0SH2",//SecretDoor 1 - LEVEL 8
        "0x0SH3",//SecretDoor 2 - LEVEL 8
        "0x0SH4",//NoHit       - LEVEL 8
        "0x0SH5",//NoAlert     - LEVEL 8
        "0x0SI1",//NoTracking 1 - LEVEL 9
        "0x0SI2",//SecretDoor 1 - LEVEL 9
        "0x0SI3",//SecretDoor 2 - LEVEL 9
        "0x0SI4",//NoHit       - LEVEL 9
        "0x0SI5"//NoAlert     - LEVEL 9
    };

    /// <summary>
    /// Expected tag for each of the 45 secret entries, at the same index as SecretNameVar; Encode
    /// appends it to the saved string and CheckSecret compares it on load.
    /// </summary>
    [NonSerialized] //Index:                   A,        B,        C,        D,       E,        F,         G,        H,         I,
    public static string[] SecrectOwnHash = new string[]{ "AFR", "IPS", "MDJ", "PDM", "NAH", "FGH", "XXM", "FKS", "MSG", "QUI", "FSA", "GTY", "KLA", "NFE", "URN", "hsp", "jde", "ikd", "jke", "bts", "jfd", "las", "ied", "her", "kdc", "odj", "lse", "hsl", "hdf", "hrd", "pdw", "Gsf", "NDe", "IOD", "kif", "UDF", "PDB", "TDS", "gfe", "ikf", "jdd", "igc", "rcc", "FfA", "GSW"};

    /// <summary>
    /// PlayerPrefs keys for level completion, one per level, at the same index as IsLevelDone.
    /// </summary>
    [NonSerialized]
    public static string[] LevelNameVar = new string[] {
        "0x0LA1", //LEVEL 1
        "0x0LC2", //LEVEL 2
        "0x0LE3", //LEVEL 3
        "0x0LG4", //LEVEL 4
        "0x0LJ5", //LEVEL 5
        "0x0LL6", //LEVEL 6
        "0x0LN7", //LEVEL 7
        "0x0LP8", //LEVEL 8
        "0x0LR9"  //LEVEL 9
    };

    /// <summary>
    /// Tag written with a completed level and expected back by CheckLevelDone at the same index.
    /// </summary>
    [NonSerialized]
    public static string[] LevelDoneOwnHash = new string[]{"JEU", "UDF", "KER", "JHR", "OIF", "IRM", "HJE", "JDM", "YDN"};

    //For golden stars
    [NonSerialized]
    public static string[] GoldenNameVar = new string[] {
        "0x0GB1", //LEVEL 1
        "0x0GD2", //LEVEL 2
        "0x0GF3", //LEVEL 3
        "0x0GH4", //LEVEL 4
        "0x0GK5", //LEVEL 5
        "0x0GM6", //LEVEL 6
        "0x0GO7", //LEVEL 7
        "0x0GQ8", //LEVEL 8
        "0x0GS9"  //LEVEL 9
    };

    /// <summary>
    /// Tag written with a golden star and expected back by CheckGoldenStars at the same index.
    /// </summary>
    [NonSerialized]
    public static string[] LevelGoldenStarOwnHash = new string[]{"514", "824", "822", "347", "632", "541", "237", "532", "624"};

    /// <summary>
    /// Replaced with SystemInfo.deviceUniqueIdentifier at the start of LoadProgress and inside the
    /// CanSaveGame branch of SaveProgress, so every encode and check works from the current device
    /// identifier.
    /// </summary>
    [NonSerialized]
    private static string GetID = ("agdkinmdhdldjk");

    

    /// <summary>
    /// Writes progress first, only when CanSaveGame is true, then always writes the audio and
    /// vibration settings.
    /// </summary>
    public static void SaveProgress()
   {
       // When false, no progress key is touched, so any progress already stored stays exactly as
       // it was.
       if(CanSaveGame)
       {
            GetID = SystemInfo.deviceUniqueIdentifier;

            // LoadProgress compares this stored value with the device identifier before it accepts
            // any other progress key.
            PlayerPrefs.SetString("0x0ID", GetID);

            SaveLevelProgress(GetID);

            SaveGoldenProgress(GetID);

            // Flat indexes 0 to 44 follow level*5+slot with levels counted from 0, so each level's
            // five flags go to five consecutive keys.
            SaveSecretsProgress(RealSecrectIDL1[0], GetID, 0);
            SaveSecretsProgress(RealSecrectIDL1[1], GetID, 1);
            SaveSecretsProgress(RealSecrectIDL1[2], GetID, 2);
            SaveSecretsProgress(RealSecrectIDL1[3], GetID, 3);
            SaveSecretsProgress(RealSecrectIDL1[4], GetID, 4);

            SaveSecretsProgress(RealSecrectIDL2[0], GetID, 5);
            SaveSecretsProgress(RealSecrectIDL2[1], GetID, 6);
            SaveSecretsProgress(RealSecrectIDL2[2], GetID, 7);
            SaveSecretsProgress(RealSecrectIDL2[3], GetID, 8);
            SaveSecretsProgress(RealSecrectIDL2[4], GetID, 9);

            SaveSecretsProgress(RealSecrectIDL3[0], GetID, 10);
            SaveSecretsProgress(RealSecrectIDL3[1], GetID, 11);
            SaveSecretsProgress(RealSecrectIDL3[2], GetID, 12);
            SaveSecretsProgress(RealSecrectIDL3[3], GetID, 13);
            SaveSecretsProgress(RealSecrectIDL3[4], GetID, 14);

            SaveSecretsProgress(RealSecrectIDL4[0], GetID, 15);
            SaveSecretsProgress(RealSecrectIDL4[1], GetID, 16);
            SaveSecretsProgress(RealSecrectIDL4[2], GetID, 17);
            SaveSecretsProgress(RealSecrectIDL4[3], GetID, 18);
            SaveSecretsProgress(RealSecrectIDL4[4], GetID, 19);

            SaveSecretsProgress(RealSecrectIDL5[0], GetID, 20);
            SaveSecretsProgress(RealSecrectIDL5[1], GetID, 21);
            SaveSecretsProgress(RealSecrectIDL5[2], GetID, 22);
            SaveSecretsProgress(RealSecrectIDL5[3], GetID, 23);
            SaveSecretsProgress(RealSecrectIDL5[4], GetID, 24);

            SaveSecretsProgress(RealSecrectIDL6[0], GetID, 25);
            SaveSecretsProgress(RealSecrectIDL6[1], GetID, 26);
            SaveSecretsProgress(RealSecrectIDL6[2], GetID, 27);
            SaveSecretsProgress(RealSecrectIDL6[3], GetID, 28);
            SaveSecretsProgress(RealSecrectIDL6[4], GetID, 29);

            SaveSecretsProgress(RealSecrectIDL7[0], GetID, 30);
            SaveSecretsProgress(RealSecrectIDL7[1], GetID, 31);
            SaveSecretsProgress(RealSecrectIDL7[2], GetID, 32);
            SaveSecretsProgress(RealSecrectIDL7[3], GetID, 33);
            SaveSecretsProgress(RealSecrectIDL7[4], GetID, 34);

            SaveSecretsProgress(RealSecrectIDL8[0], GetID, 35);
            SaveSecretsProgress(RealSecrectIDL8[1], GetID, 36);
            SaveSecretsProgress(RealSecrectIDL8[2], GetID, 37);
            SaveSecretsProgress(RealSecrectIDL8[3], GetID, 38);
            SaveSecretsProgress(RealSecrectIDL8[4], GetID, 39);

            SaveSecretsProgress(RealSecrectIDL9[0], GetID, 40);
            SaveSecretsProgress(RealSecrectIDL9[1], GetID, 41);
            SaveSecretsProgress(RealSecrectIDL9[2], GetID, 42);
            SaveSecretsProgress(RealSecrectIDL9[3], GetID, 43);
            SaveSecretsProgress(RealSecrectIDL9[4], GetID, 44);

            // Unlike the flags, the score string is written on every save, even when RealScore is
            // 0.
            SaveScoreProgress(GetID);
        }
        
        //SETTING SAVER
        PlayerPrefs.SetFloat("GameVolumen", GlobalStatics.MasterVolume);
        // Booleans are stored as 1 or 0; LoadProgress treats only 1 as on.
        if(IsMusicOn)PlayerPrefs.SetInt("MusicOn", 1);else PlayerPrefs.SetInt("MusicOn", 0);
        if(IsBGMOn)PlayerPrefs.SetInt("BGMOn", 1);else PlayerPrefs.SetInt("BGMOn", 0);
        if(IsVibrationOn)PlayerPrefs.SetInt("VibrationOn", 1);else PlayerPrefs.SetInt("VibrationOn", 0);
   }

    /// <summary>
    /// Writes a key only for true entries; a false entry writes nothing, so a string stored earlier
    /// under that key stays in PlayerPrefs.
    /// </summary>
    private static void SaveLevelProgress(string IDTo)
   {
        for (int i= 0; i < LevelNameVar.Length; i++)
        {
            if(IsLevelDone[i])
            PlayerPrefs.SetString(LevelNameVar[i], Encode(IDTo,LevelDoneOwnHash[i]));
        }
   }

    /// <summary>
    /// Same rule as SaveLevelProgress: only true stars are written and false ones leave any earlier
    /// key in place.
    /// </summary>
    private static void SaveGoldenProgress(string IDTo)
   {
        for (int i= 0; i < GoldenNameVar.Length; i++)
        {
            if(LevelGoldenStar[i])
            PlayerPrefs.SetString(GoldenNameVar[i], Encode(IDTo,LevelGoldenStarOwnHash[i]));
        }
   }

    /// <summary>
    /// Index must be 0 to 44 to fit both SecretNameVar and SecrectOwnHash; a false flag writes
    /// nothing.
    /// </summary>
    private static void SaveSecretsProgress(bool SecretSave, string IDTo,int Index)
   {
        if(SecretSave)
        PlayerPrefs.SetString(SecretNameVar[Index], Encode(IDTo, SecrectOwnHash[Index]));
   }

    private static void SaveScoreProgress(string IDTo)
   {
        PlayerPrefs.SetString("0x01SC", EncodeScore(IDTo));
   }

//FUNCTION FOR ENCODE

    private static String Encode(String IDTo, String VarTo)
    {
        // The "0x00" prefix (4 chars) plus the first 5 identifier chars puts the tag at position
        // 9, where Decode cuts. For example, identifier "abcde12345" with tag "JEU" gives
        // "0x00abcdeJEU". The identifier needs at least 5 chars or Substring throws.
        return "0x00" + IDTo.Substring(0,5) + VarTo;
    }

     /// <summary>
     /// Turns each digit into a two-letter pair, so RealScore 120 becomes "LQEJAM". The pairs
     /// contain no digits, so later Replace calls never alter pairs written by earlier ones.
     /// </summary>
     private static String EncodeScore(String IDTo)
    {
        string Score_str = RealScore.ToString();
        Score_str = Score_str.Replace("0","AM");
        Score_str = Score_str.Replace("1", "LQ");
        Score_str = Score_str.Replace("2", "EJ");
        Score_str = Score_str.Replace("3", "KR");
        Score_str = Score_str.Replace("4", "BF");
        Score_str = Score_str.Replace("5", "NS");
        Score_str = Score_str.Replace("6", "GO");
        Score_str = Score_str.Replace("7", "CH");
        Score_str = Score_str.Replace("8", "PT");
        Score_str = Score_str.Replace("9", "DI");

        // Uses identifier chars 3 to 7 instead of 0 to 4, matched by LoadScore's CheckID(..., 3,
        // 5). The prefix is again 9 chars long, and the identifier needs at least 8 chars.
        return "0x00" + IDTo.Substring(3,5) + Score_str;
    }

    /// <summary>
    /// Strips the 9-char prefix and maps the pairs back, so "0x00" plus five chars plus "LQEJAM"
    /// yields 120. Int32.Parse throws FormatException if anything other than a number remains, and
    /// OverflowException past Int32 range.
    /// </summary>
    private static Int32 DecodeScore(String IDTo)
    {
        string Score_str = IDTo.Substring(9,(IDTo.Length-9));
        Score_str = Score_str.Replace("AM", "0");
        Score_str = Score_str.Replace("LQ", "1");
        Score_str = Score_str.Replace("EJ", "2");
        Score_str = Score_str.Replace("KR", "3");
        Score_str = Score_str.Replace("BF", "4");
        Score_str = Score_str.Replace("NS", "5");
        Score_str = Score_str.Replace("GO", "6");
        Score_str = Score_str.Replace("CH", "7");
        Score_str = Score_str.Replace("PT", "8");
        Score_str = Score_str.Replace("DI", "9");
        return Int32.Parse(Score_str);
    }

    private static String Decode(String IDTo)
    {
        // Returns whatever follows the 9-char prefix that Encode builds; input shorter than 9
        // chars makes Substring throw.
        return IDTo.Substring(9,(IDTo.Length-9));
    }
	
	/// <summary>
	/// Takes chars 4 to 8 of the stored string, which is the identifier slice Encode wrote after
	/// "0x00". It reports whether they occur inside IDGame.Substring(Bn, En), where En is a length,
	/// not an end index. With Bn 0 and En 5 both sides are five chars long, so the test amounts to
	/// equality with the first five chars of the device identifier.
	/// </summary>
	private static bool CheckID(String IDTo, String IDGame, int Bn, int En)
	{
		bool Autho = false;
        string DigiIDGame = IDGame.Substring(Bn, En);
        string DigiIDTo = IDTo.Substring(4, (IDTo.Length-4));
        string MixTowIDs = DigiIDTo.Substring(0, 5);

        if (DigiIDGame.IndexOf(MixTowIDs) > -1)
            Autho = true;
		
		return Autho;
	}

    /// <summary>
    /// True only if the identifier slice matches and the decoded tag occurs within
    /// LevelDoneOwnHash[Index], so a string copied from another level's key fails unless its tag is
    /// contained in this one.
    /// </summary>
    private static bool CheckLevelDone(Int32 Index,String IDTo, String IDGame)
    {
        bool LevelDone = false;
        bool Authorized = false;

        Authorized = CheckID(IDTo, IDGame, 0, 5);

        if (Authorized)
        {
            string DecodedLevel = Decode(IDTo);

            if(LevelDoneOwnHash[Index].IndexOf(DecodedLevel) > -1)
                LevelDone = true;
        }

        return LevelDone;
    }

    /// <summary>
    /// Same two-step test as CheckLevelDone, against LevelGoldenStarOwnHash.
    /// </summary>
    private static bool CheckGoldenStars(Int32 Index,String IDTo, String IDGame)
    {
        bool GoldenStar = false;
        bool Authorized = false;

        Authorized = CheckID(IDTo, IDGame, 0, 5);

        if (Authorized)
        {
            string DecodedGolden = Decode(IDTo);

            if(LevelGoldenStarOwnHash[Index].IndexOf(DecodedGolden) > -1)
                GoldenStar = true;
        }

        return GoldenStar;
    }

    /// <summary>
    /// Same two-step test against SecrectOwnHash; Index is the flat 0 to 44 secret index.
    /// </summary>
    private static bool CheckSecret(Int32 Index,String IDTo, String IDGame)
    {
        bool SecretDone = false;
        bool Authorized = false;

        Authorized = CheckID(IDTo, IDGame, 0, 5);

        if (Authorized)
        {
            string DecodedSecret = Decode(IDTo);

            if(SecrectOwnHash[Index].IndexOf(DecodedSecret) > -1)
                SecretDone = true;
        }

        return SecretDone;
    }

    /// <summary>
    /// Returns the decoded score only when the stored slice matches device identifier chars 3 to 7;
    /// on a mismatch it returns 0.
    /// </summary>
    private static Int32 LoadScore(String GetID)
    {
        string IDTo = PlayerPrefs.GetString("0x01SC");

        if ( CheckID(IDTo, GetID, 3, 5) )
            return DecodeScore(IDTo);

        return 0;
    }

    /// <summary>
    /// Only keys that exist are checked. With the key absent, the flag keeps its in-memory value;
    /// with it present, the flag is overwritten by the check result, true or false.
    /// </summary>
    private static void LoadLevelProgress(String GetID)
    {
        for (int i= 0; i < LevelNameVar.Length; i++)
        {
            if(PlayerPrefs.HasKey(LevelNameVar[i]))
                IsLevelDone[i] = CheckLevelDone(i,PlayerPrefs.GetString(LevelNameVar[i]),GetID);
        }
    }

    /// <summary>
    /// Same rule as LoadLevelProgress: absent keys leave the star flag unchanged.
    /// </summary>
    private static void LoadGoldenProgress(String GetID)
    {
        for (int i= 0; i < GoldenNameVar.Length; i++)
        {
            if(PlayerPrefs.HasKey(GoldenNameVar[i]))
                LevelGoldenStar[i] = CheckGoldenStars(i,PlayerPrefs.GetString(GoldenNameVar[i]),GetID);
        }
    }

    /// <summary>
    /// Restores the 45 secret flags with the same flat index layout SaveProgress used; an absent
    /// key leaves that flag unchanged.
    /// </summary>
    private static void LoadLevelMedals(String GetID)
    {
        //LEVEL 1
        if(PlayerPrefs.HasKey(SecretNameVar[0]))
            RealSecrectIDL1[0] = CheckSecret(0,PlayerPrefs.GetString(SecretNameVar[0]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[1]))
            RealSecrectIDL1[1] = CheckSecret(1,PlayerPrefs.GetString(SecretNameVar[1]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[2]))
            RealSecrectIDL1[2] = CheckSecret(2,PlayerPrefs.GetString(SecretNameVar[2]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[3]))
            RealSecrectIDL1[3] = CheckSecret(3,PlayerPrefs.GetString(SecretNameVar[3]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[4]))
            RealSecrectIDL1[4] = CheckSecret(4,PlayerPrefs.GetString(SecretNameVar[4]),GetID);
        //LEVEL 2
        if(PlayerPrefs.HasKey(SecretNameVar[5]))
            RealSecrectIDL2[0] = CheckSecret(5,PlayerPrefs.GetString(SecretNameVar[5]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[6]))
            RealSecrectIDL2[1] = CheckSecret(6,PlayerPrefs.GetString(SecretNameVar[6]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[7]))
            RealSecrectIDL2[2] = CheckSecret(7,PlayerPrefs.GetString(SecretNameVar[7]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[8]))
            RealSecrectIDL2[3] = CheckSecret(8,PlayerPrefs.GetString(SecretNameVar[8]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[9]))
            RealSecrectIDL2[4] = CheckSecret(9,PlayerPrefs.GetString(SecretNameVar[9]),GetID);
        //LEVEL 3
        if(PlayerPrefs.HasKey(SecretNameVar[10]))
            RealSecrectIDL3[0] = CheckSecret(10,PlayerPrefs.GetString(SecretNameVar[10]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[11]))
            RealSecrectIDL3[1] = CheckSecret(11,PlayerPrefs.GetString(SecretNameVar[11]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[12]))
            RealSecrectIDL3[2] = CheckSecret(12,PlayerPrefs.GetString(SecretNameVar[12]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[13]))
            RealSecrectIDL3[3] = CheckSecret(13,PlayerPrefs.GetString(SecretNameVar[13]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[14]))
            RealSecrectIDL3[4] = CheckSecret(14,PlayerPrefs.GetString(SecretNameVar[14]),GetID);
        //LEVEL 4
        if(PlayerPrefs.HasKey(SecretNameVar[15]))
            RealSecrectIDL4[0] = CheckSecret(15,PlayerPrefs.GetString(SecretNameVar[15]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[16]))
            RealSecrectIDL4[1] = CheckSecret(16,PlayerPrefs.GetString(SecretNameVar[16]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[17]))
            RealSecrectIDL4[2] = CheckSecret(17,PlayerPrefs.GetString(SecretNameVar[17]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[18]))
            RealSecrectIDL4[3] = CheckSecret(18,PlayerPrefs.GetString(SecretNameVar[18]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[19]))
            RealSecrectIDL4[4] = CheckSecret(19,PlayerPrefs.GetString(SecretNameVar[19]),GetID);
        //LEVEL 5
        if(PlayerPrefs.HasKey(SecretNameVar[20]))
            RealSecrectIDL5[0] = CheckSecret(20,PlayerPrefs.GetString(SecretNameVar[20]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[21]))
            RealSecrectIDL5[1] = CheckSecret(21,PlayerPrefs.GetString(SecretNameVar[21]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[22]))
            RealSecrectIDL5[2] = CheckSecret(22,PlayerPrefs.GetString(SecretNameVar[22]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[23]))
            RealSecrectIDL5[3] = CheckSecret(23,PlayerPrefs.GetString(SecretNameVar[23]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[24]))
            RealSecrectIDL5[4] = CheckSecret(24,PlayerPrefs.GetString(SecretNameVar[24]),GetID);
        //LEVEL 6
        if(PlayerPrefs.HasKey(SecretNameVar[25]))
            RealSecrectIDL6[0] = CheckSecret(25,PlayerPrefs.GetString(SecretNameVar[25]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[26]))
            RealSecrectIDL6[1] = CheckSecret(26,PlayerPrefs.GetString(SecretNameVar[26]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[27]))
            RealSecrectIDL6[2] = CheckSecret(27,PlayerPrefs.GetString(SecretNameVar[27]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[28]))
            RealSecrectIDL6[3] = CheckSecret(28,PlayerPrefs.GetString(SecretNameVar[28]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[29]))
            RealSecrectIDL6[4] = CheckSecret(29,PlayerPrefs.GetString(SecretNameVar[29]),GetID);
        //LEVEL 7
        if(PlayerPrefs.HasKey(SecretNameVar[30]))
            RealSecrectIDL7[0] = CheckSecret(30,PlayerPrefs.GetString(SecretNameVar[30]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[31]))
            RealSecrectIDL7[1] = CheckSecret(31,PlayerPrefs.GetString(SecretNameVar[31]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[32]))
            RealSecrectIDL7[2] = CheckSecret(32,PlayerPrefs.GetString(SecretNameVar[32]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[33]))
            RealSecrectIDL7[3] = CheckSecret(33,PlayerPrefs.GetString(SecretNameVar[33]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[34]))
            RealSecrectIDL7[4] = CheckSecret(34,PlayerPrefs.GetString(SecretNameVar[34]),GetID);
        //LEVEL 8
        if(PlayerPrefs.HasKey(SecretNameVar[35]))
            RealSecrectIDL8[0] = CheckSecret(35,PlayerPrefs.GetString(SecretNameVar[35]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[36]))
            RealSecrectIDL8[1] = CheckSecret(36,PlayerPrefs.GetString(SecretNameVar[36]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[37]))
            RealSecrectIDL8[2] = CheckSecret(37,PlayerPrefs.GetString(SecretNameVar[37]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[38]))
            RealSecrectIDL8[3] = CheckSecret(38,PlayerPrefs.GetString(SecretNameVar[38]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[39]))
            RealSecrectIDL8[4] = CheckSecret(39,PlayerPrefs.GetString(SecretNameVar[39]),GetID);
        //LEVEL 9
        if(PlayerPrefs.HasKey(SecretNameVar[40]))
            RealSecrectIDL9[0] = CheckSecret(40,PlayerPrefs.GetString(SecretNameVar[40]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[41]))
            RealSecrectIDL9[1] = CheckSecret(41,PlayerPrefs.GetString(SecretNameVar[41]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[42]))
            RealSecrectIDL9[2] = CheckSecret(42,PlayerPrefs.GetString(SecretNameVar[42]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[43]))
            RealSecrectIDL9[3] = CheckSecret(43,PlayerPrefs.GetString(SecretNameVar[43]),GetID);
        if(PlayerPrefs.HasKey(SecretNameVar[44]))
            RealSecrectIDL9[4] = CheckSecret(44,PlayerPrefs.GetString(SecretNameVar[44]),GetID);
    }

    /// <summary>
    /// GetID must be refreshed before any check, because every slice comparison below uses it.
    /// </summary>
    public static void LoadProgress()
    {
        GetID = SystemInfo.deviceUniqueIdentifier;

        // With no stored identifier nothing is read, not even the settings, so the field defaults
        // stay in effect.
        if (PlayerPrefs.HasKey("0x0ID"))
        {
            string IDTo = PlayerPrefs.GetString("0x0ID");

            MasterVolume = PlayerPrefs.GetFloat("GameVolumen");
            if(PlayerPrefs.GetInt("MusicOn") == 1) IsMusicOn = true;else IsMusicOn = false;
            if(PlayerPrefs.GetInt("BGMOn") == 1) IsBGMOn = true;else IsBGMOn = false;
            if(PlayerPrefs.GetInt("VibrationOn") == 1) IsVibrationOn = true;else IsVibrationOn = false;

           // Progress is accepted when the stored identifier occurs anywhere within the current
           // device identifier; otherwise all in-memory progress is reset.
           if ( GetID.IndexOf(IDTo) > -1 )
           {
                // Score mirrors RealScore so both start from the loaded value.
                RealScore  = LoadScore(GetID);
                Score = RealScore;

                LoadLevelProgress(GetID);
                LoadGoldenProgress(GetID);
                LoadLevelMedals(GetID);
           }
           else
           {
                // Clears memory and removes "0x0ID", but the level, star, secret and score keys
                // stay stored.
                DeleteProgress();
           }
        }
    }

    /// <summary>
    /// Assigns new arrays instead of clearing the old ones, so code still holding a reference to an
    /// earlier array keeps seeing its old values. The SecrectIDL arrays, Hits and the other session
    /// fields are not reset.
    /// </summary>
    public static void DeleteProgress()
    {
        // Only the identifier key is removed; with it gone, the next LoadProgress loads no
        // progress and reads no settings.
        PlayerPrefs.DeleteKey("0x0ID");

        RealSecrectIDL1 = new bool[5];
        RealSecrectIDL2 = new bool[5];
        RealSecrectIDL3 = new bool[5];
        RealSecrectIDL4 = new bool[5];
        RealSecrectIDL5 = new bool[5];
        RealSecrectIDL6 = new bool[5];
        RealSecrectIDL7 = new bool[5];
        RealSecrectIDL8 = new bool[5];
        RealSecrectIDL9 = new bool[5];

        RealScore = 0;
        Score = 0;

        IsLevelDone = new bool[]{false,false,false,false,false,false,false,false,false};
        LevelGoldenStar = new bool[]{false,false,false,false,false,false,false,false,false};
    }

    /// <summary>
    /// Sets every completion, star and secret flag to true and both scores to a fixed value, in
    /// memory only; nothing reaches PlayerPrefs until SaveProgress runs.
    /// </summary>
    public static void LoadFullProgressGame()
    {
        RealSecrectIDL1 = new bool[5] { true, true, true, true, true};
        RealSecrectIDL2 = new bool[5] { true, true, true, true, true};
        RealSecrectIDL3 = new bool[5] { true, true, true, true, true};
        RealSecrectIDL4 = new bool[5] { true, true, true, true, true};
        RealSecrectIDL5 = new bool[5] { true, true, true, true, true};
        RealSecrectIDL6 = new bool[5] { true, true, true, true, true};
        RealSecrectIDL7 = new bool[5] { true, true, true, true, true};
        RealSecrectIDL8 = new bool[5] { true, true, true, true, true};
        RealSecrectIDL9 = new bool[5] { true, true, true, true, true};

        RealScore = 125000000;
        Score = RealScore;

        IsLevelDone = new bool[]{true,true,true,true,true,true,true,true,true};
        LevelGoldenStar = new bool[]{true,true,true,true,true,true,true,true,true};
    }
}
