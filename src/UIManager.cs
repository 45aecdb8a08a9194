/*
 * Opens and closes the game's panels and shows the gold count. Each On… method toggles its panel,
 * flips the shared Background with OnEtc, and for the cube, blessing, Santa shop and settings
 * panels sets or clears the game manager's StopPlayer and StopTalk flags. CurrentUI records the
 * last opened panel, so Escape can close it through the same toggle; with none recorded, Escape
 * toggles the settings panel. In test mode, letter and function keys open panels directly.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public GameObject CurrentUI;

    FairyData currentFairyBox = null;

    [Header("UI")]
    public GameObject SettingUI;
    public GameObject SpeedModeUI;
    public GameObject CubeUI;
    public GameObject FairyFarmingUI;
    public GameObject ItemInvenUI;
    public GameObject BlessingUI;
    public GameObject RandomShopUI;
    public GameObject SantaShopUI;

    [Header("etc")]
    public GameObject Background;
    public GameObject ItemDetail;

    [Header("HUD")]
    public Text GoldText;
    private void Awake()
    {
        instance = this;

        // Panels saved inactive in the scene never run Awake; switching each on here lets their
        // components set themselves up before Start hides them again.
        CubeUI.SetActive(true);
        FairyFarmingUI.SetActive(true);
        ItemInvenUI.SetActive(true);
        BlessingUI.SetActive(true);
        RandomShopUI.SetActive(true);
        SantaShopUI.SetActive(true);
        SettingUI.SetActive(true);
    }

    private void Start()
    {
        // Everything, background and item detail included, is hidden here, so all panels begin
        // closed and OnEtc's toggle starts from off.
        CubeUI.SetActive(false);
        FairyFarmingUI.SetActive(false);
        ItemInvenUI.SetActive(false);
        BlessingUI.SetActive(false);
        Background.SetActive(false);
        RandomShopUI.SetActive(false);
        ItemDetail.SetActive(false);
        SantaShopUI.SetActive(false);
        SettingUI.SetActive(false);
    }
    private void Update()
    {
        // N0 adds group separators with no decimals, e.g. 1234567 shows as 1,234,567 under an
        // English culture.
        GoldText.text = GameManager.instance.displayGold.ToString("N0");

        // These shortcuts work only while the game manager's TestMode is set; F1 to F3 open the
        // fairy panel for the first three blessing fairies.
        if(GameManager.instance.TestMode)
        {
            if(Input.GetKeyDown(KeyCode.E))
            {
                OnCubeUI();
            }
            if(Input.GetKeyDown(KeyCode.R))
            {
                OnBlessingUI();
            }
            if(Input.GetKeyDown(KeyCode.F1))
            {
                OnFairyInvenUI(BlessingManager.instance.fairyData[0]);
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                OnFairyInvenUI(BlessingManager.instance.fairyData[1]);
            }
            if (Input.GetKeyDown(KeyCode.F3))
            {
                OnFairyInvenUI(BlessingManager.instance.fairyData[2]);
            }
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ESC();
        }
    }

    public void ESC()
    {
        if(CurrentUI != null)
        {
            // Calling the panel's own toggle while it is open closes it and runs its cleanup, such
            // as hiding the background and releasing the flags.
            if(CurrentUI == CubeUI)
            {
                OnCubeUI();
            }
            else if(CurrentUI == FairyFarmingUI)
            {
                // The stored fairy is passed because closing ignores the argument; only an open
                // call uses it.
                OnFairyInvenUI(currentFairyBox);
            }
            else if(CurrentUI == BlessingUI)
            {
                OnBlessingUI();
            }
            else if(CurrentUI == RandomShopUI)
            {
                OnRandomShopUI();
            }
            else if(CurrentUI == SantaShopUI)
            {
                OnSantaShopUI();
            }
            CurrentUI = null;
        }
        else
        {
            // Settings never becomes CurrentUI, so a second Escape closes it through the same
            // toggle.
            OnSetttingUI();
        }
    }

    public void OnCubeUI()
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        OnEtc();

        if (CubeUI.activeSelf)
        {
            // Closing also hides the inventory and item detail shown beside the cube panel, and
            // frees both movement and talk.
            CubeUI.SetActive(false);
            ItemInvenUI.SetActive(false);
            OffItemDetail();
            GameManager.instance.StopPlayer = false;
            GameManager.instance.StopTalk = false;
            if(CurrentUI == CubeUI) CurrentUI = null;
        }
        else
        {
            CurrentUI = CubeUI;
            CubeUI.SetActive(true);
            // Each open starts on the element selection view with the cube view hidden, whatever
            // was showing when the panel closed.
            CubeUI.transform.Find("SelectElementView").gameObject.SetActive(true);
            CubeUI.transform.Find("CubeView").gameObject.SetActive(false);
            GameManager.instance.StopPlayer = true;
            GameManager.instance.StopTalk = true;
            ItemInvenUI.SetActive(true);
        }
    }
    public void OnFairyInvenUI(FairyData fairy)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        OnEtc();

        if (FairyFarmingUI.activeSelf)
        {
            // Closing also ends the current conversation; this panel leaves StopPlayer and
            // StopTalk unchanged.
            FairyBoxManager.instance.CleanFairyBox();
            FairyFarmingUI.SetActive(false);
            DialogueManager.instance.EndTalk();
            OffItemDetail();
            if(CurrentUI == FairyFarmingUI) CurrentUI = null;
        }
        else
        {
            CurrentUI = FairyFarmingUI;
            currentFairyBox = fairy;
            FairyFarmingUI.SetActive(true);
            FairyBoxManager.instance.SetFairyBox(fairy);
        }
    }
    public void OnBlessingUI()
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        OnEtc();

        BlessingUI.SetActive(!BlessingUI.activeSelf);
        // The flags follow the panel: set while it is open, cleared when it closes.
        GameManager.instance.StopPlayer = BlessingUI.activeSelf;
        GameManager.instance.StopTalk = BlessingUI.activeSelf;
        // InitSetting runs both when the panel opens and when it closes.
        BlessingManager.instance.InitSetting();
        if(BlessingUI.activeSelf) CurrentUI = BlessingUI;
        else if(CurrentUI == BlessingUI) CurrentUI = null;
    }
    public void OnRandomShopUI()
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        OnEtc();
        if(RandomShopUI.activeSelf)
        {
            RandomShopUI.SetActive(false);
            OffItemDetail();
            // Like the fairy panel, the random shop ends the conversation on close and does not
            // touch the movement flags.
            DialogueManager.instance.EndTalk();
            if(CurrentUI == RandomShopUI) CurrentUI = null;
        }
        else
        {
            CurrentUI = RandomShopUI;
            RandomShopUI.SetActive(true);
        }
    }
    public void OnSantaShopUI()
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        OnEtc();
        if(SantaShopUI.activeSelf)
        {
            SantaShopUI.SetActive(false);
            ItemInvenUI.SetActive(false);
            OffItemDetail();
            GameManager.instance.StopPlayer = false;
            GameManager.instance.StopTalk = false;
            if(CurrentUI == SantaShopUI) CurrentUI = null;
        }
        else
        {
            CurrentUI = SantaShopUI;
            SantaShopUI.SetActive(true);
            // The item inventory opens with the shop and is closed with it.
            ItemInvenUI.SetActive(true);
            GameManager.instance.StopPlayer = true;
            GameManager.instance.StopTalk = true;
        }
    }
    public void OnSetttingUI()
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Click);
        OnEtc();
        if(SettingUI.activeSelf)
        {
            SettingUI.SetActive(false);
            GameManager.instance.StopPlayer = false;
            GameManager.instance.StopTalk = false;
        }
        else
        {
            SettingUI.SetActive(true);
            GameManager.instance.StopPlayer = true;
            GameManager.instance.StopTalk = true;
        }
    }
    public void OnEtc()
    {
        // Toggles rather than sets: opening a panel shows the background and closing it hides it,
        // as long as opens and closes alternate.
        Background.SetActive(!Background.activeSelf);
    }
    public void OffItemDetail()
    {
        ItemDetail.SetActive(false);
    }
}
