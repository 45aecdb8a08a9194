/*
 * Moves the player from stored input, drives its walking animation and links nearby NPCs to the
 * dialogue manager. OnMove stores the input vector, Update sets the animator's IsMoving and
 * Direction from it, and FixedUpdate moves the transform unless the game manager's StopPlayer is
 * set. Entering an NPC-tagged trigger makes that NPC the dialogue manager's current NPC and shows
 * its key prompt. Leaving hides the prompt and clears the NPC, and OnTalk talks to the current NPC
 * unless StopTalk is set.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Player : MonoBehaviour
{
    public float speed;

    Vector2 inputVec;

    Animator animator;
    Rigidbody2D rigid;

    private void Start()
    {
        animator = GetComponent<Animator>(); 
        rigid = GetComponent<Rigidbody2D>();
    }
    private void Update()
    {
        if(inputVec == Vector2.zero || GameManager.instance.StopPlayer)
        {
            animator.SetBool("IsMoving", false);

            return;
        }

        animator.SetBool("IsMoving", true);

        //걷는 방향에 따라 출력되는 캐릭터 이미지를 다르게 수정
        if (inputVec.y < 0)
        {
            // Vertical input is tested first, so a diagonal such as (1, -1) gets Direction 2 and
            // not a horizontal value.
            animator.SetInteger("Direction", 2);
        }
        else if (inputVec.y > 0)
        {
            animator.SetInteger("Direction", 3);
        }
        else if (inputVec.x > 0)
        {
            animator.SetInteger("Direction", 0);
        }
        else if (inputVec.x < 0)
        {
            animator.SetInteger("Direction", 1);
        }
    }
    private void FixedUpdate()
    {
        if (GameManager.instance.StopPlayer) return;


        Move();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("NPC"))
        {
            GameObject npc = other.gameObject;

            DialogueManager.instance.currentNPC = npc;
            DialogueManager.instance.DisplayKeyboardUI(npc, true);
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("NPC"))
        {
            DialogueManager.instance.DisplayKeyboardUI(DialogueManager.instance.currentNPC, false);
            DialogueManager.instance.currentNPC = null;
        }

    }
    public void OnTalk()
    {
        if (GameManager.instance.StopTalk) return;

        if(DialogueManager.instance.currentNPC != null)
        {
            DialogueManager.instance.StartTalk(DialogueManager.instance.currentNPC.GetComponent<npc>());
        }
    }
    void OnMove(InputValue value) //어떻게 움직일건지와 같은 무브먼트를 불러오는 메소드
    {
        inputVec = value.Get<Vector2>();
    }

    /// <summary>
    /// Moves the transform directly at speed units per second; called from FixedUpdate, where
    /// Time.deltaTime returns the fixed step.
    /// </summary>
    void Move()
    {
        //입력 값을 좌표 이동에 활용

        transform.position = transform.position + new Vector3(inputVec.x, inputVec.y, 0) * speed * Time.deltaTime;
    }
}
