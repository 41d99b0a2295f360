using UnityEngine;

/// <summary>
/// Base of the AI levels. MapGenerator copies a template's attack timer range onto the AI player
/// it adds the level to; each level sets me in its Start.
/// </summary>
public class AIController : MonoBehaviour
{
    public float minAttackTimer;
    public float maxAttackTimer;
    protected Player me;
}
