/*
 * Each fact builds a fresh Play, so it has its own PlayerPrefs file, which is deleted when the
 * using scope ends. It drives the game through host commands and then checks the manager
 * singletons, the asset data, the UI texts and the prefs file. Some tests set fields such as gold,
 * fairy stats or item counts directly to reach a branch quickly. The tests read shared static
 * instances, so they rely on the assembly setting in Play.cs that turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Status_tables_follow_the_level_and_fall_back_outside_it()
    {
        // Normal mode is chosen here because the DEX table depends on the mode, and it is switched
        // to speed mode further down.
        using var p = new Play().Game(speed: false);
        FairyStatusSetting fss = FairyStatusSetting.instance;
        Assert.Equal(5, fss.STR(0));
        Assert.Equal(15, fss.STR(10));
        Assert.Equal(1800f, fss.DEX(0));
        Assert.Equal(600f, fss.DEX(10));
        // Level 12 is past the table, and DEX returns 18000 there.
        Assert.Equal(18000f, fss.DEX(12));
        // Flipping SpeedMode without a restart changes the DEX results, so DEX reads the flag at
        // each call.
        GameManager.instance.SpeedMode = true;
        Assert.Equal(180f, fss.DEX(0));
        Assert.Equal(7f, fss.DEX(10));
        Assert.Equal(2f, fss.DEX(11));
        for (int level = 0; level <= 10; level++)
        {
            // For every level from 0 to 10, the entries of the INT and LUK rows add up to 1, to
            // three decimal places.
            Assert.Equal(1f, fss.INT(level).Sum(), 3);
            Assert.Equal(1f, fss.LUK(level).Sum(), 3);
        }
        // Assert.Same shows that out-of-range levels return the array of an edge level itself: 11
        // gets the level-10 row and -1 gets the level-9 row.
        Assert.Same(fss.INT(10), fss.INT(11));
        Assert.Same(fss.LUK(9), fss.LUK(-1));
        Assert.Equal(10000, fss.CostSTR(11));
        Assert.Equal(999999, fss.CostDEX(10));
    }

    [Fact]
    public void Normal_mode_needs_fewer_pieces_for_higher_grades_and_gives_no_gold()
    {
        using var p = new Play().Game(speed: false);
        Assert.Equal(0, GameManager.instance.gold);
        // The array is indexed by the grade cast to int, so grade 0 needs 50 pieces and grade 4
        // needs 5.
        int[] required = { 50, 30, 20, 10, 5 };
        Assert.All(p.host.assets.items, i => Assert.Equal(required[(int)i.ItemGrade], i.requiredPieceCount));
    }

    [Fact]
    public void Gold_caps_at_nine_digits_clamps_at_zero_and_the_code_keeps_its_order()
    {
        using var p = new Play().Game();
        // Speed mode starts with 100000 gold, as the refusal test also shows, so L-E-S-U on its
        // own adds nothing.
        p.Do("key L", "key E", "key S", "key U");
        Assert.Equal(100000, GameManager.instance.gold);
        // Starting with G raises gold by exactly 200000, even with the extra trailing U.
        p.Do("key G", "key L", "key E", "key S", "key U", "key U");
        Assert.Equal(300000, GameManager.instance.gold);
        // GetGold stops at 999999999, and PayGold for more than is held leaves 0 rather than a
        // negative amount.
        GameManager.instance.GetGold(999999999);
        Assert.Equal(999999999, GameManager.instance.gold);
        GameManager.instance.PayGold(1000000000);
        Assert.Equal(0, GameManager.instance.gold);
    }

    [Fact]
    public void Refusals_leave_gold_stats_items_and_pieces_as_they_were()
    {
        using var p = new Play().Game();
        // STR is at its top level, and the next DEX level costs more than the 100000 gold held, so
        // both clicks are refused.
        p.Fairy(0).STR = 10;
        p.Fairy(0).DEX = 9;
        p.Do("click BlessingButton", "click Canvas/BlessingUI/FriggButton");
        string said = p.Do("click Canvas/BlessingUI/STRButton", "click Canvas/BlessingUI/DEXButton");
        // The number of pieces from Split, minus one, is the number of "Denied" cues.
        Assert.Equal(2, said.Split("[sfx] Denied").Length - 1);
        Assert.Equal("골드가 부족합니다!", p.Text("Canvas/BlessingUI/InfoText"));
        Assert.Equal((10, 9, 100000), (p.Fairy(0).STR, p.Fairy(0).DEX, GameManager.instance.gold));
        // Hovering over the STR button at its top level shows LV.MAX instead of a level number.
        p.Do("enter Canvas/BlessingUI/STRButton");
        Assert.Equal("LV.MAX", p.Text("Canvas/BlessingUI/LevelText"));
        p.Do("key Escape");

        UIManager.instance.OnRandomShopUI();
        p.Do("click Canvas/RandomShopUI/LegendaryButton");
        Assert.Contains("정화 비용이 부족", p.Text("Canvas/RandomShopUI/InfoText"));
        Assert.All(p.host.assets.items, i => Assert.Equal(0, i.ItemCount));
        p.Do("key Escape");

        // With one copy of item 2, the drop onto the cube slot is refused: the count stays 1 and
        // item 0 gains no piece.
        FairyManager.instance.UnlockFairys(0);
        p.Own(2, 1);
        p.Do("click CubeButton", "click Canvas/CubeUI/SelectElementView/FriggButton");
        p.Do("click Canvas/ItemInvenUI/Inventory/Slot0", "click Canvas/CubeUI/CubeView/CubeSlots/Slot0");
        Assert.Equal((1, 0), (p.Item(2).ItemCount, p.Item(0).currentPieceCount));
        // The refused drop leaves the item in hand, and while it is dragged the element buttons
        // answer with a message.
        Assert.True(ItemInventoryManager.instance.IsDragging());
        Assert.Contains("누를 수 없는 버튼", p.Do("click Canvas/CubeUI/SelectElementView/NannaButton"));
    }

    [Fact]
    public void Time_away_counts_whole_cycles_and_carries_the_remainder()
    {
        using var p = new Play().Game();
        FairyManager.instance.UnlockFairys(0);
        // Quitting writes the prefs file, which SetPref has to read before it can rewrite lines.
        p.Do("quit");
        p.SetPref("Frigg_RemainingTime", "float", "20");
        p.SetPref("QuitTime", "string", DateTime.Now.AddSeconds(-100).ToString("o"));
        p.Restart();
        p.Game();
        // 100 s away and 160 s of the 180 s cycle already run: one item, 80 s into the next cycle.
        Assert.Equal(1, p.Fairy(0).slotCount);
        // The lower bound allows for the time used by the restart and the 0.1 s wait in Game.
        Assert.InRange(FairyManager.instance.fairyFarmings[0].remainingTime, 99.5f, 100f);
    }

    [Fact]
    public void Reset_deletes_the_save_and_autosave_writes_every_180_seconds()
    {
        using var p = new Play().Game();
        // Nothing is written until the first autosave.
        Assert.False(File.Exists(p.prefs));
        p.Do("wait 180");
        Assert.Contains("SaveData\tint\t1", File.ReadAllText(p.prefs));
        // Reset empties the prefs file and quits, so the next start offers the mode choice again,
        // as on a first run.
        p.Do("key Escape", "click Canvas/SettingUI/ResetButton");
        Assert.True(p.host.Quitted);
        Assert.Equal("", File.ReadAllText(p.prefs));
        p.Restart();
        p.Do("click StartButton", "wait 0.1");
        Assert.True(UIManager.instance.SpeedModeUI.activeSelf);
    }

    [Fact]
    public void Inventory_clicks_on_an_empty_slot_or_back_on_the_source_change_nothing()
    {
        using var p = new Play().Game();
        p.Own(3, 1);
        // Only one item is owned, so slot 4 is empty and clicking it starts no drag.
        p.Do("click CubeButton", "click Canvas/ItemInvenUI/Inventory/Slot4");
        Assert.False(ItemInventoryManager.instance.IsDragging());
        // Clicking the source slot a second time cancels the drag, and the item stays where it
        // was.
        p.Do("click Canvas/ItemInvenUI/Inventory/Slot0", "click Canvas/ItemInvenUI/Inventory/Slot0");
        Assert.False(ItemInventoryManager.instance.IsDragging());
        Assert.Same(p.Item(3), GameObject.Find("Canvas/ItemInvenUI/Inventory/Slot0").GetComponent<ItemSlot>().item);
    }

    [Fact]
    public void Santa_count_stays_between_one_and_the_owned_amount_and_reopening_clears_it()
    {
        using var p = new Play().Game();
        p.Own(30, 12);
        p.Do("click SantaButton", "click Canvas/ItemInvenUI/Inventory/Slot0", "click Canvas/SantaShopUI/SantaSlot");
        string Count() => p.Text("Canvas/SantaShopUI/SantaSlot/CountText");
        // Up-all and then +1 stays at the owned 12, and down-all and then -10 stays at 1.
        p.Do("click Canvas/SantaShopUI/UpButtonAll", "click Canvas/SantaShopUI/UpButton1");
        Assert.Equal("12", Count());
        p.Do("click Canvas/SantaShopUI/DownButtonAll", "click Canvas/SantaShopUI/DownButton10");
        Assert.Equal("1", Count());
        // 1 plus 10 gives 11, and the total is 11 times the item price.
        p.Do("click Canvas/SantaShopUI/UpButton10");
        Assert.Equal((11 * p.Item(30).ItemPrice).ToString(), p.Text("Canvas/SantaShopUI/SantaSlot/TotalGoldText"));

        // Reopening the shop clears the chosen slot, so selling is refused and all 12 items are
        // kept.
        p.Do("key Escape", "click SantaButton");
        Assert.Equal("보유 수량 : 0개", p.Text("Canvas/SantaShopUI/SantaSlot/TotalText"));
        Assert.Contains("[sfx] Denied", p.Do("click Canvas/SantaShopUI/SellButton"));
        Assert.Equal(12, p.Item(30).ItemCount);
    }

    [Fact]
    public void A_choice_locks_the_talk_until_answered_and_the_last_line_ends_it()
    {
        using var p = new Play().Game();
        p.Walk(0, 1);
        p.Talk();
        string ask = p.Text("Canvas/DialogueBox/DialogueText");
        // While the Yes/No choice is shown, talking does not move the dialogue on.
        p.Talk();
        Assert.Equal(ask, p.Text("Canvas/DialogueBox/DialogueText"));
        Assert.True(p.Shown("Canvas/DialogueBox/YesButton"));

        p.Do("click Canvas/DialogueBox/YesButton", "wait 0.3");
        Assert.Equal("신뢰가 부족하군. 1억 골드를 모아 다시 오너라.", p.Text("Canvas/DialogueBox/DialogueText"));
        Assert.True(p.Fairy(0).Locked);
        // This talk ends the dialogue: the box closes and the player can move again.
        p.Do("talk");
        Assert.False(p.Shown("Canvas/DialogueBox"));
        Assert.False(GameManager.instance.StopPlayer);
        Assert.False(DialogueManager.instance.isTalking);
    }

    [Fact]
    public void Nanna_wants_and_takes_20000_gold_and_Njord_wants_50000()
    {
        using var p = new Play().Game();
        // This leaves 10000 gold, below Nanna's 20000. After 90000 comes back, accepting leaves
        // 80000 and her dialogue index moves to 1.
        GameManager.instance.PayGold(90000);
        p.Walk(-1, 0);
        p.Talk();
        p.Do("click Canvas/DialogueBox/YesButton", "wait 0.3");
        Assert.Equal("골드가 부족하잖아? 2만 골드를 가지고 와.", p.Text("Canvas/DialogueBox/DialogueText"));
        p.Do("talk");
        GameManager.instance.GetGold(90000);
        p.Talk();
        p.Do("click Canvas/DialogueBox/YesButton", "wait 0.3", "talk");
        Assert.Equal(80000, GameManager.instance.gold);
        Assert.False(p.Fairy(1).Locked);
        Assert.Equal(1, GameObject.Find("NPC/Nanna").GetComponent<npc>().dialogueIndex);

        // 80000 minus 40000 is below Njord's 50000. With 10000 more he accepts, and the gold stays
        // at 50000 because nothing is taken.
        GameManager.instance.PayGold(40000);
        p.Walk(1, 0);
        p.Walk(0, -1);
        p.Talk();
        p.Do("click Canvas/DialogueBox/YesButton", "wait 0.3");
        Assert.Equal("5만 골드도 없는 자는 믿을 수 없다.", p.Text("Canvas/DialogueBox/DialogueText"));
        Assert.True(p.Fairy(2).Locked);
        p.Do("talk");
        GameManager.instance.GetGold(10000);
        p.Talk();
        p.Do("click Canvas/DialogueBox/YesButton", "wait 0.3");
        Assert.False(p.Fairy(2).Locked);
        Assert.Equal(50000, GameManager.instance.gold);
    }

    [Fact]
    public void Tutorial_ending_reports_progress_until_the_cube_is_complete()
    {
        using var p = new Play().Game();
        npc tutorial = GameObject.Find("NPC/Tutorial").GetComponent<npc>();
        // Index 6 jumps to the ending lines, and the index stays at 6 until every item has reached
        // its required piece count.
        tutorial.SetIndex(6);
        p.Walk(1, 0);
        p.Talk(); p.Talk();
        Assert.Equal("지금까지 자네는 큐브에 0개의 아이템을 등록했다네,\n 225개 까지 좀만 힘내주게나.", p.Text("Canvas/DialogueBox/DialogueText"));
        p.Do("talk");
        Assert.Equal(6, tutorial.dialogueIndex);

        foreach (ItemData item in p.host.assets.items) item.currentPieceCount = item.requiredPieceCount;
        p.Talk(); p.Talk();
        Assert.Equal("자네.. 큐브를 완성했군, 정말 고맙네.", p.Text("Canvas/DialogueBox/DialogueText"));
        Assert.Equal(7, tutorial.dialogueIndex);
    }

    [Fact]
    public void Escape_closes_the_shops_and_the_fairy_box_and_ends_their_talk()
    {
        using var p = new Play().Game();
        // Escape closes the random shop and its dialogue together and leaves no current UI.
        p.Walk(1, -1);
        p.Talk();
        p.Do("key Escape");
        Assert.False(UIManager.instance.RandomShopUI.activeSelf);
        Assert.False(p.Shown("Canvas/DialogueBox"));
        Assert.Null(UIManager.instance.CurrentUI);

        FairyManager.instance.UnlockFairys(0);
        UIManager.instance.OnFairyInvenUI(p.Fairy(0));
        // Closing the fairy window also removes every child of the fairy box.
        p.Do("key Escape");
        Assert.False(UIManager.instance.FairyFarmingUI.activeSelf);
        Assert.Equal(0, FairyBoxManager.instance.fairyBox.transform.childCount);

        // Escape from the Santa shop closes both the shop and the item inventory and lets the
        // player move again.
        p.Do("click SantaButton", "key Escape");
        Assert.False(UIManager.instance.SantaShopUI.activeSelf);
        Assert.False(UIManager.instance.ItemInvenUI.activeSelf);
        Assert.False(GameManager.instance.StopPlayer);
    }
}
