using UnityEngine;

/// <summary>
/// After a hard grounded impact, this drives the body around a horizontal circle for a fixed time,
/// through its velocity.
/// </summary>
public class GiraGiraEin : MonoBehaviour
{
    // Radius of the circular path in world space (e.g., meters).
    // This controls how large the orbit (circular path) around the center will be.
    public float rotationRadius = 1f;

    // Speed at which the object rotates in degrees per second.
    // 'angularSpeed' determines how fast the object will move around the circular path.
    public float angularSpeed = 360f;

    // Duration in seconds for which the object rotates after detecting a hard impact.
    // The object will rotate for this amount of time before stopping.
    public float duration = 2f;

    // Minimum collision force needed before triggering rotation.
    // If the impact force is less than this, the rotation won't be triggered, preventing minor impacts from initiating the rotation.
    public float minImpactForce = 2f;

    // Distance to check "grounded" state to ensure there is actual contact with the ground.
    // This helps to prevent the object from rotating while in the air or not making contact with the ground.
    public float groundCheckDistance = 0.15f;

    // State variables to track rotation
    private bool rotating = false;        // Flag to indicate whether the object is currently rotating.
    /// <summary>
    /// This counts down in FixedUpdate. Rotation stops at zero or below.
    /// </summary>
    private float rotateTimer = 0f;       // Timer to track the remaining duration the object should rotate.
    /// <summary>
    /// The angle is in radians. 360°/s with a 0.02 s step adds about 0.1257 rad per step.
    /// </summary>
    private float currentAngle = 0f;      // The current angle of rotation in radians, used to calculate position on the circular path.

    /// <summary>
    /// A Rigidbody is required. FixedUpdate writes to its velocity without a null check.
    /// </summary>
    private Rigidbody rb;                 // Reference to the Rigidbody component of the object, used to manage physics.
    /// <summary>
    /// The impact position becomes the circle center. The body starts at angle 0, which on the
    /// circle lies rotationRadius away along +X.
    /// </summary>
    private Vector3 centerPoint;          // The point around which the object will rotate (this is the center of the circular path).

    /// <summary>
    /// rb must be present, or rotation throws once it is triggered.
    /// </summary>
    private void Start()
    {
        // Get the Rigidbody component when the script starts.
        rb = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// While already rotating, new impacts are ignored, so the center point stays fixed for the
    /// whole spin.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        // Trigger rotation if not already rotating, a strong enough impact occurs, and the object is grounded.
        if (!rotating && collision.relativeVelocity.magnitude > minImpactForce && IsGrounded())
        {
            // Rotation starts only if the impact is harder than minImpactForce and the object is
            // grounded.
            rotating = true;                           // Set rotating flag to true, meaning the object should spin.
            // With duration 2 s and a 0.02 s step, the spin lasts about 100 physics steps.
            rotateTimer = duration;                    // Set timer to the chosen duration for how long the object should rotate.
            
            // Define the center of the circular path as the object's current position.
            // This means the object will rotate around its current position, creating a orbit-like motion.
            centerPoint = transform.position;
            
            // Angle 0 is the +X point of the circle, so the first step pulls the body about
            // rotationRadius sideways in one step.
            currentAngle = 0f;                         // Reset the angle to zero to start rotation from the initial position.
        }
    }

    /// <summary>
    /// This runs on the physics step so the velocity targets match Time.fixedDeltaTime.
    /// </summary>
    private void FixedUpdate()
    {
        // Update rotation while the rotating flag is true.
        if (rotating)
        {
            // The timer counts down in fixed steps.
            rotateTimer -= Time.fixedDeltaTime;                        // Decrement the timer by the fixed time step.
            // On stop, horizontal velocity is cleared but vertical velocity is kept, so a falling
            // body keeps falling.
            if (rotateTimer <= 0f)
            {
                // Stop rotating after the duration has elapsed.
                rotating = false;
                // Reset horizontal velocity while preserving vertical fall motion.
                rb.velocity = new Vector3(0f, rb.velocity.y, 0f);
            }
            else
            {
                // Increase the current angle based on angular speed (converted to radians per fixed frame).
                currentAngle += angularSpeed * Mathf.Deg2Rad * Time.fixedDeltaTime;
                
                // Calculate the new target position on the circular path (X-Z plane used in example).
                // This calculation uses the object's angle and radius to find a new position in a circle around the center point.
                Vector3 desiredCircularPos = new Vector3(
                    Mathf.Cos(currentAngle),
                    0f, // Y component is ignored to avoid changing vertical position.
                    Mathf.Sin(currentAngle)
                ) * rotationRadius;
                
                // Calculate the actual target position by offsetting by the center point.
                // The center point is the pivot around which the object rotates, ensuring the object moves in a circle.
                Vector3 targetPos = centerPoint + desiredCircularPos;

                // Instead of directly setting position, calculate the required velocity to move toward the target position.
                // This method ensures that the object moves smoothly towards the target without causing sudden jumps.
                Vector3 neededVelocity = (targetPos - transform.position) / Time.fixedDeltaTime;

                // Set the rigid body's velocity to the calculated value to gradually move towards the target position.
                // We keep the Y velocity unchanged to prevent vertical movement (ensuring it doesn't "float" upward).
                rb.velocity = new Vector3(neededVelocity.x, rb.velocity.y, neededVelocity.z);
            }
        }
    }

    // Check if the object is grounded by using a raycast downwards.
    // This is important for detecting if the object is touching the ground before allowing rotation to occur.
    private bool IsGrounded()
    {
        // Raycast downwards from the object's position and check if it is within a small distance from the ground.
        // This is important for preventing the object from rotating while it's not in contact with the ground.
        return Physics.Raycast(transform.position, Vector3.down, groundCheckDistance + 0.01f);
    }
}
