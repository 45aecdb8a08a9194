/*
 * Runs a conversation with an NPC in a single dialogue box. Each line is typed out with a DOTween
 * text tween, and the next line is chosen through the dialogue's nextIndex table, where -1 ends
 * the talk. canNextTalk blocks advancing until the current line has finished typing, and
 * lockNextTalk keeps it blocked while a yes/no choice is pending. Per-line events can set up
 * choices, and the choice buttons then set the index to their branch and advance. The player is
 * stopped from StartTalk until EndTalk.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogueManager : MonoBehaviour
{
    public static DialogueManager instance;
    public GameObject KeyboardUI;

    public bool isTalking;
    public bool lockNextTalk;

    public GameObject dialogueBox;

    [SerializeField]
    private Button yesButton;
    [SerializeField]
    private Button noButton;    

    [SerializeField]
    private Text dialogueText;
    [SerializeField]
    private Text nameText;

    private Image npcSprite;
    private GameObject nextIcon;

    [SerializeField]
    private Dialogue dialogue;
    /// <summary>
    /// Index of the line NextTalk will show. Talking moves it ahead right after starting a line,
    /// and -1 means the next advance ends the talk.
    /// </summary>
    public int index;

    [SerializeField]
    private string[] texts;

    public bool canNextTalk;

    public GameObject currentNPC;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        this.dialogueBox.SetActive(false);
        this.dialogueText.text = "";

        // The box's children are looked up by name, replacing any references set in the Inspector,
        // so the box needs children with these exact names.
        this.dialogueText = this.dialogueBox.transform.Find("DialogueText").GetComponent<Text>();
		this.nameText = this.dialogueBox.transform.Find("NameText").GetComponent<Text>();
        this.npcSprite = this.dialogueBox.transform.Find("Sprite").GetComponent<Image>();
        this.yesButton = this.dialogueBox.transform.Find("YesButton").GetComponent<Button>();
        this.noButton = this.dialogueBox.transform.Find("NoButton").GetComponent<Button>();
        this.nextIcon = this.dialogueBox.transform.Find("NextIcon").gameObject;

        this.yesButton.gameObject.SetActive(false);
        this.noButton.gameObject.SetActive(false);
    }

    public void StartTalk(npc npc)
    {
        AudioManager.instance.PlaySfx(AudioManager.Sfx.Talk);
        // The same input that starts a talk advances it once a talk is running.
        if(this.isTalking)
        {
            NextTalk();
            return;
        }
        
        GameManager.instance.StopPlayer = true;
        this.dialogueBox.SetActive(true);
        this.isTalking = true;

        this.dialogue = npc.GetDialogue();
        this.nameText.text = npc.NPC_name;
        this.npcSprite.sprite = npc.NPC_sprite;

        SetIndex(0);
        this.texts = this.dialogue.texts;
        Talking(index);
    }

    public void NextTalk()
    {        
        if(!canNextTalk)
            return;

        if(this.index == -1)
        {
            EndTalk();
            return;
        }
        // canNextTalk is cleared after the new line starts; the tween's completion sets it again
        // later.
        Talking(index);
        this.canNextTalk = false;
    }

    public void EndTalk()
    {
        GameManager.instance.StopPlayer = false;
        
        this.dialogueText.text = "";
        this.dialogueBox.SetActive(false);
        this.canNextTalk = false;
        this.isTalking = false;
        this.lockNextTalk = false;
    }

    private void Talking(int idx)
    {
        this.nextIcon.SetActive(false);
        this.dialogueText.text = "";
        // The completion callback runs 0.2 seconds later; if a choice locked the talk in the
        // meantime, advancing stays off and the next icon stays hidden.
        this.dialogueText.DOText(this.texts[idx], 0.2f).onComplete = () => 
        {
            if(lockNextTalk)
                return;
            this.canNextTalk = true;
            this.nextIcon.SetActive(true);
        };

        if(this.dialogue.nextIndex.Length > idx)
            SetIndex(this.dialogue.nextIndex[this.index]);

        // Events run right after the line starts typing, so an event that sets up a choice puts
        // its lock in place before the completion callback checks it.
        if(this.dialogue.events.Length > idx)
            this.dialogue.events[idx]?.Invoke();
            
    }

    public void DisplayKeyboardUI(GameObject npc, bool isDisplay)
    {
        this.KeyboardUI.SetActive(isDisplay);
        // The hint is placed one unit above the NPC, and its position is updated even when it is
        // being hidden.
        this.KeyboardUI.transform.position = npc.transform.position + new Vector3(0, 1f, 0);
    }

    public void SetChoiceButton(string yesText, string noText)
    {
        this.yesButton.gameObject.SetActive(true);
        this.noButton.gameObject.SetActive(true);
        this.yesButton.transform.GetComponentInChildren<Text>().text = yesText;
        this.noButton.transform.GetComponentInChildren<Text>().text = noText;
        LockNextTalk();
    }

    public void LockNextTalk()
    {
        this.lockNextTalk = true;
    }

    /// <summary>
    /// Each call replaces any earlier listener, so a click follows only the most recent branch.
    /// Clicking hides both buttons, jumps to line num, unlocks, and advances at once.
    /// </summary>
    public void YesBtnEvent(int num)
    {
        this.yesButton.onClick.RemoveAllListeners();
        this.yesButton.onClick.AddListener(() => {
            Debug.Log("YesBtnEvent");
            this.yesButton.gameObject.SetActive(false);
            this.noButton.gameObject.SetActive(false);
            SetIndex(num);
            this.canNextTalk = true;
            this.lockNextTalk = false;
            NextTalk();
        });
    }

    public void NoBtnEvent(int num)
    {
        this.noButton.onClick.RemoveAllListeners();
        this.noButton.onClick.AddListener(() => {
            Debug.Log("nsBtnEvent");
            this.yesButton.gameObject.SetActive(false);
            this.noButton.gameObject.SetActive(false);
            SetIndex(num);
            this.canNextTalk = true;
            this.lockNextTalk = false;
            NextTalk();
        });
    }

    public void SetIndex(int num)
    {
        index = num;
    }
}
