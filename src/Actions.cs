using UnityEngine;

/// <summary>
/// Pushes its body straight down every physics step and clamps it to speed, so speed is both the
/// impulse size and the top speed.
/// </summary>
public class Actions : MonoBehaviour
{

    public string actionName;
    public float speed;
    [HideInInspector]
    public m_Player parent;
    Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        Move();
    }

    private void Move()
    {
        rb.AddForce(Vector2.down * speed, ForceMode2D.Impulse);

        // The clamp keeps repeated impulses from building past speed; for example speed 5 caps the
        // velocity at magnitude 5.
        if(rb.velocity.magnitude > speed)
        {
            rb.velocity = rb.velocity.normalized * speed;
        }
    }
}
