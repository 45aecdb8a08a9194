using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 정령 능력 정보
/// </summary>
[CreateAssetMenu(fileName = "FairyData", menuName = "Scriptable Objects/FairyData")]
public class FairyData : ScriptableObject
{
    public FairyTypes FairyType;    // 정령 타입

    public bool Locked;     // 잠금
    public int STR;         // 힘
    public int DEX;         // 민첩
    public int INT;         // 지능
    public int LUK;         // 운

    // 정령 영지 아이템 보관 슬롯
    public int slotCount;

    // 수집한 아이템 리스트
    public List<Tuple<int, int>> FindItems = new List<Tuple<int, int>>();

    // 테스트 수집한 아이템 정보
    public void PrintFindItems()
    {
        // Item1 is used as an index into itemDatas, so an ItemID must equal that item's position
        // there.
        for(int i=0; i<FindItems.Count; i++)
        {
            Debug.Log(ItemManager.instance.itemDatas[FindItems[i].Item1].ItemName + " "+ FindItems[i].Item2.ToString()+ "개");
        }
    }

    // 정령 색상
    public Color FairyColor()
    {
        // Any type without a case, including types added later, gets black.
        switch (FairyType)
        {
            case FairyTypes.Frigg:
                return new Color(132 / 255f, 109 / 255f, 67 / 255f);
            case FairyTypes.Nanna:
                return new Color(91 / 255f, 127 / 255f, 70 / 255f);
            case FairyTypes.Njord:
                return new Color(54 / 255f, 76 / 255f, 141 / 255f);
            default:
                return Color.black;
        }
    }
}
