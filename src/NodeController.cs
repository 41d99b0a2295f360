/*
 * Holds a map node's owner, strength and modifiers, regenerating strength every physics step and
 * showing its whole part in a child TextMesh. Owners are player numbers used as indexes into
 * GameController.players, with 0 meaning neutral. Troops leave through SendTroops, and TakeDamage
 * hands the node to the attacker once strength drops below zero, updating both players' node
 * counts and the sprite. AttackAlert raises a short-lived underAttack flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NodeController : MonoBehaviour
{
	public int id;
	public int player;
	public bool isTower;
	public float initialStrength;
	public float maxStrength;
	public float currentStrength;
	public float neutralRegenRate;
	public float regenRate;
	public float defensiveValue;
	public float offensiveValue;
	public List<GameObject> adjacentNodes;
	public bool noAdjacentEnemies;
	public bool underAttack;
	public float attackingEnemies;
	public GameObject troopPrefab;
	public GameObject nodeConnectionPrefab;
	TextMesh strengthText;
	GameController gc;

	// Use this for initialization
	void Start ()
	{
		currentStrength = initialStrength;
		strengthText = GetComponentInChildren<TextMesh>();
		// Sorting order 250 draws the number in front of renderers with a lower order.
		strengthText.gameObject.GetComponent<MeshRenderer>().sortingOrder = 250;
		gc = GameObject.Find("GameController").GetComponent<GameController>();
	}

	void FixedUpdate ()
	{
		// Neutral nodes regenerate at their own rate
		if(player == 0) {
			currentStrength += neutralRegenRate * Time.fixedDeltaTime;
		}
		else {
			currentStrength += regenRate * Time.fixedDeltaTime;
		}

		// Strength is capped only from above here; regeneration past the cap is discarded.
		if(currentStrength > maxStrength) {
			currentStrength = maxStrength;
		}

		strengthText.text = Mathf.FloorToInt(currentStrength).ToString();
	}

	// Sends troops along the route; an amount of 0 sends half of the current strength
	public void SendTroops(List<GameObject> route, int amount)
	{
		// route[0] is taken as this node and dropped; nextRoute must still hold at least one
		// entry, since nextRoute[0] is read below.
		List<GameObject> nextRoute = new List<GameObject>();
		for(int i = 1; i < route.Count; i++) {
			nextRoute.Add(route[i]);
		}

		float troopsAmount = 1f;
		if(amount == 0) {
			// Example: strength 17 with amount 0 sends floor(8.5) = 8 troops and leaves 9.
			troopsAmount = Mathf.Floor(currentStrength / 2f);
		}
		else {
			troopsAmount = amount;
		}

		currentStrength -= troopsAmount;

		float spread = 0.1f;
		Vector3 spawnPosition = Vector3.Lerp(transform.position, nextRoute[0].transform.position, 0.15f);

		for(int i = 0; i < troopsAmount; i++) {
			float offsetX = Random.Range(-spread, spread);
			float offsetZ = Random.Range(-spread, spread);
			// Offsets accumulate, so each troop is a random step away from the previous one,
			// starting 15% of the way toward the next node.
			spawnPosition.x += offsetX;
			spawnPosition.z += offsetZ;

			GameObject troop = Instantiate(troopPrefab, spawnPosition, Quaternion.Euler(90f, 0f, 0f));
			TroopsController troopController = troop.GetComponent<TroopsController>();
			troopController.team = gc.players[player].team;
			troopController.attackValue = offensiveValue;
			// The troop targets the parent object of the route entry, while its route keeps the
			// entries themselves.
			troopController.targetNode = nextRoute[0].transform.parent.gameObject;
			troopController.route = nextRoute;
			troop.GetComponent<SpriteRenderer>().sprite = gc.players[player].playerTroops;
			troop.GetComponent<Animator>().runtimeAnimatorController = gc.players[player].troopsAnim;
		}

		// Warn the target node when it belongs to someone else
		if(nextRoute[0].GetComponentInChildren<NodeController>().player != player) {
			nextRoute[0].GetComponentInChildren<NodeController>().AttackAlert(troopsAmount);
		}
	}

	public void AddReinforcements(float reinforcements)
	{
		currentStrength += reinforcements;

		if(currentStrength > maxStrength) {
			currentStrength = maxStrength;
		}
	}

	public void TakeDamage(float damagePoints, int attackerPlayerID)
	{
		currentStrength -= damagePoints / defensiveValue;

		// The node is conquered by the attacker
		if(currentStrength < 0f) {
			// Example: strength 5, damage 12, defensiveValue 2 gives 5 - 6 = -1, then -1 * 0.5 *
			// -1 = 0.5 strength for the new owner.
			currentStrength = currentStrength * (1f / defensiveValue) * -1f;

			// A neutral node belongs to no player, so only a player owner loses a count.
			if(player != 0) {
				gc.players[player].LostNode(id);
			}
			gc.players[attackerPlayerID].ConquerNode(id);
			player = attackerPlayerID;

			if(!isTower) {
				gameObject.GetComponent<SpriteRenderer>().sprite = gc.players[attackerPlayerID].playerNode;
			}
			else {
				gameObject.GetComponent<SpriteRenderer>().sprite = gc.players[attackerPlayerID].playerTower;
				gameObject.GetComponentInChildren<TowerController>().towerSprites = gc.players[attackerPlayerID].playerTowers;
			}
		}
	}

	public void AttackAlert(float incomingUnits)
	{
		underAttack = true;
		attackingEnemies = incomingUnits;
		StartCoroutine(alertOff(3f));
	}

	IEnumerator alertOff(float time)
	{
		yield return new WaitForSeconds(time);
		underAttack = false;
		attackingEnemies = 0f;
	}
}
