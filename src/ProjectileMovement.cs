using UnityEngine;

public class ProjectileMovement : MonoBehaviour 
{
	public GameObject target;
	public float attackDamage;
	public float speed;
	AudioController audioController;

	// Use this for initialization
	void Start () 
	{
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		audioController.playTowerShoot();
	}	
	
	void FixedUpdate () 
	{
		if(this.target != null) {
			float distance = speed * Time.fixedDeltaTime;
			transform.position = Vector3.MoveTowards(transform.position, target.transform.position, distance);
		}
		else {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Within the range of the target, deal damage and make this game object vanish
		if(other.gameObject.Equals(this.target)) {
			other.gameObject.GetComponent<TroopsController>().TakeDamage(attackDamage);
			this.attackDamage = 0;
			Destroy(gameObject);
		}
	}

	
}
