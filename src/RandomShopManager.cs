/*
 * Sells a random item of a chosen grade. GetRandomItem checks and spends that grade's cost, then
 * picks a random fairy type and one of the first five items of that type and grade. It adds one to
 * that item's count, rebuilds the inventory and shows the result for two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomShopManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by grade 0 to 4; reading a grade outside that range throws.
    /// </summary>
    private int[] costs = { 3000, 7000, 10000, 100000, 999999 };

    public Text infoText;

    public ItemSlot getItemSlot;
    public Text getText;

    void Start()
    {
        OffItemSlot();
    }

    public void GetRandomItem(int grade)
    {
        if (GameManager.instance.gold < costs[grade])
        {
            AudioManager.instance.PlaySfx(AudioManager.Sfx.Denied); 
            infoText.text = "힘멜 : 어이어이! 정화 비용이 부족한거 같은데? \n정화 비용을 가지고 다시 와!";
            return;
        }
        // 골드 지불하고
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Take);
        PayCost(grade);
        // 랜덤으로 아이템을 지급한다.
        FairyTypes fairyType = (FairyTypes)Random.Range(0, 3);
        // Random.Range with int bounds excludes the maximum, so fairy types 0 to 2 and list
        // indices 0 to 4 are drawn. Each list used must therefore hold at least five items.
        ItemData itemData = ItemManager.instance.itemDic[fairyType][(ItemGrades)grade][Random.Range(0, 5)];
        // Indexes itemDatas by ItemID, so each item's ID has to equal its position in that list.
        ItemManager.instance.itemDatas[itemData.ItemID].ItemCount += 1;

        ItemInventoryManager.instance.InitInventory(); // 인벤토리 초기화(불러오기)
        // 아이템 정보를 리턴하고 setSlot 해준다
        GetItemSlotSet(itemData);
    }

    private void GetItemSlotSet(ItemData item)
    {
        // Cancelling the pending hide restarts the two-second timer when a second purchase follows
        // quickly.
        CancelInvoke("OffItemSlot");
        getItemSlot.gameObject.SetActive(true);
        getItemSlot.SetFairySlot(item, 1);
        getText.text = item.ItemName + "을(를) 획득했습니다!";
        getText.color = item.GradeColor();

        Invoke("OffItemSlot", 2f);
    }

    private void OffItemSlot()
    {
        getItemSlot.gameObject.SetActive(false);
        ItemInventoryManager.instance.itemDetail.gameObject.SetActive(false);
    }

    private void PayCost(int grade) // 해당 등급대로 비용 지급
    {
        switch (grade)
        {
            case 0: { GameManager.instance.PayGold(costs[0]); break; }
            case 1: { GameManager.instance.PayGold(costs[1]); break; }
            case 2: { GameManager.instance.PayGold(costs[2]); break; }
            case 3: { GameManager.instance.PayGold(costs[3]); break; }
            case 4: { GameManager.instance.PayGold(costs[4]); break; }
        }
    }

    public void InfoTextSet(int grade)
    {
        infoText.text = ((ItemGrades)grade).ToString() + " 등급이라는 사실만 겨우 알아볼 수 있을 정도로\n사악한 기운으로 뒤덮인 여신의 아이템이다\n정화하려면 " + costs[grade].ToString() + " 골드가 필요하다\n";
    }

    public void InfoTextExit()
    {
        infoText.text = "용사 힘멜이 사악한 악당을 \n무찌르고 얻은 여신의 아이템들이다.\n너무나 사악한 기운으로 뒤덮인 탓에\n등급을 제외하고는 어떤 아이템인지 전혀 알 수없다.";
    }
}
