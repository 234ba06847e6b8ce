using Photon.Pun;
using UnityEngine;

/// <summary>
/// This object tracks grabs in a two-state machine. It explodes only through TryExplosion or the
/// RPC, and both are called from outside.
/// </summary>
public class Falatorio : MonoBehaviourPunCallbacks
{
    // Enum to represent the possible states of this object: idle or active.
    // This is like a code version of a binary switch. It is either active or not.
    private enum State { Idle, Active }

    // The currently active state.
    private State currentState = State.Idle;

    // Reference to the PhysGrabObject that determines if this object is being held or not.
    public PhysGrabObject physGrabObject;

    // The cooldown for when this object will start to talk and when the next sentence will be.
    // In this example, we wait 1-3 seconds.
    private float coolDownUntilNextSentence = 0.5f;
    
    /// <summary>
    /// This is required by Explode. If it is missing, Explode logs and does nothing.
    /// </summary>
    private ParticleScriptExplosion particleScriptExplosion;

    /// <summary>
    /// This is a percentage, 0 to 100. A value of 25 means a 0.25 chance per TryExplosion.
    /// </summary>
    [Range(0f, 100f)]
    public float ExplosionChance = 25f;

    /// <summary>
    /// Center is used for the sound and the blast. Without it, Explode aborts and StartExplosionRpc
    /// throws when it plays the sound.
    /// </summary>
    public Transform Center;

    /// <summary>
    /// The flag is never cleared, so each object explodes at most once.
    /// </summary>
    private bool isExploding = false;

    /// <summary>
    /// The sound is played on every client at Center, from the RPC.
    /// </summary>
    public Sound PreExplosionSound;

    /// <summary>
    /// This only logs missing references. It does not disable the component.
    /// </summary>
    private void Start()
    {
        // Automatically get the ParticleScriptExplosion component if it's attached to the same GameObject
        particleScriptExplosion = GetComponent<ParticleScriptExplosion>();

        if (particleScriptExplosion == null)
        {
            Debug.LogError("ParticleScriptExplosion component not found!");
        }

        // Check if the Center transform is assigned
        if (Center == null)
        {
            Debug.LogError("Center transform is not assigned!");
        }
    }

    /// <summary>
    /// The state machine only runs in multiplayer.
    /// </summary>
    private void Update()
    {
        // The script should only run in a multiplayer game.
        // This is a control script that makes sure we only run the object state code if we are in a multiplayer game.
        if (SemiFunc.IsMultiplayer())
        {
            // This switch statement is used to determine what to do depending on the current state.
            // So, are we idle or active? This is the question it asks.
            switch (currentState)
            {
                // Idle checks for the local player's grab.
                case State.Idle:
                    // This checks for a new grab.
                    StateIdle();
                    break;
                // Active lasts a single frame.
                case State.Active:
                    // This returns straight to idle with a cooldown.
                    StateActive();
                    break;
            }
        }
    }

    // This method is used to check if the player has grabbed this object.
    // This object in this case is the chicken jockey.
    private void StateIdle()
    {
        // Check if we have cooldown until the next sentence and if this item was recently grabbed
        if (coolDownUntilNextSentence > 0f && physGrabObject.grabbed)
        {
            // The cooldown only decreases while the object is held, as in the talkers.
            coolDownUntilNextSentence -= Time.deltaTime;
            return;
        }

        // PhysGrabber.instance may be absent. Without it, the object stays idle.
        if (PhysGrabber.instance != null)
        {
            if (PhysGrabber.instance.grabbed && PhysGrabber.instance.grabbedPhysGrabObject == physGrabObject)
            {
                // Becoming Active triggers nothing beyond the log line.
                currentState = State.Active;
                Debug.Log("CHICKEN JOCKEY activated!");
            }
        }
    }

    // This method is used to keep track if the object has been released.
    private void StateActive()
    {
        // Both branches return to idle with a 1 to 3 second cooldown, so Active lasts exactly one
        // frame.
        if (PhysGrabber.instance.grabbed && PhysGrabber.instance.grabbedPhysGrabObject != physGrabObject)
        {
            currentState = State.Idle;
            coolDownUntilNextSentence = Random.Range(1f, 3f);
        }
        else
        {
            currentState = State.Idle;
            coolDownUntilNextSentence = Random.Range(1f, 3f);
        }
    }

    /// <summary>
    /// This runs on every client through Invoke, so each client spawns its own blast locally.
    /// </summary>
    public void Explode()
    {
        if (particleScriptExplosion == null)
        {
            Debug.LogError("particleScriptExplosion is null. Attach the component.");
            return;
        }

        if (Center == null)
        {
            Debug.LogError("Center transform is not assigned.");
            return;
        }

        // The blast is spawned at Center. Any missing reference has already returned above.
        particleScriptExplosion.Spawn(
            Center.position,
            3f,
            150,
            150,
            2f,
            false,
            false,
            5f);

        // Mark the PhysGrabObject as dead
        physGrabObject.dead = true;

    }

    /// <summary>
    /// Only the master rolls, so all clients agree on whether an explosion happens.
    /// </summary>
    public void TryExplosion()
    {
        // Only the master calculates the random chance and triggers the explosion
        if (SemiFunc.IsMasterClient())
        {
            // Calculate random outcome on the master client
            bool shouldExplode = Random.Range(0f, 1f) < (ExplosionChance / 100f);

            // If the master says "explode" and we're not already exploding, tell everyone to start
            if (!isExploding && shouldExplode)
            {
                // Starts the explosion for all clients (including the master)
                photonView.RPC(nameof(StartExplosionRpc), RpcTarget.All);
            }
        }
    }


    /// <summary>
    /// This runs on all clients, sets the guard, plays the warning sound, and schedules Explode
    /// after 1.1 s.
    /// </summary>
    [PunRPC]
    public void StartExplosionRpc()
    {
        // This runs on every client, so we all set isExploding = true
        // and all spawn the pre-explosion sound in the exact same position
        isExploding = true;

        // Spawn the pre-explosion sound
        if (PreExplosionSound != null)
        {
            // Center is dereferenced here without a check, so it must be assigned.
            PreExplosionSound.Play(Center.position, 1f, 1f, 1f, 1f);
        }

        // Schedule the actual explosion in 1.1 seconds on all clients
        Invoke(nameof(Explode), 1.1f);
    }
}
