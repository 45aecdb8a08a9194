/*
 * Holds NPC dialogue data: each npc keeps an array of Dialogue entries, and its dialogueIndex, set
 * through SetIndex, picks the entry that GetDialogue returns.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Dialogue
{
    public string name;
    [TextArea]
    public string[] texts;
    public UnityEvent[] events;
    public int[] nextIndex;
}

public class npc : MonoBehaviour
{
    [SerializeField]
    public Dialogue[] dialogues;
    public int dialogueIndex = 0;

    public string NPC_name;

    public Sprite NPC_sprite;

    public Dialogue GetDialogue()
    {
        return dialogues[dialogueIndex];
    }

    public void SetIndex(int index)
    {
        dialogueIndex = index;
    }
}
