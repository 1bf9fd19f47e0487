/*
 * Controls one Rewired-driven player. Update reads input each frame and, while inControl, fires,
 * moves and turns the cannon. Each action then locks out until its cooldown ticks back down, with
 * progress shown on CooldownUI. Touching the Kill layer hides the player and reports the death to
 * the GameManager, which later calls SetValues and Undestroy to respawn it. Hits from others raise
 * health, and higher health makes knockback stronger. The Pause button also routes through the
 * GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class m_Player : MonoBehaviour
{
    //-------------------Identity-------------------//
    public int playerId;
    private Player player;
    Health health;

    public int damage;

    //-------------------Movement-------------------//
    public float moveSpeed;
    public float turnSpeed;
    public float fireSpeed;
    
    private float fireTimer;
    private float moveTimer;
    private float turnTimer;
    /// <summary>
    /// These fields hold the animated cannon turn: seconds since it began, the start z angle, and
    /// the offset to add to it.
    /// </summary>
    private float turnLerpTimer;
    private float turnStartAngle;
    private float turnTargetAngle;
    public AnimationCurve turnCurve;

    public float knockbackScale = 1f;

    //-------------------Cannon Setup-------------------//
    public GameObject cannon;
    public Transform cannonTip;
    public GameObject cannonball;
    private Rigidbody2D rb;

    //-------------------Cooldowns-------------------//
    public float fireCooldown = 0.5f;
    public float moveCooldown = 0.5f;
    public float turnCooldown = 0.5f;
    public float turnLerpTime = 0.5f;
    
    private bool canMove;
    private bool canFire;
    private bool canTurn;

    //-------------------Cooldown UI-------------------//
    public CooldownUI cooldownUI;
    //-------------------Effects-------------------//
    public ParticleSystem cannonFire;
    public ParticleSystem explode;
    public ParticleSystem movementTrail;
    private AudioSource audioSource;
    public List<AudioClip> fireSounds;
    public AudioClip explodeSound;
    public AudioClip moveSound;
    public AudioClip turnSound;

    //-------------------Respawn & Alive-------------------//
    public SpriteRenderer[] spriteRenderers;
    public bool isAlive = true;
    /// <summary>
    /// The GameManager sets this flag. While it is false, input is still read but no action fires
    /// and cooldowns do not tick.
    /// </summary>
    public bool inControl = false;
    public Transform spawnPoint;

    //-------------------Points-------------------//
    public Image[] points;
    public int score = 0;
    public GameObject[] playerUI;
    public Color playerColor;

    //-------------------Input (Rewired)-------------------//
    private bool turning = false;
    private Vector3 forceVector = Vector3.zero;
    private Vector3 moveAxis;

    private CircleCollider2D cannonChecker;


	void Start()
	{
		score = 0;
        isAlive = true;
        inControl = false;
        turning = false;

        audioSource = GetComponent<AudioSource>();

        rb = GetComponent<Rigidbody2D>();
        health = GetComponent<Health>();
		player = ReInput.players.GetPlayer(playerId);

        moveAxis = Vector3.zero;
        // A 3.5-radius trigger is added on the cannon tip when the player starts.
        cannonChecker = cannonTip.gameObject.AddComponent<CircleCollider2D>();
        cannonChecker.radius = 3.5f;
        cannonChecker.isTrigger = true;

		SetValues();
	}

	public void UpdatePoints()
	{
		// Score 1 lights points[0], so this must only run after score has been raised to at least
		// 1.
		points[score - 1].enabled = true;
	}

	/// <summary>
	/// Called at Start and on every respawn. It makes all actions ready, fills every cooldown bar,
	/// and sets health back to zero.
	/// </summary>
	public void SetValues()
	{
        fireTimer = fireCooldown;
        isAlive = true;

        canFire = true;
        canMove = true;
        canTurn = true;

        turning = false;

		cooldownUI.UpdateCooldown("move", 1f);
		cooldownUI.UpdateCooldown("fire", 1f);
		cooldownUI.UpdateCooldown("turn", 1f);

		if(health == null)
		{
			health = GetComponent<Health>();
		}
		health.InitializeHealth();
	}

    void Update()
    {
        float moveH = player.GetAxis("MoveHorizontal");
        float moveV = player.GetAxis("MoveVertical");

        moveAxis.x = moveH;
        moveAxis.y = moveV;
        // Normalizing makes diagonals as strong as straight input; a stick under 0.8 stays zero.
        moveAxis = moveAxis.magnitude > 0.8f ? moveAxis.normalized : Vector3.zero;

        if(inControl)
        {
            //-------------------Fire Input-------------------//
            if(canFire == true && player.GetButtonDown("Fire"))
            {
                Debug.Log(CannonIsClear());
                // The press is ignored, and the cooldown does not start, while something on the
                // PlayerPass layer lies within 0.08 of the cannon tip.
                if (CannonIsClear())
                {
                    Fire();
                    canFire = false;
                    fireTimer = fireCooldown;
                }
            }

            //-------------------Move Input-------------------//
            if(canMove == true && moveAxis.magnitude > 0.8f)
            {
                // Holding BigMod doubles the move force.
                if (player.GetButton("BigMod"))
                {
                    Move(true);
                }
                else
                {
                    Move(false);
                }
                canMove = false;
                moveTimer = moveCooldown;
            }

            //-------------------Turn Input-------------------//
            if(canTurn == true)
            {
                // Each press calls Turn with bigTurn false, so every turn is 45 degrees: left is
                // +45 and right is -45 around z.
                if(player.GetButtonDown("TurnLeft"))
                {
                    Turn(false, false);
                    canTurn = false;
                    turnTimer = turnCooldown;
                }
                else if(player.GetButtonDown("TurnRight"))
                {
                    Turn(true, false);
                    canTurn = false;
                    turnTimer = turnCooldown;
                }
            }
            if (turning == true)
            {
                turnLerpTimer += Time.deltaTime;
                // Progress runs at turnSpeed. For example, with turnSpeed 1 and turnLerpTime 0.5,
                // the turn ends after 0.5 s.
                float turnPosition = turnLerpTimer * turnSpeed;
                if (turnPosition >= turnLerpTime)
                {
                    turning = false;
                }
                // The curve maps progress 0 to 1 onto the angle, and LerpAngle takes the short way
                // round across 360.
                float turnvalue = Mathf.LerpAngle(turnStartAngle, turnTargetAngle + turnStartAngle, turnCurve.Evaluate(turnPosition/turnLerpTime));
                cannon.transform.rotation = Quaternion.Euler(cannon.transform.rotation.eulerAngles.x, cannon.transform.rotation.eulerAngles.y, turnvalue);
            }

            // Cooldowns tick only while the player is in control.
            Cooldowns();
        }

        // This check runs whether or not the player has control. Pressing Pause while unpaused
        // pauses the game, and while paused either Pause or UICancel resumes it.
        if(player.GetButtonDown("Pause") && (!StaticGameManager.gameManager.IsPaused()))
        {
            StaticGameManager.gameManager.Pause(this);
            player.controllers.maps.SetMapsEnabled(false, "Default");
            player.controllers.maps.SetMapsEnabled(true, "UI");
        }
        else if(player.GetButtonDown("UICancel") || player.GetButtonDown("Pause"))
        {
            if(StaticGameManager.gameManager.IsPaused() == true)
            {
                StaticGameManager.gameManager.Unpause();
                player.controllers.maps.SetMapsEnabled(true, "Default");
                player.controllers.maps.SetMapsEnabled(false, "UI");
            }
        }
    }

    bool CannonIsClear()
    {
        // Only the PlayerPass layer is tested, through a bit mask built from the layer's index.
        if (Physics2D.OverlapCircle(cannonTip.transform.position, 0.08f, 1 << LayerMask.NameToLayer("PlayerPass")) == null)
        {
            return true;
        }
        return false;
    }

    void Cooldowns()
    {
        if(canFire == false)
        {
            fireTimer -= Time.deltaTime;
            // The fraction climbs from 0 just after use to 1 when ready. For example, 0.25 s into
            // a 0.5 s cooldown it reads 0.5.
            cooldownUI.UpdateCooldown("fire", 1 - fireTimer/fireCooldown);
            if (fireTimer <= 0)
            {
                canFire = true;
            }
        }

        if(canMove == false)
        {
            moveTimer -= Time.deltaTime;
            cooldownUI.UpdateCooldown("move", 1 - moveTimer/moveCooldown);
            if (moveTimer <= 0)
            {
                canMove = true;
            }
        }

        if(canTurn == false)
        {
            turnTimer -= Time.deltaTime;
            cooldownUI.UpdateCooldown("turn", 1 - turnTimer/turnCooldown);
            if(turnTimer <= 0)
            {
                canTurn = true;
            }
        }
    }

    void FixedUpdate()
    {
        // Any force gathered in forceVector is applied once per physics step, then cleared so it
        // is not reapplied.
        rb.AddForce(forceVector);
        forceVector = Vector3.zero;
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        Debug.Log(other.gameObject.name);
        if (other.collider.gameObject.layer == LayerMask.NameToLayer("Kill"))
        {
            Destroy();

            // The isAlive guard reports a death to the GameManager only once, even if the player
            // hits several Kill colliders.
            if (isAlive == true)
            {
                isAlive = false;
                StaticGameManager.gameManager.Kill(this);
            }
        }
    }

    void Destroy()
    {
        explode.Play();
        movementTrail.Stop();
        audioSource.pitch = Random.Range(0.8f, 1.2f);
        audioSource.PlayOneShot(explodeSound);
        foreach (SpriteRenderer s in spriteRenderers)
        {
            s.enabled = false;
        }
        // With its collider off, a dead player stops colliding until Undestroy turns it back on.
        GetComponent<CircleCollider2D>().enabled = false;
    }

    public void Undestroy()
    {
        foreach (SpriteRenderer s in spriteRenderers)
        {
            s.enabled = true;
            movementTrail.Play();
        }
        GetComponent<CircleCollider2D>().enabled = true;
    }

    public void Fire()
    {
        GameObject fired = Instantiate(cannonball, cannonTip.position, cannonTip.rotation);
        fired.transform.rotation = cannonTip.transform.rotation;

        // The cannonball gets this player's id and reference, plus speed and damage.
        Cannonball c = fired.GetComponent<Cannonball>();
        c.speed = fireSpeed;
        c.parentId = playerId;
        c.parent = this;
        c.damage = damage;
        cannonFire.Play();
        audioSource.pitch = Random.Range(0.8f, 1.3f);
        audioSource.PlayOneShot(fireSounds[Random.Range(0, fireSounds.Count)]);
        StaticGameManager.gameManager.camShake.Shake(new Vector3(0f, 0.2f), 0.1f);
    }

    public void Move(bool bigMove)
    {
        if(bigMove == false)
        {
            rb.AddForce(moveAxis * moveSpeed);
        }
        else if (bigMove == true)
        {
            // This is the same direction as a normal move, with twice the force.
            rb.AddForce(moveAxis * moveSpeed * 2.0f);
        }
        audioSource.pitch = Random.Range(0.8f, 1.2f);
        audioSource.PlayOneShot(moveSound);
    }

    void Turn(bool turnRight, bool bigTurn)
    {
        turning = true;
        turnLerpTimer = 0f;
        // The start angle is read from the cannon's current rotation, so a new turn continues from
        // wherever the cannon points now.
        turnStartAngle = cannon.transform.rotation.eulerAngles.z;
        if(turnRight == true)
        {
            if (bigTurn == true)
            {
                turnTargetAngle = -90f;
            }
            else
            {
                turnTargetAngle = -45f;
            }
        }
        else if(turnRight == false)
        {
            if (bigTurn == true)
            {
                turnTargetAngle = 90f;
            }
            else
            {
                turnTargetAngle = 45f;
            }
        }
        audioSource.pitch = Random.Range(0.8f, 1.2f);
        audioSource.PlayOneShot(turnSound);
    }

    public void SwitchControlCategory()
    {
        player.controllers.maps.SetMapsEnabled(true, "UI");
        player.controllers.maps.SetMapsEnabled(false, "Default");
    }

    public void TakeHit(Hit hit)
    {
        health.TakeHit(hit._damage);
        float knockbackModifier;
        if (hit._collisionInfo.contacts.Length > 0)
        {
            // Knockback grows with the accumulated health. For example, health 20 after a
            // 10-damage hit gives 20/10 + 20×10/20 = 12.
            knockbackModifier = (health.currentHealth/10f) + (health.currentHealth * hit._damage/20f);
            Vector3 point = hit._collisionInfo.contacts[0].point;
            // The push points from the contact point toward the player's centre.
            Vector2 direction = (transform.position - point) * (knockbackModifier * knockbackScale);
            // Velocity is cleared first, so the knockback is not blended with current motion. With
            // no contacts, health still rises but there is no push.
            rb.velocity = Vector2.zero;
            rb.AddForceAtPosition(direction, point);
        }
    }

    public int GetCurrentHealth()
    {
        return health.currentHealth;
    }
}
