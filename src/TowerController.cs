using UnityEngine;


public class TowerController : MonoBehaviour
{

	public GameObject projectilePrefab;
	public GameObject target;
	public float attackDamage;
	public float attackCooldown;
	float attackTimer;

	public Sprite[] towerSprites;

	int UP;
	int LEFT = 6;
	int UPLEFT = 7;
	int DOWNLEFT = 5;
	int DOWN = 3;
	

	// Use this for initialization
	void Start () {
		GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
		int player = GetComponentInParent<NodeController>().player;

		Player p = gc.players[player];
		towerSprites = p.playerTowers;

	}
	
	void FixedUpdate () 
	{
		// only launch projectiles if there's a target
		if(target != null) {
			// countdown attack
			attackTimer -= Time.fixedDeltaTime;


			if (attackTimer <= 0.0f) {			// fire projectile to target
				GameObject projectile = Instantiate(projectilePrefab, transform.position, projectilePrefab.transform.rotation);

				projectile.GetComponent<ProjectileMovement>().target = target;
				projectile.GetComponent<ProjectileMovement>().attackDamage = attackDamage;

				attackTimer = attackCooldown;
			}
		}
	}

	// cast coll with sphere collider when a troops enter the sphere trigger and has a target
	// this way it also fix the problem of destroying the target when they die
	void OnTriggerStay(Collider other)
	{
		// Find a target
		if(target == null && other.gameObject.tag == "Troops" && other.gameObject.GetComponent<TroopsController>().team != GetComponentInParent<NodeController>().player) {
			target = other.gameObject;

			SpriteRenderer towerSprite = GetComponentInParent<SpriteRenderer>();

			float angle = Quaternion.FromToRotation(Vector3.up, target.transform.position - transform.position).eulerAngles.x;

			if (angle < 45) {
				towerSprite.sprite = towerSprites[LEFT];	// LEFT

				if(transform.position.x < target.transform.position.x)
					towerSprite.flipX = true;
				else
					towerSprite.flipX = false;

			}else if (angle < 65) {
				towerSprite.sprite = towerSprites[UPLEFT];	// UPLEFT
				if(transform.position.x < target.transform.position.x)
					towerSprite.flipX = true;
				else
					towerSprite.flipX = false;


			}else if (angle < 90) {
				towerSprite.sprite = towerSprites[UP];	// UP
				towerSprite.flipX = false;

			}else if (angle < 295) {
				towerSprite.sprite = towerSprites[DOWN];	// DOWN
				towerSprite.flipX = false;


			}else if (angle < 315) {
				towerSprite.sprite = towerSprites[DOWNLEFT];	// DOWNLEFT
				if(transform.position.x < target.transform.position.x)
					towerSprite.flipX = true;
				else
					towerSprite.flipX = false;

			} else {
				towerSprite.sprite = towerSprites[LEFT];	// LEFT
				if(transform.position.x < target.transform.position.x)
					towerSprite.flipX = true;
				else
					towerSprite.flipX = false;
			}



		}	
	}

	// A target that walks out of range alive is dropped, so the tower can engage the next one
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject == target)
			target = null;
	}
	
}
