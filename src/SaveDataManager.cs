/*
 * Stores game progress in PlayerPrefs: gold, speed mode, item and piece counts, fairy locks, stats
 * and finds, farming timers, NPC dialogue indices and the time of the last save. SaveData writes
 * every part plus a SaveData flag and writes them to disk, and Start begins a chain that repeats
 * it every 180 seconds. LoadData reads the flag: without it the game is set up fresh and the mode
 * picker is shown, and with it each part is restored. Keys are built from item IDs, fairy types
 * and NPC names, so those values must stay unique and unchanged between runs.
 */
using UnityEngine;
using System;

public class SaveDataManager : MonoBehaviour
{
    public static SaveDataManager instance;

    [SerializeField]
    GameObject npcList;

    private void Awake()
    {
        instance = this;
        // An object named NPC must exist, and its children are where the npc components to save
        // and restore are found.
        npcList = GameObject.Find("NPC");
    }

    public void Start()
    {
        // The first automatic save comes 180 seconds after Start; SaveDataAuto then schedules
        // itself again each time, so saves repeat every 180 seconds.
        Invoke(nameof(SaveDataAuto), 180.0f);
    }
    private void LateUpdate()
    {
    }

    public void DeleteData()
    {
        // Removing every key also removes the SaveData flag, so the next LoadData takes the
        // first-run path.
        PlayerPrefs.DeleteAll();
        ItemManager.instance.ResetItemCount();
        Debug.Log("삭제 완료");
    }
    public void SaveDataAuto()
    {
        SaveData();
        Invoke(nameof(SaveDataAuto), 180.0f);
    }
    public void SaveData()
    {
        PlayerPrefs.SetInt("SaveData", 1);

        PlayerPrefs.SetInt("Gold", GameManager.instance.gold);

        PlayerPrefs.SetInt("SpeedMode", GameManager.instance.SpeedMode ? 1 : 0);

        SaveItemData();
        SaveFairyData();
        SaveQuitTime();
        SaveFarmingTime();
        SaveNpcData();
        PlayerPrefs.Save();

        Debug.Log("저장 완료");
    }
    public void LoadData()
    {
        // On first run nothing is saved, so items are reset, the three fairies are locked at level
        // 0 with nothing found and the player is held until a mode is picked.
        if (PlayerPrefs.GetInt("SaveData", 0) == 0)
        {
            ItemManager.instance.ResetItemCount();

            // The assets keep their stats across scene loads, so a deleted save clears them;
            // FairyFarming's Awake has already emptied the finds.
            foreach (FairyData data in FairyManager.instance.fairyDatas)
            {
                data.STR = data.DEX = data.INT = data.LUK = 0;
            }

            FairyManager.instance.fairyDatas[0].Locked = true;
            FairyManager.instance.fairyDatas[1].Locked = true;
            FairyManager.instance.fairyDatas[2].Locked = true;

            UIManager.instance.SpeedModeUI.SetActive(true);
            GameManager.instance.StopPlayer = true;
            Debug.Log("저장된 데이터가 없습니다.");
            return;
        }

        GameManager.instance.gold = PlayerPrefs.GetInt("Gold", 0);
        GameManager.instance.SpeedMode = PlayerPrefs.GetInt("SpeedMode", 0) == 1;


        // Fairy data is loaded before the farming timers because LoadFarmingTime skips fairies by
        // their Locked flag.
        LoadItemData();
        LoadFairyData();
        LoadQuitTime();
        LoadFarmingTime();
        LoadNpcData();
        Debug.Log("불러오기 완료");
    }

    #region 저장

    public void SaveQuitTime()
    {
        // The round-trip "o" format keeps full precision and the offset, and it is what
        // DateTime.Parse in LoadQuitTime reads back.
        string timeString = DateTime.Now.ToString("o");

        // Written on every save, autosaves included, so it marks the last save and not only the
        // last quit.
        PlayerPrefs.SetString("QuitTime", timeString);
        Debug.Log("저장한 시간 : " + timeString);
    }

    public void SaveFarmingTime()
    {
        foreach (FairyFarming farming in FairyManager.instance.fairyFarmings)
        {
            // Locked fairies get no timer key; LoadFarmingTime skips them the same way.
            if (farming.fairyData.Locked) continue;

            PlayerPrefs.SetFloat($"{farming.fairyData.FairyType}_RemainingTime", farming.remainingTime);
        }
    }
    public void SaveItemData()
    {
        foreach(ItemData itemData in ItemManager.instance.itemDatas)
        {
            PlayerPrefs.SetInt("item_" + itemData.ItemID, itemData.ItemCount);
            PlayerPrefs.SetInt($"cube_{itemData.ItemID}_currentPieceCount", itemData.currentPieceCount);
        }
    }

    public void SaveFairyData()
    {
        foreach(FairyData data in BlessingManager.instance.fairyData)
        {
            // Locked and the stats are written for every fairy, so blessings bought while it is
            // locked are kept. The slots below are written only for unlocked ones.
            PlayerPrefs.SetInt($"{data.FairyType}_Locked", data.Locked ? 1 : 0);
            PlayerPrefs.SetInt($"{data.FairyType}_STR", data.STR);
            PlayerPrefs.SetInt($"{data.FairyType}_DEX", data.DEX);
            PlayerPrefs.SetInt($"{data.FairyType}_INT", data.INT);
            PlayerPrefs.SetInt($"{data.FairyType}_LUK", data.LUK);
            if (data.Locked) continue;

            PlayerPrefs.SetInt($"{data.FairyType}_slotCount", data.slotCount);

            // FindItems must hold at least slotCount entries, since each index below slotCount is
            // read.
            for (int i =0; i < data.slotCount; i++)
            {
                PlayerPrefs.DeleteKey($"{data.FairyType}_FindItem_ID_{i}");
                PlayerPrefs.DeleteKey($"{data.FairyType}_FindItems_Quantity_{i}");

                PlayerPrefs.SetInt($"{data.FairyType}_FindItem_ID_{i}", data.FindItems[i].Item1);
                PlayerPrefs.SetInt($"{data.FairyType}_FindItems_Quantity_{i}", data.FindItems[i].Item2);
            }
        }
    }

    public void SaveNpcData()
    {
        npc[] npcs = npcList.GetComponentsInChildren<npc>();

        foreach(npc npc in  npcs)
        {
            // NPCs that share an NPC_name share one key, so the last one written wins.
            PlayerPrefs.SetInt($"{npc.NPC_name}_Index", npc.dialogueIndex);
        }
    }

    #endregion


    #region 불러오기

    public void LoadQuitTime()
    {
        string savedTimeString = PlayerPrefs.GetString("QuitTime", "");
        DateTime savedTime = DateTime.Parse(savedTimeString);

        TimeSpan timeDifference = DateTime.Now - savedTime;

        // Whole seconds since the last save, truncated: saved at 10:00:00 and loaded at 10:05:30.7
        // gives 330.
        int totalSeconds = (int)timeDifference.TotalSeconds;
        GameManager.instance.savedTime = totalSeconds;

        Debug.Log(DateTime.Now.ToString() + "     " + savedTime.ToString());
        Debug.Log("저장된 시간 : " + totalSeconds);
    }

    public void LoadFarmingTime()
    {
        foreach (FairyFarming farming in FairyManager.instance.fairyFarmings)
        {
            if (farming.fairyData.Locked) continue;

            // With no saved timer the fairy starts from the duration FairyStatusSetting derives
            // from its DEX stat; SaveTimeProcessing runs after the value is set.
            farming.remainingTime = PlayerPrefs.GetFloat($"{farming.fairyData.FairyType}_RemainingTime", FairyStatusSetting.instance.DEX(farming.fairyData.DEX));
            farming.SaveTimeProcessing();
        }
    }
    public void LoadItemData()
    {
        foreach (ItemData itemData in ItemManager.instance.itemDatas)
        {
            // Items with no saved key load as 0 owned and 0 pieces.
            itemData.ItemCount = PlayerPrefs.GetInt("item_" + itemData.ItemID, 0);
            itemData.currentPieceCount = PlayerPrefs.GetInt($"cube_{itemData.ItemID}_currentPieceCount", 0);
        }
    }

    public void LoadFairyData()
    {
        foreach(FairyData data in BlessingManager.instance.fairyData)
        {
            // A missing Locked key defaults to 1, so a fairy that was never saved loads as locked.
            data.Locked = PlayerPrefs.GetInt($"{data.FairyType}_Locked", 1) == 1;
            data.STR = PlayerPrefs.GetInt($"{data.FairyType}_STR", 0);
            data.DEX = PlayerPrefs.GetInt($"{data.FairyType}_DEX", 0);
            data.INT = PlayerPrefs.GetInt($"{data.FairyType}_INT", 0);
            data.LUK = PlayerPrefs.GetInt($"{data.FairyType}_LUK", 0);
            if (data.Locked) continue;

            // The fairy's button is unlocked using the enum value of FairyType as its index.
            FairyManager.instance.FairyBtnUnlock((int)data.FairyType);
            data.slotCount = PlayerPrefs.GetInt($"{data.FairyType}_slotCount", 0);

            // FairyFarming's Awake has emptied the list, so it holds only the saved entries.
            for(int i = 0; i < data.slotCount; i++)
            {
                data.FindItems.Add(new Tuple<int, int>(
                PlayerPrefs.GetInt($"{data.FairyType}_FindItem_ID_{i}", 0),
                PlayerPrefs.GetInt($"{data.FairyType}_FindItems_Quantity_{i}", 0)
                ));
            }
        }
    }


    public void LoadNpcData()
    {
        npc[] npcs = npcList.GetComponentsInChildren<npc>();

        foreach (npc npc in npcs)
        {
            // NPCs without a saved index start at dialogue 0.
            npc.SetIndex(PlayerPrefs.GetInt($"{npc.NPC_name}_Index", 0));
        }
    }
    #endregion

}
