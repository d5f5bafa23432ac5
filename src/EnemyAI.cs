/*
 * Runs an enemy from a decision tree built in Start and searched every frame. The root checks
 * whether the Player-tagged object is within 1.5 units: if not, the enemy walks toward it; if so,
 * it attacks, unless Space went down this frame with the player within 6 units, when it may block
 * or leap instead. The decision methods set animator flags while testing, so a search changes
 * animation state before any leaf acts.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {

    public DecisionTree root;
    Transform target;

    Rigidbody2D Enemy;
    Animator myAnimator;
    bool LookRight;

    float speed = 1f;
    public bool set;

    // Use this for initialization
    void Start()
    {
        root = new DecisionTree();
        // A Player-tagged object must exist at Start; only its transform is kept.
        target = GameObject.FindGameObjectWithTag("Player").transform;
        myAnimator = GetComponent<Animator>();
        Enemy = GetComponent<Rigidbody2D>();

        BuildDecisionTree();
    }
    

        // Update is called once per frame
        void Update()
    {
        root.search();
    }

    public bool d_inAttackRange()
    {
        if (Vector3.Distance(transform.position, target.position) < 1.5)
        {
            myAnimator.SetBool("speed", false);
            return true;
        }
        else
        {
            myAnimator.SetBool("block", false);
            myAnimator.SetBool("attack", false);

            return false;
        }

    }

    public bool d_isPlayerAttacking()
    {
        // Returning false sends search to the flee leaf, so only the frame of the key press
        // triggers it.
        if (Input.GetKeyDown(KeyCode.Space) && Vector3.Distance(transform.position, target.position) < 6 )
        {
            return false;

        }
        else
        {
            return true;
        }
    }

    public bool randomDecision75()
    {
        // The int Range excludes 5, so number is 1 to 4 and false comes about one time in
        // four.
        int number = UnityEngine.Random.Range(1, 5);

        if (number == 1)
        {
            return false;
        }
        else
        {
            return true;
        }


    }

    public void a_attack()
    {
        Debug.Log("attacking");
        myAnimator.SetBool("speed", false);
        myAnimator.SetBool("attack", true);
        
        Enemy.velocity = Vector2.zero;

    }

    public void a_run()
    {
        Debug.Log("run");

        // The int Range(0, 3) yields 0, 1 or 2: 1 blocks in place and 2 escapes.
        float escapeChance = UnityEngine.Random.Range(0, 3);

        // A roll of 0 matches neither branch, so that frame does nothing.
        if (escapeChance == 1)
        {
            myAnimator.SetBool("attack", false);
            myAnimator.SetBool("block", true);
            Enemy.velocity = Vector2.zero;
        }

        if (escapeChance == 2)
        {
            Enemy.AddForce(new Vector2(-50, 500));
        }




    }

    public void poison()
    {
        Debug.Log("Performing Poison Attack");

    }
    public void a_moveToPlayer()
    {
        Debug.Log("moving");
        myAnimator.SetBool("speed", true);
        // Moves the transform directly at 1 unit per second, bypassing Rigidbody velocity.
        transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        // At equal x the first branch wins.
        if (target.transform.position.x <= transform.position.x)
        {
            transform.rotation = new Quaternion(0, 180, 0, 0);
        }
        else if (target.transform.position.x >= transform.position.x)
        {
            transform.rotation = Quaternion.identity;
        }


    }

    /// <summary>
    /// Left is followed when a decision returns true: root in range goes to attackor, else
    /// moveToPlayer; attackor true goes to attack, false to flee. Every inner node gets both
    /// children, since search may follow either side.
    /// </summary>
    public void BuildDecisionTree()
    {
        //search the tree, when get leaf, call appropriate a();
        DecisionTree flee = new DecisionTree();
        flee.setAction(a_run);
        
        //move to player node
        DecisionTree moveToPlayer = new DecisionTree();
        moveToPlayer.setAction(a_moveToPlayer);

        DecisionTree attack = new DecisionTree();
        attack.setAction(a_attack);

        //decision between attacking and not
        DecisionTree attackor = new DecisionTree();

        attackor.setDecision(d_isPlayerAttacking);
        attackor.setLeft(attack);

        attackor.setRight(flee);

        
        //tree root, first decision.
        root.setDecision(d_inAttackRange);
        root.setLeft(attackor);
        root.setRight(moveToPlayer);

        

    }
}
