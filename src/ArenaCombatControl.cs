/*
 * Drives the arena player each frame: the horizontal axis sets x velocity while gravity keeps y,
 * Space attacks on a cooldown taken from the selected WeaponStats, E holds a block, and W jumps
 * once per ground contact. Block runs after Movement, so its canMove flag first takes effect on
 * the next frame's Movement. WeaponShopButton changes currentWeapon, which picks the cooldown.
 */
using UnityEngine;

public class ArenaCombatControl : MonoBehaviour
{

    Rigidbody2D Player;
    Animator myAnimator;
    [SerializeField]
    private float speed;
    private bool LookRight = true;
    private bool canMove = true;
    private bool canJump;
    /// <summary>
    /// Decreases by frame time every frame; Space attacks only at zero or below, so the first press
    /// attacks at once.
    /// </summary>
    private float attackSpeedCooldown = 0;

    public WeaponStats[] weapons;
    public int currentWeapon;

    void Start() 
    {
        // A weapon with no attack speed set gets 1.0, written to the WeaponStats asset itself.
        if (weapons[currentWeapon].attackSpeed <= 0)
        {
            weapons[currentWeapon].attackSpeed = 1.0f;
        }
        Player = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        float horizontal = Input.GetAxis("Horizontal");

        Movement(horizontal);
        FlipPlayer(horizontal);
        RotatePlayerZaxis(horizontal);
        Attack();
        Block();
        Jump();

    }

    private void Movement(float horizontal)
    {   
        if (canMove)
        {
            
            Player.velocity = new Vector2(speed * horizontal, Player.velocity.y);
            myAnimator.SetFloat("speed", Mathf.Abs(horizontal));
        }
        

    }

    private void Attack()
    {
        attackSpeedCooldown -= Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Space) && attackSpeedCooldown <= 0)
        {
            // Example: attackSpeed 0.5 blocks further attacks for about half a second. A weapon
            // selected after Start keeps its asset's own value, even zero.
            attackSpeedCooldown = weapons[currentWeapon].attackSpeed;
            myAnimator.SetBool("attack", true);
        }
        else
        {
            myAnimator.SetBool("attack", false);
        }


    }

    private void Block()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            myAnimator.SetBool("block", true);
            // Velocity is zeroed here because Movement already ran this frame; canMove then stays
            // false until E is released.
            Player.velocity = Vector2.zero;
            canMove = false;
        }

        if (Input.GetKeyUp(KeyCode.E))
        {
            myAnimator.SetBool("block", false);
            canMove = true;
        }

    }

    private void Jump()
    {
        if (Input.GetKeyDown(KeyCode.W) && canJump == true)
        {
            // canJump starts false and is set only by touching a ground-tagged object, so no jump
            // happens before the first landing or in mid-air.
            canJump = false;

            Player.AddForce(new Vector2(0, 300));

        }
    }

    private void FlipPlayer(float horizontal)

    {
        if (horizontal > 0 && !LookRight || horizontal < 0 && LookRight)
        {
            LookRight = !LookRight;
            Vector3 thescale = transform.localScale;
            thescale.x *= -1;

            transform.localScale = thescale;
        }

    }


    private void RotatePlayerZaxis(float horizontal)
    {
        Vector3 rotationPlayer = this.gameObject.transform.rotation.eulerAngles;
        Vector3 Myposition = transform.localPosition;


        // Outside x -4..5 the rotation is reset outright; inside, only a z tilt past 90 degrees
        // either way is undone. eulerAngles read 0..360, so a clockwise tilt is first put below zero.
        if (Myposition.x < -4 || Myposition.x > 5)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);


        }
        else
        {
            if (rotationPlayer.z > 180)
            {
                rotationPlayer.z -= 360;
            }
            if (rotationPlayer.z > 90)
            {
                // Mathf.Clamp(0, 0, 0) is 0, so z is zeroed while x and y are written back as
                // read. Example: z 100 is zeroed; z 300 becomes -60 and stays.
                rotationPlayer.z = Mathf.Clamp(0, 0, 0);
                gameObject.transform.rotation = Quaternion.Euler(rotationPlayer);
            }
            if (rotationPlayer.z < -90)
            {
                rotationPlayer.z = Mathf.Clamp(0, 0, 0);
                gameObject.transform.rotation = Quaternion.Euler(rotationPlayer);
            }

        }




    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "ground")
        {
            canJump = true;
        }
    }

}
