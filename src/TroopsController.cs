/*
 * Drives one troop unit. It follows a NavMesh path to targetNode and picks a facing clip from its
 * direction each physics step. When it touches the target node, it either reinforces an allied
 * node (and passes the route on) or damages a hostile one, then destroys itself. Touching an enemy
 * troop switches it into a fight loop that attacks on a cooldown until the foe is gone. Other code
 * calls TakeDamage and ApplyAttackBuff.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using GameAnalyticsSDK;

public class TroopsController : MonoBehaviour
{
    /// <summary>
    /// Compared with a node's player and with other troops' team to tell allies from enemies;
    /// values 1 to 4 also pick the buff tint.
    /// </summary>
    public int team;
    public float strength;
    public float attackValue;
    /// <summary>
    /// Its first child is the object whose collision counts as arrival; Start builds the path
    /// toward this object's position.
    /// </summary>
    public GameObject targetNode;
    public float speed;
    public bool reachedTarget;
    bool fighting;
    /// <summary>
    /// Read only while fighting: when set, attacks pause and the attack animation is cleared.
    /// </summary>
    public bool frozen;
    GameObject fightTarget;
    public float attackCooldown;
    /// <summary>
    /// Starts at 0, so the first hit lands on the first fighting step.
    /// </summary>
    float attackTimer;
    public List<GameObject> route;
    public float yayAngle;

    Animator animator;
    SpriteRenderer spriter;

	// Use this for initialization
    void Awake()
    {
        // Created in Awake, which runs before Start, so the list exists as soon as the object is
        // instantiated.
        route = new List<GameObject>();
    }
    void Start()
    {
        NavMeshPath path = new NavMeshPath();
        // The path is computed once, from the spawn point to the target node; the agent is not
        // given a new target afterward.
        NavMesh.CalculatePath(transform.position, targetNode.transform.position, NavMesh.AllAreas, path);
        GetComponent<NavMeshAgent>().SetPath(path);
        GetComponent<NavMeshAgent>().speed = speed;
        // Keeps the agent from turning the transform; facing is shown through animator flags and
        // flipX instead.
        GetComponent<NavMeshAgent>().updateRotation = false;

        animator = GetComponent<Animator>();
        spriter = GetComponent<SpriteRenderer>();
    }

    void FixedUpdate()
    {
        if(!fighting)
        {
            // Reapplied on every step because fighting sets the speed to 0.
            GetComponent<NavMeshAgent>().speed = speed;

            // The angle between world up and the direction to the target, read as eulerAngles.x in
            // the range 0 to 360. For example, 50 selects LookingUpLeft, 200 selects LookingDown,
            // 300 selects LookingDownLeft, and 315 or more falls through to the final else and
            // LookingLeft.
            float angle = Quaternion.FromToRotation(Vector3.up, targetNode.transform.position - transform.position).eulerAngles.x;
            yayAngle = angle;


            // Each band clears the flags of nearby bands and raises its own; left-facing clips are
            // mirrored with flipX when the target has a greater x.
            if(angle < 45)
            {
                animator.SetBool("LookingUpLeft", false);
                animator.SetBool("LookingDownLeft", false);
                animator.SetBool("LookingLeft", true);
                if(transform.position.x < targetNode.transform.position.x)
                {
                    spriter.flipX = true;
                }
                else
                {
                    spriter.flipX = false;
                }
            }
            else if(45<= angle && angle < 65)
            {
                animator.SetBool("LookingUp", false);
                animator.SetBool("LookingLeft", false);
                animator.SetBool("LookingUpLeft", true);
                if (transform.position.x < targetNode.transform.position.x)
                {
                    spriter.flipX = true;
                }
                else
                {
                    spriter.flipX = false;
                }
            }
            else if (65 <= angle && angle < 90)
            {
                animator.SetBool("LookingUpLeft", false);
                animator.SetBool("LookingUp", true);
                spriter.flipX = false;
            }

            else if (90 <= angle && angle < 295)
            {
                animator.SetBool("LookingDownLeft", false);
                animator.SetBool("LookingDown", true);
                spriter.flipX = false;
            }

            else if (295 <= angle && angle < 315)
            {
                animator.SetBool("LookingLeft", false);
                animator.SetBool("LookingDown", false);
                animator.SetBool("LookingDownLeft", true);
                if (transform.position.x < targetNode.transform.position.x)
                {
                    spriter.flipX = true;
                }
                else
                {
                    spriter.flipX = false;
                }
            }
            else
            {
                animator.SetBool("LookingUpLeft", false);
                animator.SetBool("LookingDownLeft", false);
                animator.SetBool("LookingLeft", true);
                if (transform.position.x < targetNode.transform.position.x)
                {
                    spriter.flipX = true;
                }
                else
                {
                    spriter.flipX = false;
                }
            }

        }
        else if(!frozen)
        {
            // A destroyed enemy tests false through Unity's object bool conversion, which ends the
            // fight so movement resumes on the next step.
            if(fightTarget)
            {
                GetComponent<NavMeshAgent>().speed = 0;
                // Example: with attackCooldown 1 and a fixed step of 0.02 s, a hit lands, then
                // about 50 steps count down before the next one.
                if (attackTimer <= 0)
                {
                    animator.SetBool("Attacking", true);
                    fightTarget.GetComponent<TroopsController>().TakeDamage(attackValue);
                    attackTimer = attackCooldown;
                }
                else
                {
                    attackTimer -= Time.fixedDeltaTime;
                }
            }
            else
            {
                fighting = false;
                animator.SetBool("Attacking", false);
            }
        }
        else
        {
            animator.SetBool("Attacking", false);
        }

    }

    void stopAnimMoving()
    {
        animator.SetBool("LookingUpLeft", false);
        animator.SetBool("LookingDownLeft", false);
        animator.SetBool("LookingLeft", false);
        animator.SetBool("LookingUp", false);
        animator.SetBool("LookingDown", false);
        animator.SetBool("Attacking", false);
    }

    void OnCollisionEnter(Collision coll)
    {
        // reachedTarget stops a second collision from being handled before Destroy takes effect at
        // the end of the frame; the rest of this method still runs after the Destroy call.
        if(coll.gameObject.Equals(targetNode.transform.GetChild(0).gameObject) && !reachedTarget)
        {
            reachedTarget = true;
            Destroy(gameObject);
            NodeController nodeController = coll.gameObject.GetComponent<NodeController>();
            // On a node owned by team, the unit adds one reinforcement, then calls SendTroops with
            // the unchanged route and 1 when the route has more than one entry.
            if (nodeController.player == team)
            {
                nodeController.AddReinforcements(1);

                if (route.Count > 1)
                {
                    nodeController.SendTroops(route, 1);
                }

            }
            else
            {
                // Any node not owned by team takes this unit's attackValue as damage, credited to
                // team.
                nodeController.TakeDamage(attackValue, team);
            }

        }
        else if (coll.gameObject.tag == "Troops" && (coll.gameObject.GetComponent<TroopsController>().team != team))
        {
            // The most recent enemy contact becomes fightTarget.
            fighting = true;
            animator.SetBool("Attacking",true);
            fightTarget = coll.gameObject;
        }
    }

    /// <summary>
    /// Example: with strength 3, attacks of 1 destroy the unit on the third hit; strength below
    /// zero is not clamped.
    /// </summary>
    public void TakeDamage(float damagepoints)
    {
        strength -= damagepoints;
        if(strength <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void ApplyAttackBuff(float newAttackValue, float duration)
    {
        // Coroutines stop when their GameObject is destroyed, so a unit killed mid-buff never runs
        // the reset.
        StartCoroutine(buffUnit(newAttackValue, duration));
    }

    IEnumerator buffUnit(float newAttackValue, float duration)
    {
        attackValue = newAttackValue;
        // Reading material gives this renderer its own instance, so the tint affects only this
        // unit. WaitForSeconds below counts scaled time, so a paused game also pauses the buff.
        Color originalUnitColor = GetComponentInChildren<Renderer>().material.color;
        // Teams outside 1 to 4 keep their colour but still get the attack change.
        switch(team)
        {
            case 1:
                GetComponentInChildren<Renderer>().material.color = Color.cyan;
                break;
            case 2:
                GetComponentInChildren<Renderer>().material.color = Color.red;
                break;
            case 3:
                GetComponentInChildren<Renderer>().material.color = Color.green;
                break;
            case 4:
                GetComponentInChildren<Renderer>().material.color = Color.magenta;
                break;
        }
        yield return new WaitForSeconds(duration);
        // Attack goes back to 1 when the buff ends, whatever it was before.
        attackValue = 1;
        GetComponentInChildren<Renderer>().material.color = originalUnitColor;
    }
}
