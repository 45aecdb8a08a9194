using UnityEngine;

/// <summary>
/// Reads input every frame in Update and applies it in FixedUpdate, so physics steps between frames
/// reuse the latest direction.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    // 인스턴스화
    public static PlayerMovement instance;

    public Rigidbody2D rb;    // Rigidbody2D 불러, 2D 물체에 물리 효과 집어 넣음

    public float moveSpeed = 5f;    // 이동 속도.

    Vector2 movement;   // 입력 관련 컴포넌트(horizontal, vertical)값을 벡터화

    void Awake()
    {
        // 인스턴스화
        instance = this;
    }

    void Update()
    {
        // 입력 처리
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");
        
    }


    /// <summary>
    /// With moveSpeed 5 and the default 0.02 s fixed step, the body moves 0.1 units per step.
    /// </summary>
    private void FixedUpdate()
    {
        // 이동 처리
        rb.MovePosition(rb.position + movement * moveSpeed * Time.fixedDeltaTime);
    }
}
