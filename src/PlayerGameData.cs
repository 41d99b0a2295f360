/*
 * A serializable record of progress and settings written by JsonUtility; the static current
 * instance is the shared live copy and, being static, is not serialized itself.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class PlayerGameData
{
    public static PlayerGameData current = new PlayerGameData();

    public int stage = 1;
    public float stageProgress = 0;
    public bool gameCompleted = false;
    public float musicVolume = 100f;
    public float effectsVolume = 100f;
    public bool tutorialPlayed = false;
    public List<int> selectedMaps = new List<int>();
    public string playerName = "anonymous";
    public float version = 0.1f;
}
