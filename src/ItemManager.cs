/*
 * Owns the list of all item data and, in Awake, indexes it by fairy type and then by grade, so
 * callers can pick items of one type and grade directly. Every type and grade pair gets a list,
 * empty if no item matches, so dictionary lookups on valid enum values never miss a key. The
 * remaining methods reset, configure or total the per-item piece counts, and the quest code
 * compares those totals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemManager : MonoBehaviour
{
    public static ItemManager instance;
    public List<ItemData> itemDatas;

    [SerializeField]
    public Dictionary<FairyTypes, Dictionary<ItemGrades, List<ItemData>>> itemDic; // 아이템 검색용 딕셔너리(키가 중복될 수 없음)

    private void Awake()
    {
        instance = this;
        InitItemDic();
    }

    public void ResetItemCount() // 아이템 개수 초기화
    {
        foreach (ItemData itemData in itemDatas)
        {
            itemData.ItemCount = 0;
            itemData.currentPieceCount = 0;
        }
    }

    public void SetRequireCount()
    {
        if (GameManager.instance.SpeedMode) {
            foreach (ItemData itemData in itemDatas)
            {
                // In SpeedMode every item needs 3 pieces regardless of grade. The normal values
                // below run from 50 for 노말 down to 5 for 레전더리.
                itemData.requiredPieceCount = 3;
            }
            return;
        }
        foreach (ItemData itemData in itemDatas)
        {
            // A grade not listed in this switch keeps whatever requiredPieceCount it already had.
            switch (itemData.ItemGrade)
            {
                case ItemGrades.노말: { itemData.requiredPieceCount = 50; break; }
                case ItemGrades.레어: { itemData.requiredPieceCount = 30; break; }
                case ItemGrades.에픽: { itemData.requiredPieceCount = 20; break; }
                case ItemGrades.유니크: { itemData.requiredPieceCount = 10; break; }
                case ItemGrades.레전더리: { itemData.requiredPieceCount = 5; break; }
            }
        }
    }

    private void InitItemDic()
    {
        itemDic = new Dictionary<FairyTypes, Dictionary<ItemGrades, List<ItemData>>>();

        foreach (FairyTypes types in System.Enum.GetValues(typeof(FairyTypes)))
        {
            itemDic[types] = new Dictionary<ItemGrades, List<ItemData>>();

            foreach (ItemGrades grades in System.Enum.GetValues(typeof(ItemGrades)))
            {
                itemDic[types][grades] = new List<ItemData>();
            }
        }

        AddItemDic();
    }

    private void AddItemDic()
    {
        foreach (ItemData itemData in itemDatas)
        {
            // Items keep their itemDatas order within each list, and that order decides which item
            // RandomShopManager's random index selects.
            itemDic[itemData.FairyType][itemData.ItemGrade].Add(itemData);
        }
    }

    // (현재 요정 파편 수) / (필요 요정 파편 수) 퍼센트를 계산 할 때 필요
    public int TotalCurrentPieceCount()
    {
        // Sum over all items. Paired with the requiredPieceCount total, it gives the completion
        // ratio: for example, 12 of 40 pieces is 30%.
        int total = 0;
        foreach (ItemData itemData in itemDatas)
        {
            total += itemData.currentPieceCount;
        }

        return total;
    }

    public int TotalRequiredPieceCount()
    {
        int total = 0;
        foreach (ItemData itemData in itemDatas)
        {
            total += itemData.requiredPieceCount;
        }

        return total;
    }

    private void TestPrint()
    {
        // Logs each empty type and grade pair, and otherwise logs each item with a running index
        // across all lists.
        int num = 0;
        foreach (FairyTypes types in System.Enum.GetValues(typeof(FairyTypes)))
        {
            foreach (ItemGrades grades in System.Enum.GetValues(typeof(ItemGrades)))
            {
                // 모든 타입의 모든 등급에 속하는 객체가 있는지 확인
                if (itemDic[types][grades].Count == 0)
                {
                    Debug.Log(types.ToString() + " " + grades.ToString() + " null");
                }
                else
                {
                    foreach (ItemData itemData in itemDic[types][grades]) // 해당 딕셔너리의 각 리스트 호출
                    {
                        Debug.Log(num + " " + itemData.FairyType.ToString() + " " + itemData.ItemGrade.ToString() + " " + itemData.ItemName);
                        num++;
                    }
                }
            }
        }
    }
}
