/*
 * Gathers the battle's node slots and players at start, counts each player's nodes for victory
 * checks, and fades the music before declaring a win. CheckVictory starts a delayed victory whose
 * coroutine turns on the fade that Update runs each frame, then calls GameOver.Victory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public static bool playingTutorial;
    
    public GameObject[] nodeList;
    public NodeController[] nodeControllerList;
    public Player[] players;

    private AudioSource musicSource;
    private bool fadingOut;
    private float lastVolume;
    
    void Start()
    {
        // Never dim screen
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Update node list
        nodeList = GameObject.FindGameObjectsWithTag("NodeSlot");
        // Sized to nodeList so UpdateNodeControllers can refill it slot by slot.
        nodeControllerList = new NodeController[nodeList.Length];
        UpdateNodeControllers();

        // Player list and in-game nodes list
        GameObject playersGO = GameObject.Find("Players");
        int nPlayers = playersGO.transform.childCount;
        players = new Player[nPlayers];
        for (int i = 0; i < nPlayers; i++)
        {
            // Players are taken in child order under the Players object, and that order is the
            // index CheckVictory tests.
            players[i] = playersGO.transform.GetChild(i).GetComponent<Player>();
        }
        for (int i = 0; i < nPlayers; i++)
        {
            for (int j = 0; j < nodeList.Length; j++)
            {
                if (nodeList[j].GetComponentInChildren<NodeController>().player == players[i].id)
                {
                    players[i].nNodes++;
                }
            }
        }

        // Music source
        GameObject audioController = GameObject.Find("AudioController");
        musicSource = audioController.transform.GetChild(0).GetComponent<AudioSource>();
    }

    void Update()
    {
        if (fadingOut)
            musicFadeOut();
    }

    public void UpdateNodeControllers()
    {
        for (int i = 0; i < nodeList.Length; i++)
        {
            nodeControllerList[i] = nodeList[i].GetComponentInChildren<NodeController>();
        }
    }

    public void CheckVictory()
    {
        int deadPlayers = 0;
        int lastPlayerAlive = 0;

        int playerLenght = players.Length;
        for (int i = 0; i < playerLenght; i++)
        {
            if (players[i].nNodes == 0)
            {
                deadPlayers++;
            }
            else
            {
                // Ends as the highest index still holding nodes.
                lastPlayerAlive = i;
            }
        }
        
        // With four players holding 0, 6, 0 and 0 nodes, three are dead, 3 >= 2, and the last
        // alive is index 1, so victory is scheduled unless the tutorial is running.
        if (deadPlayers >= (playerLenght - 2) && lastPlayerAlive == 1 && !playingTutorial)
        {
            StartCoroutine(WaitForVictory(1.5f));
        }
    }

    IEnumerator WaitForVictory(float waitTime)
    {
        lastVolume = musicSource.volume;
        fadingOut = true;

        yield return new WaitForSeconds(waitTime);

        GetComponent<GameOver>().Victory();
    }

    // Fade out music
    void musicFadeOut()
    {
        // Drops one volume unit per second, so a volume of 0.6 reaches 0 in about 0.6 s, inside
        // the 1.5 s wait.
        musicSource.volume -= 1f * Time.deltaTime;

        if (musicSource.volume <= 0f)
        {
            fadingOut = false;
            musicSource.Stop();
            // Restoring the saved volume after Stop leaves the source at its old level for later
            // playback.
            musicSource.volume = lastVolume;
        }
    }
}
