using System.Collections;
using UnityEngine;

/// <summary>
/// 정령 파밍
/// </summary>
public class FairyFarming : MonoBehaviour
{
    public FairyData fairyData;         // 정령 정보

    public bool isFarming;              // 파밍 상태
    [SerializeField] public float farmingTime;         // 전체 파밍 시간
    public float remainingTime;         // 남은 파밍 시간

    public float savedTime;             // 저장된 시간
    private System.Collections.Generic.List<float> probabilityINT;       // 아이템 등급 확률
    private System.Collections.Generic.List<float> probabilityLUK;       // 아이템 갯수 확률
    private Coroutine farmingRoutine;   // 진행 중인 파밍 코루틴

    private void Awake()
    {
        // ScriptableObject data outlives a play session in the editor, so the slot count and the
        // found items start empty on every load.
        fairyData.slotCount = 0;
        fairyData.FindItems.Clear();
    }

    private void Start()
    {
    }

    /// <summary>
    /// 파밍된 아이템 획득 시 저장된 시간 고려해서 계산해주는 함수
    /// </summary>
    public void SaveTimeProcessing()
    {
        // Locked fairies never farm.
        if (fairyData.Locked) return;

        SetFarmingTime();

        // 저장된 시간을 가져옴
        savedTime = GameManager.instance.savedTime;

        // 파밍 남은 시간을 고려해서 저장된 시간에 추가
        savedTime += (farmingTime - remainingTime);

        // 파밍한 아이템 갯수 계산 : 저장된 시간이 파밍 시간보다 크면 아이템 획득
        int count = (int)(savedTime / farmingTime);

        // Elapsed time in the current cycle is added to the saved time. For example, farmingTime
        // 60, remainingTime 20 and 100 s saved give 140 s, 2 items and a new remainingTime of 40.
        remainingTime = farmingTime - savedTime % farmingTime;

        Debug.Log(savedTime.ToString() + "초 "+ count.ToString() + "개");

        for (int i = 0; i < count; i++)
        {
            // Once capacity is reached, the leftover count is dropped and farming is not
            // restarted.
            if(fairyData.slotCount >= FairyStatusSetting.instance.STR(fairyData.STR))
            {
                Debug.Log((i+1).ToString()+"개의 아이템을 찾음.");
                return ;
            }
            GetItem();
        }

        // The coroutine resumes from the remainingTime computed above instead of starting a full
        // cycle.
        StartFarming();
    }

    /// <summary>
    /// 파밍 시작
    /// </summary>
    public void StartFarming()
    {
        // Prevents a second coroutine from counting down the same timer.
        if (isFarming)
        {
            Debug.Log("이미 아이템을 찾고 있습니다.");
            return;
        }

        isFarming = true;
        farmingRoutine = StartCoroutine(FindItems());
    }

    /// <summary>
    /// 파밍 종료
    /// </summary>
    public void StopFarming()
    {
        // The countdown stops at once, so a later StartFarming resumes it in one coroutine only.
        isFarming = false;
        if (farmingRoutine != null) StopCoroutine(farmingRoutine);
    }

    /// <summary>
    /// 파밍 진행(코르틴)
    /// </summary>
    /// <returns></returns>
    IEnumerator FindItems()
    {
        Debug.Log(fairyData.FairyType.ToString()+" 파밍 시작");

        while (isFarming)
        {
            if (fairyData.slotCount >= FairyStatusSetting.instance.STR(fairyData.STR))
            {
                Debug.Log("아이템을 더 이상 찾을 수 없습니다.");
                isFarming = false;
                yield break;
            }

            // Recomputed every cycle, so a DEX change applies from the next cycle. A remainingTime
            // at or below zero restarts a full cycle, so overshoot past zero is not carried over.
            SetFarmingTime();
            // 파밍이 처음 시작될 때 
            if (remainingTime <= 0)
            {
                remainingTime = farmingTime;
            }

            // 파밍 시간이 지나면 아이템 획득
            while (remainingTime > 0)
            {
                // remaingTime 갱신
                remainingTime -= Time.deltaTime;
                // One tick per frame. The frame that reaches zero falls through to GetItem.
                yield return null;
            }

            // 아이템 획득
            GetItem();
        }
    }

    /// <summary>
    /// 아이템 획득
    /// </summary>
    public void GetItem()
    {
        // The capacity check also covers the direct calls from SaveTimeProcessing.
        if(fairyData.slotCount >= FairyStatusSetting.instance.STR(fairyData.STR))
        {
            return;
        }

        // 아이템 등급 확률 계산
        SetProbabilityINT();
        // 아이템 갯수 확률 계산
        SetProbabilityLUK();

        // The weight tables are fetched fresh before each roll, so stat changes apply at once.
        ItemGrades grade = GetItemGrade();  // 아이템 등급 설정
        int quantity = GetItemQuantity();   // 아이템 갯수 설정

        // 무작위 아이템 선택
        ItemData item = ItemManager.instance.itemDic[fairyData.FairyType][grade][Random.Range(0,5)];
        // The pick above uses index 0 to 4, so every type and grade list needs at least five
        // items.
        Debug.Log(grade.ToString()+"_"+item.ItemName + "_"+  quantity.ToString()+" 개");

         // 획득 아이템 저장
        fairyData.FindItems.Add(new System.Tuple<int, int>(item.ItemID, quantity));
        // Counts pickups, not quantity, so a pickup of 15 items still fills one slot.
        fairyData.slotCount++;

        // The open box is refreshed only when it is showing this fairy.
        if(UIManager.instance.FairyFarmingUI.activeSelf && FairyBoxManager.instance.fairyData == fairyData)
        {
            FairyBoxManager.instance.InputFairyItems(fairyData);
        }
    }

    #region 능력치 설정
    /// <summary>
    /// 파밍 시간 설정
    /// </summary>
    private void SetFarmingTime()
    {
        farmingTime = FairyStatusSetting.instance.DEX(fairyData.DEX);
    }

    /// <summary>
    ///  아이템 등급 확률 설정
    /// </summary> 
    private void SetProbabilityINT()
    {
        probabilityINT = FairyStatusSetting.instance.INT(fairyData.INT);
    }

    /// <summary>
    /// 아이템 갯수 확률 설정
    /// </summary>
    private void SetProbabilityLUK()
    {
        probabilityLUK = FairyStatusSetting.instance.LUK(fairyData.LUK);
    }
    #endregion

    /// <summary>
    /// 아이템 등급 랜덤 생성 함수
    /// </summary>
    private ItemGrades GetItemGrade()
    {
        // probabilityINT must hold five weights, and the roll walks them cumulatively. With 0.5,
        // 0.3, 0.1, 0.07, 0.03, a roll of 0.85 lands on grade index 2.
        float randomValue = Random.Range(0f, 1f);

        // ProbabilityArray 등급 확률에 따라 
        for (int i = 0; i < 5; i++)
        {
            if (randomValue <= probabilityINT[i])
            {
                return (ItemGrades)i;
            }
            else
            {
                randomValue -= probabilityINT[i];
            }
        }

        Debug.LogError("아이템 등급을 찾지 못했습니다.");
        return ItemGrades.노말; // 기본 등급 반환
    }

    /// <summary>
    /// 아이템 갯수 랜덤 생성 함수
    /// </summary>
    /// <returns></returns>
    private int GetItemQuantity()
    {
        float randomValue = Random.Range(0f, 1f);

        // probabilityArray 등급 확률에 따라 
        for (int i = 0; i < 5; i++)
        {
            if (randomValue <= probabilityLUK[i])
            {
                // Integer Random.Range excludes the maximum, so the tiers give 1, 3 to 4, 6 to 7,
                // 9 to 10 or 15.
                if (i == 0) return 1;

                else if (i == 1) return Random.Range(3, 5);

                else if (i == 2) return Random.Range(6, 8);

                else if (i == 3) return Random.Range(9, 11);

                else if (i == 4) return 15;
            }
            else
            {
                randomValue -= probabilityLUK[i];
            }
        }

        Debug.LogError("아이템 등급을 찾지 못했습니다.");
        // Reached only when the LUK weights sum to less than the roll.
        return 0; // 기본 개수 반환
    }
}
