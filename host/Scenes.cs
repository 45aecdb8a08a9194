/*
 * Builds the TitleScene and GameScene object trees in code. Title makes a hidden fade and three
 * buttons that call TitleSceneManager. Game makes the manager objects, the player, a canvas with
 * every UI panel, the NPCs with their dialogue trees, and hidden prefab templates, assigning each
 * component's fields directly. Several button lambdas capture the locals ui, guide and inven
 * before they are assigned, so those buttons depend on Game running to the end. The same Assets
 * instance is reused on every load.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

/// <summary>
/// TitleScene과 GameScene을 코드로 만든다 (.unity 씬 파일 대신).
/// </summary>
public class Scenes
{
    readonly Assets assets;
    readonly bool testMode;

    public Scenes(Assets assets, bool testMode)
    {
        this.assets = assets;
        this.testMode = testMode;
    }

    public void Title()
    {
        GameObject root = Obj("TitleSceneManager");
        TitleSceneManager manager = root.AddComponent<TitleSceneManager>();

        // Fade starts inactive. DOTweenAnimation queues its tween in OnEnable, so enabling Fade
        // starts a one-second timer whose completion calls StartGame.
        GameObject fade = Obj("Fade", null, false);
        fade.AddComponent<Image>();
        manager.fade = fade.AddComponent<DOTweenAnimation>();
        manager.fade.duration = 1f;
        manager.fade.onComplete.AddListener(manager.StartGame);

        // StartButton calls StartGame directly, without waiting for the fade.
        Btn(null, "StartButton", manager.StartGame, "게임 시작 (F)");
        Btn(null, "DeleteButton", manager.DataAllDelete, "데이터 삭제");
        Btn(null, "QuitButton", manager.QuitGame, "게임 종료");
    }

    public void Game()
    {
        // Managers
        GameObject managers = Obj("Managers");
        GameManager gm = managers.AddComponent<GameManager>();
        gm.TestMode = testMode;
        managers.AddComponent<SaveDataManager>();
        ItemManager itemManager = managers.AddComponent<ItemManager>();
        itemManager.itemDatas = assets.items;
        FairyManager fairyManager = managers.AddComponent<FairyManager>();
        fairyManager.fairyDatas = assets.fairies;
        fairyManager.fairySprites = assets.fairySprites;
        fairyManager.fairyOverSprites = assets.fairyOverSprites;
        managers.AddComponent<FairyStatusSetting>();
        AudioManager audio = managers.AddComponent<AudioManager>();
        audio.sfxClips = assets.sfxClips;
        audio.sfxPlayer = managers.AddComponent<AudioSource>();
        QuestList quest = managers.AddComponent<QuestList>();
        DialogueManager dm = managers.AddComponent<DialogueManager>();
        quest.dm = dm;
        quest.gm = gm;
        // Each farming is a child of Managers named after its fairy. Index i is the same fairy in
        // fairyFarmings, assets.fairies and FairyTypes.
        fairyManager.fairyFarmings = new FairyFarming[3];
        for (int i = 0; i < 3; i++)
        {
            FairyFarming farming = Obj(assets.fairies[i].name, managers.transform).AddComponent<FairyFarming>();
            farming.fairyData = assets.fairies[i];
            fairyManager.fairyFarmings[i] = farming;
        }

        // Player
        GameObject player = Obj("Player");
        player.tag = "Player";
        player.AddComponent<Player>().speed = 5f;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();

        // Canvas
        GameObject canvas = Obj("Canvas");
        Transform c = canvas.transform;
        // The lambdas capture the variable ui itself, not its current null value. A click reaches
        // the UIManager assigned after all panels are built.
        UIManager ui = null;

        Text goldText = Txt(c, "GoldText");
        Btn(c, "CubeButton", () => ui.OnCubeUI());
        Btn(c, "BlessingButton", () => ui.OnBlessingUI());
        Btn(c, "SantaButton", () => ui.OnSantaShopUI());
        GuideLine guide = null;
        Btn(c, "GuideButton", () => guide.OnGuide(0));
        Btn(c, "SettingButton", () => ui.OnSetttingUI());
        ItemInventoryManager inven = null;
        // The Background button sends clicks to the inventory, and the same GameObject is also
        // given to UIManager.
        GameObject background = Btn(c, "Background", () => inven.ClickBackGround()).gameObject;

        // One cooldown HUD is made per farming, in fairy order.
        for (int i = 0; i < 3; i++) CooldownHUD(c, fairyManager.fairyFarmings[i]);

        // 모드 선택
        GameObject speedModeUI = Obj("SpeedModeUI", c, false);
        TestModeSelect modeSelect = speedModeUI.AddComponent<TestModeSelect>();
        modeSelect.InfoText = Txt(speedModeUI.transform, "InfoText", "모드를 선택하세요.");
        Hover(Btn(speedModeUI.transform, "NormalButton", modeSelect.CommonModebtn, "일반 모드").gameObject, modeSelect.OnCommonMode, null);
        Hover(Btn(speedModeUI.transform, "SpeedButton", modeSelect.SpeedModebtn, "스피드 모드").gameObject, modeSelect.OnSpeedMode, null);

        // 설정
        GameObject settingUI = Obj("SettingUI", c);
        Btn(settingUI.transform, "QuitButton", gm.QuitGame, "저장 후 종료");
        Btn(settingUI.transform, "ResetButton", gm.ResetAllData, "데이터 초기화");
        Btn(settingUI.transform, "TitleButton", gm.TitleScene, "타이틀로");

        // 인벤토리
        GameObject itemInvenUI = Obj("ItemInvenUI", c);
        inven = itemInvenUI.AddComponent<ItemInventoryManager>();
        inven.inventory = Obj("Inventory", itemInvenUI.transform);
        // One inventory slot is made per item in items.tsv, named Slot0 up to Slot(n-1) under
        // Inventory.
        for (int i = 0; i < assets.items.Count; i++) Slot(inven.inventory.transform, "Slot" + i);
        inven.draggingItem = Img(itemInvenUI.transform, "DraggingItem").gameObject;

        GameObject itemDetail = Obj("ItemDetail", c);
        inven.itemDetail = itemDetail;
        Img(itemDetail.transform, "Frame");
        Img(itemDetail.transform, "SlotImage");
        Img(itemDetail.transform, "ItemImage");
        Txt(itemDetail.transform, "NameText");
        Txt(itemDetail.transform, "GradeText");
        Txt(itemDetail.transform, "DescriptionText");
        Txt(itemDetail.transform, "PriceText");

        // 큐브
        GameObject cubeUI = Obj("CubeUI", c);
        CubeManager cube = cubeUI.AddComponent<CubeManager>();
        Transform select = Obj("SelectElementView", cubeUI.transform).transform;
        ElementButton(select, "FriggButton", FairyTypes.Frigg, cube.FriggView);
        ElementButton(select, "NannaButton", FairyTypes.Nanna, cube.NannaView);
        ElementButton(select, "NjordButton", FairyTypes.Njord, cube.NjordView);
        cube.cubeViewUi = Obj("CubeView", cubeUI.transform, false); // 큐브를 열 때처럼 숨겨진 채로 시작
        Transform view = cube.cubeViewUi.transform;
        cube.elementText = Txt(view, "Title");
        cube.elementText.gameObject.AddComponent<Outline>();
        cube.elementText.gameObject.AddComponent<Outline>();
        cube.elementImage = Img(view, "Element");
        // The sprites are listed in FairyTypes order: Frigg, Nanna, Njord.
        cube.elementSprites = new[] { Assets.Sprite("FriggElement"), Assets.Sprite("NannaElement"), Assets.Sprite("NjordElement") };
        Btn(view, "NormalButton", cube.NormalView, "노말");
        Btn(view, "RareButton", cube.RareView, "레어");
        Btn(view, "EpicButton", cube.EpicView, "에픽");
        Btn(view, "UniqueButton", cube.UniqueView, "유니크");
        Btn(view, "LegendaryButton", cube.LegendaryView, "레전더리");
        cube.cubeSlots = Obj("CubeSlots", view);
        for (int i = 0; i < 5; i++)
        {
            GameObject slot = Obj("Slot" + i, cube.cubeSlots.transform);
            Img(slot.transform, "Background");
            Img(slot.transform, "Item");
            Txt(slot.transform, "Count");
            // The cube slots copy the child layout from Build.Slot, but their clicks go to
            // CubeSlot and they have no hover trigger.
            slot.AddComponent<Button>().onClick.AddListener(slot.AddComponent<CubeSlot>().ClickCubeSlot);
        }

        // 정령 보관함
        GameObject fairyFarmingUI = Obj("FairyFarmingUI", c);
        FairyBoxManager box = fairyFarmingUI.AddComponent<FairyBoxManager>();
        box.fairyBox = Obj("FairyBox", fairyFarmingUI.transform);
        Btn(fairyFarmingUI.transform, "GetItemsButton", box.GetFairyItemsButton, "아이템 받기");

        // 축복
        GameObject blessingUI = Obj("BlessingUI", c);
        BlessingManager blessing = blessingUI.AddComponent<BlessingManager>();
        Transform b = blessingUI.transform;
        blessing.fairyData = assets.fairies;
        blessing.bg_Image = Img(b, "Background");
        blessing.TitleText = Txt(b, "TitleText");
        blessing.InfoText = Txt(b, "InfoText");
        blessing.LevelText = Txt(b, "LevelText");
        blessing.BeforeText = Txt(b, "BeforeText");
        blessing.AfterText = Txt(b, "AfterText");
        blessing.CostText = Txt(b, "CostText");
        string[] stats = { "STR", "DEX", "INT", "LUK" };
        blessing.fillBars = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The bars are built with the GameObject constructor, bypassing Obj, so that each one
            // carries a RectTransform.
            blessing.fillBars[i] = new GameObject(stats[i] + "Bar", typeof(RectTransform));
            blessing.fillBars[i].transform.SetParent(b);
        }
        for (int i = 0; i < 3; i++)
        {
            FairyData fairy = assets.fairies[i];
            // fairy is declared inside the loop body, so each button captures its own FairyData
            // instead of the last one.
            Btn(b, fairy.name + "Button", () => blessing.SetFairyBlessing(fairy));
        }
        for (int i = 0; i < 4; i++)
        {
            // A copy is needed because the lambdas run after the loop ends. If they captured i,
            // every button would pass 4.
            int stat = i;
            Hover(Btn(b, stats[i] + "Button", () => blessing.LevelUpStatButton(stat), stats[i]).gameObject,
                () => { blessing.SetInfoText(stat); blessing.SetLevelUpText(stat); }, () => blessing.SetLevelUpText(4));
        }

        // 랜덤 상점
        GameObject randomShopUI = Obj("RandomShopUI", c);
        RandomShopManager shop = randomShopUI.AddComponent<RandomShopManager>();
        shop.infoText = Txt(randomShopUI.transform, "InfoText");
        shop.getItemSlot = Slot(randomShopUI.transform, "GetItemSlot");
        shop.getText = Txt(randomShopUI.transform, "GetText");
        string[] grades = { "NormalButton", "RareButton", "EpicButton", "UniqueButton", "LegendaryButton" };
        for (int i = 0; i < 5; i++)
        {
            // grade is copied for the same reason as stat above. Each label is the ItemGrades name
            // for that index.
            int grade = i;
            Hover(Btn(randomShopUI.transform, grades[i], () => shop.GetRandomItem(grade), ((ItemGrades)i).ToString()).gameObject,
                () => shop.InfoTextSet(grade), shop.InfoTextExit);
        }

        // 산타 상점
        GameObject santaShopUI = Obj("SantaShopUI", c);
        GameObject santaObj = Obj("SantaSlot", santaShopUI.transform);
        Img(santaObj.transform, "Frame");
        Img(santaObj.transform, "Item");
        Txt(santaObj.transform, "CountText");
        Txt(santaObj.transform, "TotalText");
        Txt(santaObj.transform, "TotalGoldText");
        SantaSlot santa = santaObj.AddComponent<SantaSlot>();
        santaObj.AddComponent<Button>().onClick.AddListener(santa.ClickCubeSlot);
        Btn(santaShopUI.transform, "UpButton1", () => santa.UpBtn(1), "+1");
        Btn(santaShopUI.transform, "UpButton10", () => santa.UpBtn(10), "+10");
        // The MAX and MIN buttons pass 0 rather than a step size.
        Btn(santaShopUI.transform, "UpButtonAll", () => santa.UpBtn(0), "MAX");
        Btn(santaShopUI.transform, "DownButton1", () => santa.DownBtn(1), "-1");
        Btn(santaShopUI.transform, "DownButton10", () => santa.DownBtn(10), "-10");
        Btn(santaShopUI.transform, "DownButtonAll", () => santa.DownBtn(0), "MIN");
        Btn(santaShopUI.transform, "SellButton", santa.SellItemBtn, "판매");

        // 대화창
        GameObject dialogueBox = Obj("DialogueBox", c);
        dm.dialogueBox = dialogueBox;
        // dialogueText is a non-public serialized field, so it is set by reflection. Renaming that
        // field makes building the scene throw.
        Build.Set(dm, "dialogueText", Txt(dialogueBox.transform, "DialogueText"));
        Txt(dialogueBox.transform, "NameText");
        Img(dialogueBox.transform, "Sprite");
        // The Yes and No buttons have no listener. Their empty label still creates a Text child,
        // which show skips.
        Btn(dialogueBox.transform, "YesButton", null, "");
        Btn(dialogueBox.transform, "NoButton", null, "");
        Img(dialogueBox.transform, "NextIcon");
        dm.KeyboardUI = Obj("KeyboardUI", c, false);
        Txt(dm.KeyboardUI.transform, "Text", "대화하기");

        // 가이드
        GameObject guideObj = Obj("Guide", c);
        guide = guideObj.AddComponent<GuideLine>();
        // The pages start hidden, and the three text pages make up the single guide entry.
        // NextButton is hidden just after it is created.
        GameObject pages = Obj("Pages", guideObj.transform, false);
        string[] guideTexts =
        {
            "요정은 시간이 지나면 아이템을 찾아옵니다. 요정에게 말을 걸어 아이템을 받으세요.",
            "받은 아이템을 큐브에 등록하거나 산타 상점에서 골드로 바꾸세요.",
            "골드로 요정을 축복하면 더 많은 아이템을 더 빨리 찾아옵니다."
        };
        GameObject[] pageObjs = new GameObject[3];
        for (int i = 0; i < 3; i++) pageObjs[i] = Txt(pages.transform, "Page" + (i + 1), guideTexts[i]).gameObject;
        guide.guidePages = new[] { new GuidePage { name = "기본", guide = pages, page = pageObjs } };
        guide.nextBtn = Btn(guideObj.transform, "NextButton", guide.NextBtn, "다음").gameObject;
        guide.nextBtn.SetActive(false);

        // 패널이 모두 만들어진 뒤에 UIManager를 붙인다
        ui = canvas.AddComponent<UIManager>();
        ui.GoldText = goldText;
        ui.Background = background;
        ui.SettingUI = settingUI;
        ui.SpeedModeUI = speedModeUI;
        ui.CubeUI = cubeUI;
        ui.FairyFarmingUI = fairyFarmingUI;
        ui.ItemInvenUI = itemInvenUI;
        ui.BlessingUI = blessingUI;
        ui.RandomShopUI = randomShopUI;
        ui.SantaShopUI = santaShopUI;
        ui.ItemDetail = itemDetail;

        // NPC
        GameObject npcs = Obj("NPC");
        // Each NPC sits at a fixed position around the origin. The tutorial NPC is stored on
        // QuestList, and its dialogues call back into quest.
        quest.TutoDialog = Npc(npcs.transform, "Tutorial", "촌장", new Vector3(3, 0, 0));
        quest.TutoDialog.dialogues = TutorialDialogues(quest.TutoDialog, quest);
        npc frigg = Npc(npcs.transform, "Frigg", "프리그", new Vector3(0, 3, 0));
        frigg.dialogues = FairyDialogues(frigg, 0, quest.UnLockFrigg, 5, 6, fairyManager, ui, gm,
            "나는 대지의 요정 프리그. 1억 골드만큼의 신뢰를 보여 준다면 너를 돕겠다.",
            "신뢰가 부족하군. 1억 골드를 모아 다시 오너라.", "그렇다면 어쩔 수 없지.");
        npc nanna = Npc(npcs.transform, "Nanna", "난나", new Vector3(-3, 0, 0));
        nanna.dialogues = FairyDialogues(nanna, 1, quest.UnLockNanna, 3, 6, fairyManager, ui, gm,
            "나는 숲의 요정 난나. 2만 골드를 주면 너를 도와줄게.",
            "골드가 부족하잖아? 2만 골드를 가지고 와.", "그래, 다음에 봐.");
        npc njord = Npc(npcs.transform, "Njord", "요르드", new Vector3(0, -3, 0));
        njord.dialogues = FairyDialogues(njord, 2, quest.UnLockNjord, 4, 5, fairyManager, ui, gm,
            "나는 바다의 요정 요르드. 5만 골드 이상을 가진 자만 믿는다.",
            "5만 골드도 없는 자는 믿을 수 없다.", "다음에 오너라.");
        npc himmel = Npc(npcs.transform, "Himmel", "힘멜", new Vector3(3, -3, 0));
        // Himmel has one single-line dialogue, and starting that line opens the random shop.
        himmel.dialogues = new[] { Talk(new[] { "어이! 여신의 아이템을 정화해 보겠나?" }, new[] { -1 }, new UnityAction[] { () => ui.OnRandomShopUI() }) };

        // 프리팹
        GameObject prefabs = Obj("Prefabs", null, false);
        // Prefabs is an inactive root, so the templates under it stay hidden. FairySlot is built
        // by Slot and so keeps the item-slot click and hover wiring.
        box.FairySlot = Slot(prefabs.transform, "FairySlot").gameObject;
        box.LockSlot = Obj("LockSlot", prefabs.transform);
        Img(box.LockSlot.transform, "Lock");
    }

    static void CooldownHUD(Transform parent, FairyFarming farming)
    {
        // The HUD is named after the fairy, for example "FriggHUD". Its DetailTime child starts
        // hidden.
        GameObject hud = Obj(farming.fairyData.name + "HUD", parent);
        Img(hud.transform, "Icon");
        Img(hud.transform, "CooldownImage");
        Txt(hud.transform, "FullText", "가득 참");
        GameObject detail = Obj("DetailTime", hud.transform, false);
        Txt(detail.transform, "TimeText");
        Txt(detail.transform, "CountText");
        hud.AddComponent<CooldownHUD>().fairy = farming;
    }

    static void ElementButton(Transform parent, string name, FairyTypes type, UnityAction onClick)
    {
        // The ElementButton component records which fairy type the button stands for.
        Btn(parent, name, onClick).gameObject.AddComponent<ElementButton>().fairyType = type;
    }

    static npc Npc(Transform parent, string objName, string npcName, Vector3 position)
    {
        GameObject go = Obj(objName, parent);
        go.tag = "NPC";
        go.transform.position = position;
        // NPCs are tagged "NPC" and given a collider. Their sprite is named after the object name.
        go.AddComponent<Collider2D>();
        npc n = go.AddComponent<npc>();
        n.NPC_name = npcName;
        n.NPC_sprite = Assets.Sprite(objName);
        return n;
    }

    /// <summary>대사 한 묶음. events[i]는 i번째 대사가 시작될 때 실행된다.</summary>
    static Dialogue Talk(string[] texts, int[] next, UnityAction[] events)
    {
        // Every text gets its own UnityEvent, even when events is shorter. With seven texts and
        // two actions, events 0 and 1 get listeners and events 2 to 6 stay empty. Null actions are
        // skipped.
        UnityEvent[] unityEvents = new UnityEvent[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            unityEvents[i] = new UnityEvent();
            if (i < events.Length && events[i] != null) unityEvents[i].AddListener(events[i]);
        }
        return new Dialogue { texts = texts, nextIndex = next, events = unityEvents };
    }

    static Dialogue[] TutorialDialogues(npc n, QuestList quest)
    {
        string[][] lines =
        {
            new[] { "어서 오게, 젊은이. 이 마을에는 요정들이 살고 있다네.", "요정들은 시간이 지나면 아이템을 찾아온다네." },
            new[] { "요정에게 말을 걸면 찾아온 아이템을 받을 수 있지.", "받은 아이템은 큐브에 등록하게." },
            new[] { "필요 없는 아이템은 산타 상점에서 팔 수 있다네.", "힘멜에게서는 아이템을 정화해 얻을 수 있지." },
            new[] { "요정을 깨우려면 골드가 필요하다네.", "내가 조금 도와주지." },
            new[] { "자, 이것을 받게. 1억 골드일세.", "이 골드로 프리그의 신뢰를 얻어 보게." },
            new[] { "요정을 축복하면 능력이 오른다네.", "큐브를 완성하면 다시 찾아오게." },
            new[] { "큐브는 잘 되어 가나?", "" },
            new[] { "자네 덕분에 요정들의 큐브가 완성되었네.", "정말 고맙네." },
        };
        Dialogue[] d = new Dialogue[lines.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            // 4번 대화는 골드를 주고, 6번 대화는 큐브 진행을 알려 주며 완성되면 7번(엔딩)으로 넘긴다.
            int nextDialogue = i + 1;
            UnityAction first = i == 4 ? quest.Tutorial4 : i == 6 ? quest.SetTutoEnding : null;
            // Dialogues 0 to 5 move the NPC on to the next dialogue when their second line starts,
            // so 5 leads to 6. Dialogues 6 and 7 leave the index unchanged.
            UnityAction last = i < 6 ? () => n.SetIndex(nextDialogue) : null;
            d[i] = Talk(lines[i], new[] { 1, -1 }, new[] { first, last });
        }
        return d;
    }

    /// <summary>
    /// 정령 해금 대화. 0번 대사의 선택지가 1번(성공), fail번(골드 부족), refuse번(거절)으로 보낸다.
    /// 성공하면 정령을 해금하고 npc를 1번 대화(보관함 열기)로 넘긴다.
    /// </summary>
    Dialogue[] FairyDialogues(npc n, int fairy, UnityAction unlock, int fail, int refuse, FairyManager fm, UIManager ui, GameManager gm,
        string ask, string failText, string refuseText)
    {
        FairyData data = assets.fairies[fairy];
        // The arrays are sized by refuse, the largest index used. fail and refuse must be greater
        // than 1 and different from each other, or they would overwrite the success line or each
        // other.
        string[] texts = new string[refuse + 1];
        int[] next = new int[refuse + 1];
        // Unfilled lines read "..." and all next values are -1.
        for (int i = 0; i <= refuse; i++) { texts[i] = "..."; next[i] = -1; }
        texts[0] = ask;
        texts[1] = "좋아, 이제부터 너를 위해 아이템을 찾아올게.";
        texts[fail] = failText;
        texts[refuse] = refuseText;
        Dialogue[] d = new Dialogue[2];
        UnityAction success = () =>
        {
            if (fairy == 1) gm.PayGold(20000);
            fm.UnlockFairys(fairy);
            n.SetIndex(1);
        };
        d[0] = Talk(texts, next, new[] { unlock, success });
        // The follow-up dialogue opens the fairy inventory for this fairy's data on its only line.
        d[1] = Talk(new[] { "찾아온 아이템을 확인해 봐." }, new[] { -1 }, new UnityAction[] { () => ui.OnFairyInvenUI(data) });
        return d;
    }
}
