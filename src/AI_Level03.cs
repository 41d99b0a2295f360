/*
 * Runs a computer opponent that attacks like the lower levels but holds back nodes under attack
 * and reinforces more freely, then spends mana on a shield or a regeneration. A node without enemy
 * neighbours may also feed a weaker friend that borders no enemy once its own strength exceeds 20.
 * The spell step shields the first threatened node through a delayed coroutine, and casts
 * regeneration on the weakest node only when at least 6 mana is available.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AI_Level03 : AIController
{
    private float attackTimer;

    void Start()
    {
        me = GetComponent<Player>();

        attackTimer = Random.Range(minAttackTimer, maxAttackTimer);
    }

    void FixedUpdate()
    {
        attackTimer -= Time.fixedDeltaTime;

        if (attackTimer <= 0f)
        {
            List<GameObject> availableNodes = new List<GameObject>();

            GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
            GameObject[] nodeList = gc.nodeList;

            for (int i = 0; i < nodeList.Length; i++)
            {
                if (nodeList[i].GetComponentInChildren<NodeController>().player == me.id)
                {
                    availableNodes.Add(nodeList[i]);
                }
            }

            for (int i = 0; i < availableNodes.Count; i++)
            {
                NodeController myNode = availableNodes[i].GetComponentInChildren<NodeController>();

                List<GameObject> adjacentNodes = myNode.adjacentNodes;

                // A node flagged underAttack keeps its troops this pass and does not update its
                // noAdjacentEnemies flag either.
                if (!myNode.underAttack)
                {
                    List<GameObject> adjacentEnemies = new List<GameObject>();
                    for (int j = 0; j < adjacentNodes.Count; j++)
                    {
                        if (adjacentNodes[j].GetComponentInChildren<NodeController>().player != me.id)
                        {
                            adjacentEnemies.Add(adjacentNodes[j]);
                        }
                    }

                    int target = -1;

                    // Has enemies nodes adjacent
                    if (adjacentEnemies.Count > 0)
                    {
                        myNode.noAdjacentEnemies = false;
                        
                        float minStrength = myNode.currentStrength;
                        for (int j = 0; j < adjacentEnemies.Count; j++)
                        {
                            if (adjacentEnemies[j].GetComponentInChildren<NodeController>().currentStrength <= minStrength)
                            {
                                // target indexes adjacentNodes, so the enemy's position is looked
                                // up there rather than in adjacentEnemies.
                                target = adjacentNodes.IndexOf(adjacentEnemies[j]);
                                minStrength = adjacentEnemies[j].GetComponentInChildren<NodeController>().currentStrength;
                            }
                        }
                    }

                    // Doesn't have enemies nodes adjacent
                    else
                    {
                        myNode.noAdjacentEnemies = true;

                        float minStrength = myNode.currentStrength;
                        for (int j = 0; j < adjacentNodes.Count; j++)
                        {
                            NodeController node = adjacentNodes[j].GetComponentInChildren<NodeController>();

                            // The second clause lets a node above 20 reinforce any weaker
                            // neighbour: own 25 with a neighbour of 10 flagged as bordering no
                            // enemy still chooses it, while own 18 would skip it.
                            if (node.currentStrength < minStrength && (!node.noAdjacentEnemies || myNode.currentStrength > 20f))
                            {
                                target = j;
                                minStrength = adjacentNodes[j].GetComponentInChildren<NodeController>().currentStrength;
                            }
                        }
                    }

                    if (target != -1)
                    {
                        List<GameObject> nodeList2 = new List<GameObject>();

                        nodeList2.Add(availableNodes[i]);
                        nodeList2.Add(adjacentNodes[target].transform.GetChild(0).gameObject);
                        myNode.SendTroops(nodeList2, 0);
                    }
                }
            }

            // Spells casting
            ManaController manaController = GetComponent<ManaController>();

            // The shield needs only the 4 mana tested here; regeneration adds its own 6 mana test
            // below.
            if (manaController.currentMana >= 4f)
            {
                int spellTarget = -1;

                // Always looking for the weakest node
                float minStrength = 30f;
                for (int j = 0; j < availableNodes.Count; j++)
                {
                    NodeController node = availableNodes[j].GetComponentInChildren<NodeController>();

                    // Defensive spell casting
                    if (node.underAttack && node.attackingEnemies >= node.currentStrength && !node.isTower)
                    {
                        StartCoroutine(RaiseShield(availableNodes[j].transform.GetChild(0).gameObject, 2f));
                        // break stops the scan at the first threatened node, so at most one shield
                        // is queued per pass; a regeneration target already chosen from earlier
                        // nodes is still cast below.
                        break;
                    }
					// Regeneration spell casting
					else if (manaController.currentMana >= 6f && node.currentStrength < minStrength && !node.isTower)
                    {
                        // Example with 6 mana: non-tower nodes at 14 then 22 pick the 14, since 22
                        // is not below the running minimum.
                        spellTarget = j;
                        minStrength = node.currentStrength;
                    }
                }

                if (spellTarget != -1)
                {
                    Spell regenSpell = SpellCaster.spells[0];

                    regenSpell.castSpell(availableNodes[spellTarget].transform.GetChild(0).gameObject, me.id);
                }
            }

            attackTimer = Random.Range(minAttackTimer, maxAttackTimer);
        }
    }

    IEnumerator RaiseShield(GameObject targetNode, float waitTime)
    {
        // WaitForSeconds counts scaled time, so the 2 second delay stretches or stops with
        // Time.timeScale.
        yield return new WaitForSeconds(waitTime);

        // Index 1 of SpellCaster.spells is the spell cast as the shield, on the node's first child
        // for me.id.
        Spell raiseShieldSpell = SpellCaster.spells[1];

        raiseShieldSpell.castSpell(targetNode, me.id);
    }
}
