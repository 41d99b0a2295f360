/*
 * Turns mouse or touch drags into troop routes across map nodes, or, while a spell is armed, into
 * a spell cast on release. During a drag, raycasts from the cursor collect Node objects into
 * routeNodes. Each addition gets a connector line and a selection effect, and the route is trimmed
 * when the cursor returns to an earlier node. On release, a route of two or more nodes goes to the
 * origin node's NodeController.SendTroops, and every line and effect is destroyed. The three lists
 * stay in step: one effect per node and one line per consecutive pair.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputControllerSpell : MonoBehaviour {

	/// <summary>
	/// While true, drags build no route, and a mouse release tries the armed spell instead.
	/// </summary>
	public bool casting;
	private bool settingRoute;
	private List<GameObject> routeNodes;
	private GameObject routeOrigin;
	private List<GameObject> routeLines;
	public GameObject connectionLine;
	public GameObject blueSelectionEffect; // selection effect particle system
	public GameObject redSelecctionEffect; // selection effect particle system
	private List<GameObject> selectionEffects;
	private AudioController audioController;

	void Start () {
		routeNodes = new List<GameObject> ();
		routeLines = new List<GameObject> ();
		selectionEffects = new List<GameObject> ();

		audioController = GameObject.Find ("AudioController").GetComponent<AudioController> ();
	}

	void Update () {

		if (!casting) {
			
			if(Input.GetMouseButton(0)){

				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if(Physics.Raycast(ray, out hit)){
					GameObject g = hit.collider.gameObject;

					if (g.tag.Equals("Node")){

						// A route can only start on a node owned by player 1; touching any other
						// node first is ignored.
						if(routeNodes.Count == 0){
							if (g.GetComponent<NodeController>().player == 1) {
								routeNodes.Add (g);
								routeOrigin = g;

								GameObject selectionEffect = Instantiate (blueSelectionEffect, g.transform.position, blueSelectionEffect.transform.rotation);
								selectionEffect.transform.position += new Vector3 (0.0f, 0.3f, 0.0f);

								selectionEffects.Add (selectionEffect);
							}
						} else if(!routeNodes.Contains(g)){
							// The new node's parent object must be listed as adjacent to the
							// previous route node, and the previous node must belong to player 1.
							// So a route may end on a foreign node but cannot pass through one.
							if(routeNodes[routeNodes.Count-1].GetComponent<NodeController>().adjacentNodes.Contains(g.transform.parent.gameObject) && routeNodes[routeNodes.Count-1].GetComponent<NodeController>().player == 1) {
								routeNodes.Add (g);


								GameObject connectionLineAux = Instantiate (connectionLine);
								LineRenderer lr = connectionLineAux.GetComponent<LineRenderer> ();
								lr.material.color = Color.red;
								lr.SetVertexCount (2);
								// Endpoints are flattened to height 0.3, so the line floats just
								// above the board between the last two route nodes.
								lr.SetPosition (0, new Vector3 (routeNodes [routeNodes.Count - 2].transform.position.x, 0.3f,routeNodes [routeNodes.Count - 2].transform.position.z));
								lr.SetPosition (1, new Vector3 (routeNodes[routeNodes.Count-1].transform.position.x, 0.3f, routeNodes[routeNodes.Count-1].transform.position.z));
								routeLines.Add (connectionLineAux);

								GameObject selectionEffect; 
								// Nodes owned by player 1 get the blue effect; nodes with any
								// other owner get the red one.
								if(g.GetComponent<NodeController>().player == 1){
									selectionEffect = Instantiate (blueSelectionEffect, g.transform.position, blueSelectionEffect.transform.rotation);
								} else {
									selectionEffect = Instantiate (redSelecctionEffect, g.transform.position, blueSelectionEffect.transform.rotation);
								}
								selectionEffect.transform.position += new Vector3 (0.0f, 0.3f, 0.0f);

								selectionEffects.Add (selectionEffect);

								audioController.playBloop ();
							}
						} else {

							int index = routeNodes.IndexOf (g);

							// Hovering over the last node changes nothing. An earlier node cuts
							// the route back so that it ends there.
							if(index != routeNodes.Count - 1){
								for (int i = 0; i < routeNodes.Count - (index + 1); i++) {
									Destroy (routeLines [index + i]);
								}
								routeLines.RemoveRange(index, routeNodes.Count - 1 - index);

								for (int i = index + 1; i < routeNodes.Count; i++) {
									Destroy (selectionEffects [i]);
								}
								selectionEffects.RemoveRange (index + 1, selectionEffects.Count - (index + 1));

								routeNodes.RemoveRange(index + 1, routeNodes.Count - (index + 1));
							}
						}
					}
				}
			}

			if(Input.GetMouseButtonUp(0)){
					if(routeNodes.Count > 1){
						// A lone origin node is not a route, so nothing is sent. The same list
						// object is cleared below after this call returns.
						routeOrigin.GetComponent<NodeController>().SendTroops(routeNodes, 0);
					}

					for (int i = 0; i < routeLines.Count; i++) {
						Destroy (routeLines [i]);
					}
					routeLines.Clear ();

					for (int i = 0; i < selectionEffects.Count; i++) {
						Destroy (selectionEffects [i]);
					}
					selectionEffects.Clear ();

					routeNodes.Clear ();
			}
		} else {
			if(Input.GetMouseButtonUp(0)){
					// If the conditions fail, casting stays true, so the player can release again
					// at another position.
					if (SpellCaster.spellBeingCast.checkConditions (Input.mousePosition, 1)) {
						SpellCaster.spellBeingCast.castSpell (Input.mousePosition, 1);
						casting = false;
					}
			}
		}
	}
}
