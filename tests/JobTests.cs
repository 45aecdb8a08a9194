/*
 * Plays the game through the Play helper, whose Do takes commands such as key, click, enter, exit,
 * wait, move, talk, show and quit and returns the printed lines, including sound lines and shown
 * text. Each test then checks the managers, the data assets and the text on screen. Restart keeps
 * the prefs file, so saving, loading and time spent away can be tested across runs. Waits are
 * chosen in pairs around the moment a timed change is due.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>One test for each of the game's jobs, driven through host/ as a player would.</summary>
public class JobTests
{
    [Fact]
    public void Title_F_fades_into_the_game_and_the_buttons_delete_and_quit()
    {
        using var p = new Play();
        // After 0.5 s the game scene is not up yet and by 2 s it is, so the fade into it ends
        // between those two times.
        p.Do("key F", "wait 0.5");
        Assert.False(p.Shown("Managers"));
        p.Do("wait 1.5");
        Assert.True(p.Shown("Managers"));
        p.Do("click Canvas/SpeedModeUI/NormalButton");
        // Fairy data is changed during play, and the delete button must wipe it back to zero DEX
        // and no found items.
        p.Fairy(1).DEX = 3;
        p.Fairy(1).FindItems.Add(Tuple.Create(0, 1));
        p.Do("key Escape", "click Canvas/SettingUI/TitleButton", "wait 0.1", "click DeleteButton", "click StartButton", "wait 0.1");
        Assert.Equal(0, p.Fairy(1).DEX);
        Assert.Empty(p.Fairy(1).FindItems);
        p.Do("click Canvas/SpeedModeUI/NormalButton", "quit");

        // The prefs file outlives the restart, and the Gold key in it shows that the quit saved.
        p.Restart();
        Assert.Contains("Gold", File.ReadAllText(p.prefs));
        p.Do("click DeleteButton", "click QuitButton");
        Assert.True(p.host.Quitted);
        // An empty file means no key was left when the quit wrote the prefs.
        Assert.Equal("", File.ReadAllText(p.prefs));
    }

    [Fact]
    public void First_run_asks_for_a_mode_and_speed_mode_gives_gold_and_three_pieces()
    {
        using var p = new Play();
        p.Do("click StartButton", "wait 0.1");
        // Until a mode is picked, the mode panel stays up and the player is held.
        Assert.True(UIManager.instance.SpeedModeUI.activeSelf);
        Assert.True(GameManager.instance.StopPlayer);
        Assert.Contains("일반 모드입니다", p.Do("enter Canvas/SpeedModeUI/NormalButton", "show"));
        Assert.Contains("10만 골드 획득", p.Do("enter Canvas/SpeedModeUI/SpeedButton", "show"));

        p.Do("click Canvas/SpeedModeUI/SpeedButton", "wait 2.5");
        Assert.False(UIManager.instance.SpeedModeUI.activeSelf);
        Assert.False(GameManager.instance.StopPlayer);
        Assert.True(GameManager.instance.SpeedMode);
        // Speed mode starts at 100000 gold and sets every item to need 3 pieces.
        Assert.Equal(100000, GameManager.instance.gold);
        Assert.All(p.host.assets.items, i => Assert.Equal(3, i.requiredPieceCount));
    }

    [Fact]
    public void Gold_display_counts_to_the_real_value_and_the_code_grants_gold()
    {
        using var p = new Play().Game();
        // Typing these five keys adds 100000 gold at once, while the displayed figure is still
        // counting between the old and the new value.
        p.Do("key G", "key L", "key E", "key S", "key U");
        Assert.Equal(200000, GameManager.instance.gold);
        Assert.InRange(GameManager.instance.displayGold, 100001, 199999);
        p.Do("wait 2");
        Assert.Contains("Canvas/GoldText: 200,000", p.Show());

        // Paying 150000 out of 200000 leaves 50000; 0.1 s later the display is still above that,
        // and about 3 s later it has counted down to it.
        GameManager.instance.PayGold(150000);
        p.Do("wait 0.1");
        Assert.InRange(GameManager.instance.displayGold, 50001, 199999);
        p.Do("wait 3.1");
        Assert.Equal(50000, GameManager.instance.displayGold);
    }

    [Fact]
    public void Save_and_load_bring_back_gold_items_fairies_npcs_and_farm_the_time_away()
    {
        using var p = new Play().Game();
        p.Walk(1, 0);
        p.Talk(); p.Talk(); p.Talk();
        p.Fairy(0).DEX = 10;
        FairyManager.instance.UnlockFairys(0);
        p.Item(7).ItemCount = 4;
        p.Fairy(2).STR = 3;
        // With DEX 10, one find takes between 6.9 and 7.2 s, as the farming test pins down, so 7.2
        // s gives the first slot.
        p.Do("wait 7.2");
        Assert.Equal(1, p.Fairy(0).slotCount);

        p.Do("key Escape", "click Canvas/SettingUI/TitleButton", "wait 0.1");
        Assert.True(p.Shown("StartButton"));
        // Going to the title and back reloads the saved fairy, which must still hold its one found
        // item.
        p.Game();
        Assert.Single(p.Fairy(0).FindItems);
        var found = p.Fairy(0).FindItems[0];
        p.Do("key Escape", "click Canvas/SettingUI/QuitButton");
        Assert.True(p.host.Quitted);

        p.Restart();
        p.Game();
        Assert.False(UIManager.instance.SpeedModeUI.activeSelf);
        Assert.Equal(100000, GameManager.instance.gold);
        Assert.Equal(4, p.Item(7).ItemCount);
        Assert.False(p.Fairy(0).Locked);
        Assert.Equal(10, p.Fairy(0).DEX);
        Assert.Equal(3, p.Fairy(2).STR);
        Assert.Equal(new[] { found }, p.Fairy(0).FindItems);
        // The three talks before saving left the tutorial NPC at dialogue index 1, and loading
        // restores that.
        Assert.Equal(1, GameObject.Find("NPC/Tutorial").GetComponent<npc>().dialogueIndex);

        p.Do("quit");
        // A QuitTime an hour in the past counts as time away, which is enough to fill all five
        // slots.
        p.SetPref("QuitTime", "string", DateTime.Now.AddHours(-1).ToString("o"));
        p.Restart();
        p.Game();
        Assert.Equal(5, p.Fairy(0).slotCount);
    }

    [Fact]
    public void Farming_finds_an_item_every_DEX_interval_up_to_STR_and_the_HUD_follows()
    {
        using var p = new Play().Game();
        Assert.False(p.Shown("Canvas/FriggHUD"));
        p.Fairy(0).DEX = 10;
        FairyManager.instance.UnlockFairys(0);
        // With DEX 10, the first find falls between 6.9 and 7.2 s after unlocking.
        p.Do("wait 6.9");
        Assert.Equal(0, p.Fairy(0).slotCount);
        p.Do("wait 0.3", "enter Canvas/FriggHUD");
        Assert.Equal(1, p.Fairy(0).slotCount);
        Assert.Equal("1 / 5", p.Text("Canvas/FriggHUD/DetailTime/CountText"));
        Assert.False(p.Shown("Canvas/FriggHUD/FullText"));

        // 6.9 + 0.3 + 28.4 = 35.6 s, which is five finds of about 7.1 s each; at the limit of 5
        // the HUD shows it is full and farming stops.
        p.Do("wait 28.4");
        Assert.Equal(5, p.Fairy(0).slotCount);
        Assert.True(p.Shown("Canvas/FriggHUD/FullText"));
        Assert.False(FairyManager.instance.fairyFarmings[0].isFarming);
    }

    [Fact]
    public void Fairy_box_shows_found_items_and_hands_them_to_the_inventory()
    {
        using var p = new Play(testMode: true).Game();
        p.Fairy(0).DEX = 10;
        FairyManager.instance.UnlockFairys(0);
        // 35.6 s is the time of five finds, and in test mode F1 opens the box panel.
        p.Do("wait 35.6", "key F1");
        Assert.Equal(15, GameObject.Find("Canvas/FairyFarmingUI/FairyBox").transform.childCount);
        string box = p.Show();
        // Of the box's 15 child slots, exactly 5 show a count of 1.
        Assert.Equal(5, box.Split('\n').Count(l => l.StartsWith("Canvas/FairyFarmingUI/FairyBox/FairySlot/Count: 1")));

        // Taking the items moves all five into the inventory, empties the fairy's slots and
        // restarts farming, so a second take has nothing to give and plays Denied.
        p.Do("click Canvas/FairyFarmingUI/GetItemsButton");
        Assert.Equal(5, p.host.assets.items.Sum(i => i.ItemCount));
        Assert.Equal(0, p.Fairy(0).slotCount);
        Assert.Empty(p.Fairy(0).FindItems);
        Assert.True(FairyManager.instance.fairyFarmings[0].isFarming);
        Assert.Contains("[sfx] Denied", p.Do("click Canvas/FairyFarmingUI/GetItemsButton"));
    }

    [Fact]
    public void Inventory_packs_owned_items_and_moves_swaps_and_shows_details()
    {
        using var p = new Play().Game();
        p.Own(0, 2, 10, 1);
        p.Do("click CubeButton");
        ItemSlot Slot(int i) => GameObject.Find("Canvas/ItemInvenUI/Inventory/Slot" + i).GetComponent<ItemSlot>();
        // Item 0 lands in Slot0 and item 10 in Slot1.
        Assert.Same(p.Item(0), Slot(0).item);
        Assert.Same(p.Item(10), Slot(1).item);

        // Clicking a filled slot picks up its item and clicking another slot places it: onto an
        // empty slot it moves, and onto a filled one the two items swap.
        p.Do("click Canvas/ItemInvenUI/Inventory/Slot0", "click Canvas/ItemInvenUI/Inventory/Slot5");
        Assert.True(Slot(0).IsEmpty());
        Assert.Same(p.Item(0), Slot(5).item);
        p.Do("click Canvas/ItemInvenUI/Inventory/Slot5", "click Canvas/ItemInvenUI/Inventory/Slot1");
        Assert.Same(p.Item(0), Slot(1).item);
        Assert.Same(p.Item(10), Slot(5).item);

        p.Do("enter Canvas/ItemInvenUI/Inventory/Slot1");
        Assert.Equal(p.Item(0).ItemName, p.Text("Canvas/ItemDetail/NameText"));
        Assert.Equal("- 노말 -", p.Text("Canvas/ItemDetail/GradeText"));
        p.Do("exit Canvas/ItemInvenUI/Inventory/Slot1");
        Assert.False(p.Shown("Canvas/ItemDetail"));

        // A click outside the slots ends the drag, and the item stays where it was.
        p.Do("click Canvas/ItemInvenUI/Inventory/Slot1", "click Canvas/Background");
        Assert.False(ItemInventoryManager.instance.IsDragging());
        Assert.Same(p.Item(0), Slot(1).item);
    }

    [Fact]
    public void Cube_counts_pieces_of_the_picked_item_up_to_complete()
    {
        using var p = new Play().Game();
        FairyManager.instance.UnlockFairys(0);
        p.Own(1, 3);
        p.Do("click CubeButton", "click Canvas/CubeUI/SelectElementView/FriggButton", "click Canvas/CubeUI/CubeView/NormalButton");
        Assert.Equal("프리그의 결의", p.Text("Canvas/CubeUI/CubeView/Title"));
        Assert.Equal("0 / 3", p.Text("Canvas/CubeUI/CubeView/CubeSlots/Slot1/Count"));

        // Each pair of clicks moves one of the three owned copies from the inventory into the cube
        // slot, so the count runs from 0 / 3 to complete.
        for (int i = 0; i < 3; i++)
            p.Do("click Canvas/ItemInvenUI/Inventory/Slot0", "click Canvas/CubeUI/CubeView/CubeSlots/Slot1");
        Assert.Equal("complete", p.Text("Canvas/CubeUI/CubeView/CubeSlots/Slot1/Count"));
        Assert.Equal(3, p.Item(1).currentPieceCount);
        Assert.Equal(0, p.Item(1).ItemCount);
    }

    [Fact]
    public void Blessing_previews_a_stat_and_levels_it_up_for_gold()
    {
        using var p = new Play().Game();
        p.Do("click BlessingButton", "click Canvas/BlessingUI/NannaButton", "enter Canvas/BlessingUI/DEXButton");
        Assert.Equal("난나의 축복", p.Text("Canvas/BlessingUI/TitleText"));
        Assert.Equal("LV.0  →  LV.1", p.Text("Canvas/BlessingUI/LevelText"));
        Assert.Equal("비용 : 2000G", p.Text("Canvas/BlessingUI/CostText"));

        // Buying takes 2000 of the 100000 gold, leaving 98000, and the preview moves on to level 1
        // → 2 for 3000; after the pointer leaves, the bar is 60 wide at level 1 and the text shows
        // the sum.
        p.Do("click Canvas/BlessingUI/DEXButton");
        Assert.Equal("LV.1  →  LV.2", p.Text("Canvas/BlessingUI/LevelText"));
        Assert.Equal("비용 : 3000G", p.Text("Canvas/BlessingUI/CostText"));
        p.Do("exit Canvas/BlessingUI/DEXButton");
        Assert.Equal(1, p.Fairy(1).DEX);
        Assert.Equal(98000, GameManager.instance.gold);
        Assert.Equal(60f, GameObject.Find("Canvas/BlessingUI/DEXBar").GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal("SUM LV.1", p.Text("Canvas/BlessingUI/LevelText"));
    }

    [Fact]
    public void Random_shop_from_Himmel_sells_a_random_item_of_the_grade()
    {
        using var p = new Play().Game();
        // This walk reaches the NPC whose talk opens the random shop.
        p.Walk(1, -1);
        p.Talk();
        Assert.True(UIManager.instance.RandomShopUI.activeSelf);
        p.Do("enter Canvas/RandomShopUI/RareButton");
        Assert.Contains("정화하려면 7000 골드", p.Text("Canvas/RandomShopUI/InfoText"));

        p.Do("click Canvas/RandomShopUI/RareButton");
        // A rare draw costs 7000, so 100000 becomes 93000, and exactly one item, of rare grade, is
        // owned afterwards.
        Assert.Equal(93000, GameManager.instance.gold);
        ItemData bought = Assert.Single(p.host.assets.items, i => i.ItemCount > 0);
        Assert.Equal(ItemGrades.레어, bought.ItemGrade);
        Assert.Equal(bought.ItemName + "을(를) 획득했습니다!", p.Text("Canvas/RandomShopUI/GetText"));
        p.Do("wait 2");
        Assert.False(p.Shown("Canvas/RandomShopUI/GetItemSlot"));
    }

    [Fact]
    public void Santa_shop_sells_the_picked_count_for_gold()
    {
        using var p = new Play().Game();
        p.Own(20, 5);
        p.Do("click SantaButton", "click Canvas/ItemInvenUI/Inventory/Slot0", "click Canvas/SantaShopUI/SantaSlot");
        Assert.Equal("보유 수량 : 5개", p.Text("Canvas/SantaShopUI/SantaSlot/TotalText"));
        // Up 10 followed by down 1 shows 4, so the count stops at the 5 owned before stepping
        // down.
        p.Do("click Canvas/SantaShopUI/UpButton10", "click Canvas/SantaShopUI/DownButton1");
        Assert.Equal("4", p.Text("Canvas/SantaShopUI/SantaSlot/CountText"));

        p.Do("click Canvas/SantaShopUI/SellButton");
        // Selling 4 pays four times the item's price and leaves 1 of the 5.
        Assert.Equal(100000 + 4 * p.Item(20).ItemPrice, GameManager.instance.gold);
        Assert.Equal(1, p.Item(20).ItemCount);
    }

    [Fact]
    public void Talking_types_lines_advances_and_routes_choices()
    {
        using var p = new Play().Game();
        p.Walk(1, 0);
        Assert.Equal("대화하기", p.Text("Canvas/KeyboardUI/Text"));
        p.Do("talk", "talk");
        Assert.Equal("촌장", p.Text("Canvas/DialogueBox/NameText"));
        string first = "어서 오게, 젊은이. 이 마을에는 요정들이 살고 있다네.";
        // StartsWith takes the expected start first, so this checks that the shown text begins the
        // full line, and the next check that it is not the whole line yet; 0.3 s more finishes the
        // typing.
        Assert.StartsWith(p.Text("Canvas/DialogueBox/DialogueText"), first);
        Assert.NotEqual(first, p.Text("Canvas/DialogueBox/DialogueText"));
        p.Do("wait 0.3");
        Assert.Equal(first, p.Text("Canvas/DialogueBox/DialogueText"));
        p.Talk();
        Assert.Equal("요정들은 시간이 지나면 아이템을 찾아온다네.", p.Text("Canvas/DialogueBox/DialogueText"));
        // After this second line, one more talk closes the box.
        p.Do("talk");
        Assert.False(p.Shown("Canvas/DialogueBox"));

        p.Walk(-1, 0);
        Assert.False(p.Shown("Canvas/KeyboardUI"));
        p.Walk(-1, 0);
        p.Talk();
        Assert.Equal("다음에 온다", p.Text("Canvas/DialogueBox/NoButton/Text"));
        // Answering No gives the refusal line and leaves fairy 1 locked.
        p.Do("click Canvas/DialogueBox/NoButton", "wait 0.3");
        Assert.Equal("그래, 다음에 봐.", p.Text("Canvas/DialogueBox/DialogueText"));
        Assert.True(p.Fairy(1).Locked);
    }

    [Fact]
    public void Quests_give_the_tutorial_gold_and_unlock_Frigg()
    {
        using var p = new Play().Game();
        p.Walk(1, 0);
        // Four dialogues of three talks each, then one more talk that pays the reward: 100000 +
        // 100000000 = 100100000.
        for (int d = 0; d < 4; d++) { p.Talk(); p.Talk(); p.Talk(); }
        p.Talk();
        Assert.Equal(100100000, GameManager.instance.gold);
        p.Talk(); p.Talk();

        p.Walk(-1, 0);
        p.Walk(0, 1);
        p.Talk();
        // Saying Yes unlocks fairy 0 and starts her farming without changing the gold, and a later
        // talk opens the farming panel.
        p.Do("click Canvas/DialogueBox/YesButton", "wait 0.3");
        Assert.Equal("좋아, 이제부터 너를 위해 아이템을 찾아올게.", p.Text("Canvas/DialogueBox/DialogueText"));
        Assert.False(p.Fairy(0).Locked);
        Assert.True(FairyManager.instance.fairyFarmings[0].isFarming);
        Assert.Equal(100100000, GameManager.instance.gold);
        p.Do("talk");
        p.Talk();
        Assert.True(UIManager.instance.FairyFarmingUI.activeSelf);
    }

    [Fact]
    public void Walking_moves_the_player_unless_held_and_PlayerMovement_follows_the_axes()
    {
        using var p = new Play();
        // Before a mode is chosen the player is held, so the move leaves x at 0.
        p.Do("click StartButton", "wait 0.1", "move 1 0", "wait 0.5");
        GameObject player = GameObject.Find("Player");
        Assert.Equal(0f, player.transform.position.x);
        p.Do("click Canvas/SpeedModeUI/NormalButton", "move 0 1", "wait 0.5");
        // Half a second of upward input after choosing moves about 2.5, some 5 units a second.
        Assert.InRange(player.transform.position.y, 2.4f, 2.7f);

        GameObject body = new GameObject("Body");
        // PlayerMovement on a new object moves its Rigidbody2D from the same axes, and 1 s of left
        // input gives about -5.
        body.AddComponent<PlayerMovement>().rb = body.AddComponent<Rigidbody2D>();
        p.Do("move -1 0", "wait 1");
        Assert.InRange(body.transform.position.x, -5.1f, -4.9f);
    }

    [Fact]
    public void Escape_closes_the_open_panel_or_toggles_settings_and_test_keys_open_panels()
    {
        using var p = new Play(testMode: true).Game();
        // With no panel open, Escape toggles settings and holds the player while they are shown.
        p.Do("key Escape");
        Assert.True(UIManager.instance.SettingUI.activeSelf);
        Assert.True(GameManager.instance.StopPlayer);
        p.Do("key Escape");
        Assert.False(UIManager.instance.SettingUI.activeSelf);

        // In test mode E opens the cube panel and R the blessing panel, Escape closes the open
        // panel instead of opening settings, and F2 gives the box fairy 1.
        p.Do("key E");
        Assert.True(UIManager.instance.CubeUI.activeSelf);
        p.Do("key Escape");
        Assert.False(UIManager.instance.CubeUI.activeSelf);
        Assert.False(GameManager.instance.StopPlayer);
        p.Do("key R");
        Assert.True(UIManager.instance.BlessingUI.activeSelf);
        p.Do("key Escape", "key F2");
        Assert.False(UIManager.instance.BlessingUI.activeSelf);
        Assert.Same(p.Fairy(1), FairyBoxManager.instance.fairyData);

        // A second click on CubeButton closes it again, so the Escape that follows opens settings.
        p.Do("key Escape", "click CubeButton", "click CubeButton", "key Escape");
        Assert.False(UIManager.instance.CubeUI.activeSelf);
        Assert.True(UIManager.instance.SettingUI.activeSelf);
        // Toggling the two panels in turn leaves the player free, and Escape then leaves
        // BlessingUI closed and opens settings.
        p.Do("key Escape", "click CubeButton", "click BlessingButton", "click CubeButton", "click BlessingButton");
        Assert.False(GameManager.instance.StopPlayer);
        p.Do("key Escape");
        Assert.False(UIManager.instance.BlessingUI.activeSelf);
        Assert.True(UIManager.instance.SettingUI.activeSelf);
    }

    [Fact]
    public void Guide_steps_through_its_pages_and_closes()
    {
        using var p = new Play().Game();
        // The guide holds the player and shows pages 1 to 3 in turn; after the third Next it hides
        // its pages and its button and frees the player.
        p.Do("click GuideButton");
        Assert.True(p.Shown("Canvas/Guide/Pages/Page1"));
        Assert.True(GameManager.instance.StopPlayer);
        p.Do("click Canvas/Guide/NextButton");
        Assert.False(p.Shown("Canvas/Guide/Pages/Page1"));
        Assert.True(p.Shown("Canvas/Guide/Pages/Page2"));
        p.Do("click Canvas/Guide/NextButton");
        Assert.True(p.Shown("Canvas/Guide/Pages/Page3"));
        p.Do("click Canvas/Guide/NextButton");
        Assert.False(p.Shown("Canvas/Guide/Pages"));
        Assert.False(p.Shown("Canvas/Guide/NextButton"));
        Assert.False(GameManager.instance.StopPlayer);
    }

    [Fact]
    public void Actions_play_their_sounds()
    {
        using var p = new Play().Game();
        Assert.Contains("[sfx] Click", p.Do("click CubeButton"));
        // Each action prints its own sound line: Click, Gold, LevelUp, Denied for a sale with
        // nothing picked, Talk and Take.
        Assert.Contains("[sfx] Gold", p.Do("key G", "key L", "key E", "key S", "key U"));
        Assert.Contains("[sfx] LevelUp", p.Do("key Escape", "click BlessingButton", "click Canvas/BlessingUI/STRButton"));
        Assert.Contains("[sfx] Denied", p.Do("key Escape", "click SantaButton", "click Canvas/SantaShopUI/SellButton"));
        p.Do("key Escape");
        p.Walk(1, -1);
        string talk = p.Talk();
        Assert.Contains("[sfx] Talk", talk);
        Assert.Contains("[sfx] Take", p.Do("click Canvas/RandomShopUI/NormalButton"));
    }

    [Fact]
    public void DropdownSample_prints_both_values_or_asks_for_a_selection()
    {
        using var p = new Play();
        GameObject go = new GameObject("Dropdowns");
        TextMeshProUGUI text = go.AddComponent<TextMeshProUGUI>();
        TMP_Dropdown plain = go.AddComponent<TMP_Dropdown>();
        TMP_Dropdown withPlaceholder = go.AddComponent<TMP_Dropdown>();
        DropdownSample sample = go.AddComponent<DropdownSample>();
        Build.Set(sample, "text", text);
        Build.Set(sample, "dropdownWithoutPlaceholder", plain);
        Build.Set(sample, "dropdownWithPlaceholder", withPlaceholder);

        // A value of -1 on the placeholder dropdown means no choice and gives the error text,
        // while values 2 and 0 are both printed.
        withPlaceholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
        plain.value = 2;
        withPlaceholder.value = 0;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 0", text.text);
    }
}
