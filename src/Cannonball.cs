/*
 * Moves a projectile forward at a capped speed, damages any player other than its owner on
 * contact, then plays its explosion and disables itself in place.
 */
using UnityEngine;

public class Cannonball : MonoBehaviour
{
    Rigidbody2D rb;
    SpriteRenderer sr;
    AudioSource audioSource;

    [HideInInspector]
    public float speed;
    public int parentId; // Which player is the parent of the object?
    public m_Player parent;
    public ParticleSystem explodeParticles;

    public int damage;
    
    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        audioSource = GetComponentInChildren<AudioSource>();
    }

    void FixedUpdate()
    {
        // An impulse along the ball's facing is added each physics step and the velocity is then
        // clamped, so the ball speeds up to speed and stays there.
        rb.AddForce(transform.up * speed, ForceMode2D.Impulse);
        if (rb.velocity.magnitude > speed)
        {
            rb.velocity = rb.velocity.normalized * speed;
        }
    }

    private void Explode()
    {
        // The ball is hidden, frozen and made non-colliding instead of destroyed, so its particles
        // and sound keep playing.
        sr.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        GetComponent<CircleCollider2D>().enabled = false;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // player stays null unless the collider is on the Player layer, so other objects take no
        // hit but still set off the explosion.
        m_Player player = null;
        if (other.collider.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            player = other.collider.gameObject.GetComponent<m_Player>();
        }

        // Skip if the player is the self-damage
        if (player != parent && player != null)
        {
            player.TakeHit(new Hit(parent, other, damage));
        }
            

        explodeParticles.Play();
        audioSource.Play();

        Explode();
    }
}
