/*
 * Keeps game-wide progress in static fields: unlocked chapters, collected log entries with chapter
 * and type numbers, death-cause flags and total play time. On Start the component writes default
 * chapter unlocks, loads the flags and play time at once, and starts a coroutine that replaces the
 * arrays from the save file one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class logTracker : MonoBehaviour
{
    [NonSerialized]
    public static Array unlockedChaps = new Array();

    [NonSerialized]
    public static int curChap;

    [NonSerialized]
    public static Array colLogs = new Array();

    [NonSerialized]
    public static Array colChap = new Array();

    [NonSerialized]
    public static Array colType = new Array();

    [NonSerialized]
    public static int itemNo;

    [NonSerialized]
    public static bool noDeaths = true;

    [NonSerialized]
    public static bool deathByFire;

    [NonSerialized]
    public static bool deathByFall;

    [NonSerialized]
    public static bool deathByRock;

    [NonSerialized]
    public static bool deathByPike;

    [NonSerialized]
    public static bool deathByZombie;

    [NonSerialized]
    public static bool deathFlower;

    [NonSerialized]
    public static bool deathByBomb;

    [NonSerialized]
    public static bool deathByOxygen;

    [NonSerialized]
    public static float timePlayed;

    public logTracker()
    {
    }

    public virtual void Start()
    {
        // Each started instance resets these shared defaults, so saved unlocks are back only after
        // the coroutine runs a frame later.
        unlockedChaps[0] = 0;
        unlockedChaps[1] = 1;
        // Fills indexes 2 to 20, giving 21 entries in all.
        for (var i = 2; i < 21; i++)
        {
            unlockedChaps[i] = 0;
        }
        // Started after the defaults are written, so a saved array replaces them instead of being
        // overwritten by them.
        StartCoroutine_Auto(LoadUnlockedChapters());
        LoadSavedAchievementVars();
    }

    public virtual void Update()
    {
        // Scaled time, so time spent in the pause menu (time scale 0) does not count.
        timePlayed += Time.deltaTime;
    }

    public virtual IEnumerator LoadUnlockedChapters()
    {
        // Waits one frame, so the arrays hold defaults or earlier values during the first frame
        // after Start.
        yield return null;
        // A missing key keeps the current array.
        if (ES2.Exists("lpSave.txt?tag=unlockedChaps"))
        {
            unlockedChaps = ES2.LoadArray<int>("lpSave.txt?tag=unlockedChaps");
        }
        if (ES2.Exists("lpSave.txt?tag=colLogs"))
        {
            colLogs = ES2.LoadArray<string>("lpSave.txt?tag=colLogs");
        }
        if (ES2.Exists("lpSave.txt?tag=colChap"))
        {
            colChap = ES2.LoadArray<int>("lpSave.txt?tag=colChap");
        }
        if (ES2.Exists("lpSave.txt?tag=colType"))
        {
            colType = ES2.LoadArray<int>("lpSave.txt?tag=colType");
        }
    }

    public virtual void LoadSavedAchievementVars()
    {
        // Runs synchronously in Start, before the first Update; a missing key leaves the field
        // unchanged.
        if (ES2.Exists("lpSave.txt?tag=noDeaths"))
        {
            noDeaths = ES2.Load<bool>("lpSave.txt?tag=noDeaths");
        }
        if (ES2.Exists("lpSave.txt?tag=deathByFire"))
        {
            deathByFire = ES2.Load<bool>("lpSave.txt?tag=deathByFire");
        }
        if (ES2.Exists("lpSave.txt?tag=deathByFall"))
        {
            deathByFall = ES2.Load<bool>("lpSave.txt?tag=deathByFall");
        }
        if (ES2.Exists("lpSave.txt?tag=deathByRock"))
        {
            deathByRock = ES2.Load<bool>("lpSave.txt?tag=deathByRock");
        }
        if (ES2.Exists("lpSave.txt?tag=deathByPike"))
        {
            deathByPike = ES2.Load<bool>("lpSave.txt?tag=deathByPike");
        }
        if (ES2.Exists("lpSave.txt?tag=deathByZombie"))
        {
            deathByZombie = ES2.Load<bool>("lpSave.txt?tag=deathByZombie");
        }
        if (ES2.Exists("lpSave.txt?tag=deathFlower"))
        {
            deathFlower = ES2.Load<bool>("lpSave.txt?tag=deathFlower");
        }
        if (ES2.Exists("lpSave.txt?tag=deathByBomb"))
        {
            deathByBomb = ES2.Load<bool>("lpSave.txt?tag=deathByBomb");
        }
        if (ES2.Exists("lpSave.txt?tag=deathByOxygen"))
        {
            deathByOxygen = ES2.Load<bool>("lpSave.txt?tag=deathByOxygen");
        }
        if (ES2.Exists("lpSave.txt?tag=timePlayed"))
        {
            timePlayed = ES2.Load<float>("lpSave.txt?tag=timePlayed");
        }
    }
}
