using System.Collections;
using UnityEngine;


public class Player : MonoBehaviour 
{
	public int id;
	public int team;
	public Material playerMaterial;
	public Sprite playerNode;
	public Sprite playerTower;
	public Sprite[] playerTowers;
	public Sprite playerTroops;
	public RuntimeAnimatorController troopsAnim;
	public int nNodes;
	Animator anim;

	GameController gc;

	// Use this for initialization
	void Start () 
	{
		gc = GameObject.Find("GameController").GetComponent<GameController>();
	}
	
	public void ConquerNode(int nodeIndex)
	{
		nNodes++;
	}

	// If loses all nodes, the player is dead
	public void LostNode(int nodeIndex)
	{
		nNodes--;

		if(nNodes <= 0) {
			// If it's the player, go to the Defeat scene
			if(this.id == 1) {
				StartCoroutine(WaitForDefeat(1.5f));
			}
			else { // If it's not the player, it won
				
				GameObject[] troops = GameObject.FindGameObjectsWithTag("Troops");
				for(int i = 0; i < troops.Length; i++) {
					if(troops[i].GetComponent<TroopsController>().team == team) {
						Destroy(troops[i]);
					}
				}
				gc.CheckVictory();
			}			
		}
	}

	IEnumerator WaitForDefeat(float waitTime){
		
		yield return new WaitForSeconds(waitTime);
		
		GameObject.Find("GameController").GetComponent<GameOver>().Defeat();
	}
}
