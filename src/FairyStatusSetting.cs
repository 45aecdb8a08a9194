/*
 * Maps a fairy stat level to its value and upgrade cost. STR grows linearly, and DEX comes from a
 * level table that switches to shorter values while GameManager's SpeedMode is on. INT and LUK
 * each return a five-entry probability row. The static instance is set in Awake, so other
 * components can read it only after this object has awoken. No lookup here throws on an unknown
 * level; each one falls back to a fixed default.
 */
using System.Collections.Generic;
using UnityEngine;

public class FairyStatusSetting : MonoBehaviour
{
    public static FairyStatusSetting instance;

    /// <summary>
    /// The row index is the INT level (0 to 10) and the five columns are grades 1 to 5. Every row
    /// sums to 1.0: for example, level 7 gives 0.19+0.30+0.40+0.10+0.01. Higher levels move weight
    /// toward the upper grades.
    /// </summary>
    private readonly List<List<float>> probabilitiesINT = new List<List<float>>()
    { //1등급       2등급   3등급 4등급  5등급
        new List<float> { 1.0f,   0.0f,  0.0f,  0.0f,  0.0f },
        new List<float> { 0.95f, 0.05f,  0.0f,  0.0f,  0.0f },
        new List<float> { 0.85f, 0.15f,  0.0f,  0.0f,  0.0f },
        new List<float> { 0.75f, 0.25f,  0.0f,  0.0f,  0.0f },
        new List<float> { 0.55f, 0.30f, 0.15f,  0.0f,  0.0f },
        new List<float> { 0.45f, 0.33f, 0.20f, 0.02f,  0.0f },
        new List<float> { 0.30f, 0.40f, 0.25f, 0.05f,  0.0f },
        new List<float> { 0.19f, 0.30f, 0.40f, 0.10f, 0.01f },
        new List<float> { 0.15f, 0.27f, 0.35f, 0.20f, 0.03f },
        new List<float> { 0.15f, 0.20f, 0.25f, 0.35f, 0.05f },
        new List<float> { 0.05f, 0.15f,  0.3f,  0.4f,  0.1f },
    };

    /// <summary>
    /// Same layout as the INT table, indexed by LUK level. Each row also sums to 1.0, and level 10
    /// is the only row with no chance of grade 1.
    /// </summary>
    private readonly List<List<float>> probabilitiesLUK = new List<List<float>>()
    { //1등급       2등급   3등급 4등급  5등급
        new List<float> { 1.0f,   0.0f,  0.0f,  0.0f,  0.0f },
        new List<float> { 0.85f, 0.15f,  0.0f,  0.0f,  0.0f },
        new List<float> { 0.75f, 0.25f,  0.0f,  0.0f,  0.0f },
        new List<float> { 0.65f, 0.35f,  0.0f,  0.0f,  0.0f },
        new List<float> { 0.50f, 0.35f, 0.15f,  0.0f,  0.0f },
        new List<float> { 0.45f, 0.33f, 0.20f, 0.02f,  0.0f },
        new List<float> { 0.30f, 0.40f, 0.25f, 0.05f,  0.0f },
        new List<float> { 0.17f,  0.3f,  0.4f,  0.1f, 0.03f },
        new List<float> { 0.16f, 0.25f, 0.32f,  0.2f, 0.07f },
        new List<float> { 0.15f,  0.2f, 0.25f, 0.30f,  0.1f },
        new List<float> { 0.0f,  0.1f,  0.2f,  0.4f,  0.3f },
    };
        

    private void Awake()
    {
        instance = this;
    }

    public int STR(int level)
    {
        // Linear with no bound: level 0 gives 5 and level 10 gives 15.
        return 5 + level;
    }
    
    // 스피드 모드, 노말에 따라 DEX 값 바뀜
    public float DEX(int level)
    {
        // SpeedMode covers only levels 0 to 10. Any other level skips this switch and is looked up
        // in the normal table below, so level 11 returns 2 in either mode.
        if (GameManager.instance.SpeedMode)
        {
            switch (level)
            {
                case 0: return 180;
                case 1: return 180;
                case 2: return 120;
                case 3: return 120;
                case 4: return 60;
                case 5: return 30;
                case 6: return 20;
                case 7: return 10;
                case 8: return 9;
                case 9: return 8;
                case 10: return 7;
            }
        }
        switch (level)
        {
            case 0: return 1800;
            case 1: return 1740;
            case 2: return 1680;
            case 3: return 1620;
            case 4: return 1560;
            case 5: return 1440;
            case 6: return 1320;
            case 7: return 1200;
            case 8: return 1080;
            case 9: return 960;
            case 10: return 600;
            case 11: return 2;
            // Levels outside 0 to 11 log an error and return 18000, ten times the level 0 value.
            default:
                {
                    Debug.LogError("DEX_Level Error");
                    return 18000;
                }
        }
    }

    public List<float> INT(int level)
    {
        // Returns the stored row itself, not a copy, so a caller that edits the list changes the
        // table for every later call.
        switch (level)
        {
            case 0: return probabilitiesINT[0];
            case 1: return probabilitiesINT[1];
            case 2: return probabilitiesINT[2];
            case 3: return probabilitiesINT[3];
            case 4: return probabilitiesINT[4];
            case 5: return probabilitiesINT[5];
            case 6: return probabilitiesINT[6];
            case 7: return probabilitiesINT[7];
            case 8: return probabilitiesINT[8];
            case 9: return probabilitiesINT[9];
            case 10: return probabilitiesINT[10];
            // Out-of-range levels log an error and fall back to the level 10 row.
            default:
                {
                    Debug.LogError("INT_Level Error");
                    return probabilitiesINT[10];
                }
        }
    }

    public List<float> LUK(int level)
    {
        switch (level)
        {
            case 0: return probabilitiesLUK[0];
            case 1: return probabilitiesLUK[1];
            case 2: return probabilitiesLUK[2];
            case 3: return probabilitiesLUK[3];
            case 4: return probabilitiesLUK[4];
            case 5: return probabilitiesLUK[5];
            case 6: return probabilitiesLUK[6];
            case 7: return probabilitiesLUK[7];
            case 8: return probabilitiesLUK[8];
            case 9: return probabilitiesLUK[9];
            case 10: return probabilitiesLUK[10];
            // Unlike INT, the fallback here is row 9, not row 10.
            default:
                {
                    Debug.LogError("LUK_Level Error");
                    return probabilitiesLUK[9];
                }
        }
    }


    // Cost
    public int CostSTR(int level)
    {
        // Each cost table covers levels 0 to 10 and maps the level straight to a price: for
        // example, CostSTR(6) is 16000.
        switch (level)
        {
            case 0: return 2000;
            case 1: return 5000;
            case 2: return 7000;
            case 3: return 10000;
            case 4: return 11000;
            case 5: return 13000;
            case 6: return 16000;
            case 7: return 20000;
            case 8: return 25000;
            case 9: return 99999;
            case 10: return 1;
            // Any level outside 0 to 10 costs 10000, the same as the level 3 price.
            default: return 10000;
        }
    }
    public int CostDEX(int level)
    {
        // CostDEX, CostINT and CostLUK all price both level 9 and level 10 at 999999.
        switch (level)
        {
            case 0: return 2000;
            case 1: return 3000;
            case 2: return 4000;
            case 3: return 5000;
            case 4: return 20000;
            case 5: return 40000;
            case 6: return 60000;
            case 7: return 100000;
            case 8: return 200000;
            case 9: return 999999;
            case 10: return 999999;
            default: return 10000;
        }
    }
    public int CostINT(int level)
    {
        switch (level)
        {
            case 0: return 2000;
            case 1: return 5000;
            case 2: return 10000;
            case 3: return 15000;
            case 4: return 50000;
            case 5: return 70000;
            case 6: return 100000;
            case 7: return 110000;
            case 8: return 120000;
            case 9: return 999999;
            case 10: return 999999;
            default: return 10000;
        }
    }
    public int CostLUK(int level)
    {
        switch (level)
        {
            case 0: return 2000;
            case 1: return 3000;
            case 2: return 4000;
            case 3: return 5000;
            case 4: return 15000;
            case 5: return 20000;
            case 6: return 25000;
            case 7: return 90000;
            case 8: return 100000;
            case 9: return 999999;
            case 10: return 999999;
            default: return 10000;
        }
    }
}
