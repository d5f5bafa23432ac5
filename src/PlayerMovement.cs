/*
 * Moves the player with velocity set straight from both input axes each frame, so vertical motion
 * comes from input rather than gravity. Space attacks on a fixed one-second cooldown, E holds a
 * block, and the sprite mirrors toward the horizontal direction. Block runs after Movement, so
 * pressing or releasing E changes movement from the next frame.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{

    Rigidbody2D Player;
    Animator myAnimator;
    [SerializeField]
    private float speed;
    private bool LookRight = true;
    private bool canMove = true;
    private float attackSpeedCooldown = 0;

    void Start()
    {
        Player = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");

        Movement(horizontal, vertical);
        FlipPlayer(horizontal);
        RotatePlayerZaxis(horizontal);
        attack();
        block();

    }

    private void Movement(float horizontal, float vertical)
    {   
        if (canMove)
        {
            
            // Example: speed 5 with both axes at 1 gives (5, 5), faster on the diagonal than along
            // one axis.
            Player.velocity = new Vector2(speed * horizontal, speed * vertical);
            // The sum of both axis magnitudes, so the animator value runs from 0 to 2.
            myAnimator.SetFloat("speed", Mathf.Abs(horizontal) + Mathf.Abs(vertical));
        }
        

    }

    private void attack()
    {
        attackSpeedCooldown -= Time.deltaTime;
        if(Input.GetKeyDown(KeyCode.Space) && attackSpeedCooldown <= 0)
        {
            // Fixed at one second, whatever weapon is held.
            attackSpeedCooldown = 1.0f;
            myAnimator.SetBool("attack", true);
        }
        else
        {
            myAnimator.SetBool("attack", false);
        }
        

    }

    private void block()
    {
        if(Input.GetKeyDown(KeyCode.E))
        {
            myAnimator.SetBool("block", true);
            // Zeroing is needed since Movement already set velocity this frame; canMove false
            // keeps it from setting velocity until E is released.
            Player.velocity = Vector2.zero;
            canMove = false;
        }

        if(Input.GetKeyUp(KeyCode.E))
        {
            myAnimator.SetBool("block", false);
            canMove = true;
        }

    }

    private void FlipPlayer (float horizontal)
    
        {
        if(horizontal > 0 && !LookRight || horizontal < 0 && LookRight)
            {
            LookRight = !LookRight;
            Vector3 thescale = transform.localScale;
            thescale.x *= -1;

            transform.localScale = thescale;
            }

        }


    private void RotatePlayerZaxis (float horizontal)
    {
        Vector3 rotationPlayer = this.gameObject.transform.rotation.eulerAngles;
        Vector3 Myposition = transform.localPosition;


        // Outside x -4..5 the rotation is reset; inside, only a z tilt past 90 degrees either way is
        // undone. eulerAngles read 0..360, so a clockwise tilt is first put below zero.
        if(Myposition.x < -4 || Myposition.x > 5)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            

        }
        else
        {
            // Example: z 350 becomes -10 and is kept; z 200 becomes -160 and is zeroed below.
            if (rotationPlayer.z > 180)
            {
                rotationPlayer.z -= 360;
            }
            if (rotationPlayer.z > 90)
            {
                // Mathf.Clamp(0, 0, 0) is 0, so only z is cleared.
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

    
}
