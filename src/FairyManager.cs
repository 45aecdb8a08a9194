/*
 * Keeps per-fairy data and farming components, both indexed by the fairy type's integer value. It
 * unlocks a fairy by clearing its lock, starting its farming and notifying UnlockFairyEvent
 * subscribers.
 */
using UnityEngine;

public class FairyManager : MonoBehaviour
{
    public static FairyManager instance;

    [Header("FairyData")]
    public FairyData[] fairyDatas;
    public FairyFarming[] fairyFarmings;

    public Sprite[] fairySprites;
    public Sprite[] fairyOverSprites;

    public delegate void UnlockFairyDelegate(int fairy);
    public event UnlockFairyDelegate UnlockFairyEvent;

    private void Awake()
    {
        instance = this;
    }

    public void StartFarming(FairyData fairyData)
    {
        // The enum value is used as an index, so fairyFarmings must be ordered like FairyTypes.
        this.fairyFarmings[(int)fairyData.FairyType].StartFarming();
    }

    public void UnlockFairys(int fairy)
    {
        this.fairyDatas[fairy].Locked = false;
        this.fairyFarmings[fairy].StartFarming();            
        
        FairyBtnUnlock(fairy);
    }
    
    public void FairyBtnUnlock(int fairy)
    {
        UnlockFairyEvent?.Invoke(fairy);
    }
}
