/*
 * Builds a fairy's item box and hands its found items to the player. SetFairyBox creates fifteen
 * slots: as many usable slots as the fairy's STR effect allows, with the rest locked. It then
 * fills the first slotCount usable slots from FindItems. The collect button adds those amounts to
 * item counts, empties the fairy's list, refreshes the inventory and starts the fairy farming
 * again.
 */
using UnityEngine;

public class FairyBoxManager : MonoBehaviour
{
    public static FairyBoxManager instance;
    public GameObject fairyBox;
    public GameObject FairySlot;
    public GameObject LockSlot;
    public FairyData fairyData;

    private void Awake()
    {
        instance = this;
    }

    public void CleanFairyBox()
    {
        if(this.fairyBox.transform.childCount == 0)
            return;
        // Destroy takes effect only at the end of the frame, so childCount stays the same during
        // the loop and every child is visited.
        for(int i = 0; i < this.fairyBox.transform.childCount; i++)
        {
            Destroy(this.fairyBox.transform.GetChild(i).gameObject);
        }
    }

    public void SetFairyBox(FairyData fairy)
    {
        this.fairyData = fairy;
        for(int i = 0; i < 15; i++)
        {
            // Example: if the STR effect is 6, slots 0–5 are usable and slots 6–14 are locked.
            if( i < FairyStatusSetting.instance.STR(this.fairyData.STR))
            {
                Instantiate(this.FairySlot, this.fairyBox.transform);
            }
            else
            {
                Instantiate(this.LockSlot, this.fairyBox.transform);
            }
        }
        
        InputFairyItems(fairy);
    }

    public void InputFairyItems(FairyData fairy)
    {
        for(int i = 0; i < fairy.slotCount; i++)
        {
            // Each entry pairs an index into itemDatas with an amount; slotCount must not exceed
            // the entries or the slots created.
            this.fairyBox.transform.GetChild(i).GetComponent<ItemSlot>().SetFairySlot(ItemManager.instance.itemDatas[fairy.FindItems[i].Item1], fairy.FindItems[i].Item2);
        }
    }

    public void GetFairyItemsButton()
    {
        // An empty box is refused, and farming is not restarted.
        if(this.fairyData.slotCount == 0)
        {
            AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied);
            return;
        }
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Take);
        for(int i = 0; i < this.fairyData.slotCount; i++)
        {
            ItemManager.instance.itemDatas[this.fairyData.FindItems[i].Item1].ItemCount += this.fairyData.FindItems[i].Item2;
            this.fairyBox.transform.GetChild(i).GetComponent<ItemSlot>().RemoveItem();
        }
        this.fairyData.slotCount = 0;
        this.fairyData.FindItems.Clear();
        ItemInventoryManager.instance.InitInventory();

        FairyManager.instance.StartFarming(this.fairyData);
    }
}
