using UnityEngine;

/// <summary>
/// While the object is held, this pushes it around a horizontal circle with acceleration forces.
/// </summary>
public class GiraGirandoPo : MonoBehaviour
{
    // Reference to the PhysGrabObject that handles pickup detection.
    private PhysGrabObject physGrabObject;

    // The force amount that will be applied.
    public float forceAmount = 50f;

    // Radius of the rotation circle.
    public float rotationRadius = 1.5f;

    // Angular speed (speed of rotation).
    public float rotationSpeed = 3f;

    // Current angle (angle of rotation).
    private float angle = 0f;

    // Reference to the object's Rigidbody (to apply the force).
    private Rigidbody rb;

    // Offset of the object to start the rotation.
    private Vector3 centerOffset;

    /// <summary>
    /// Both components are required. FixedUpdate uses them without null checks.
    /// </summary>
    void Start()
    {
        // physGrabObject must be found, or FixedUpdate throws.
        physGrabObject = GetComponent<PhysGrabObject>();
        // The Rigidbody receives the circular push.
        rb = GetComponent<Rigidbody>();
        // Angle 0 on the circle is +X times the radius, so the first chord starts from that point.
        centerOffset = Vector3.right * rotationRadius;
    }

    /// <summary>
    /// The push runs on the physics step while the object is grabbed by anyone.
    /// </summary>
    void FixedUpdate()
    {
        // When the object is released, angle and centerOffset freeze, and the circle resumes from
        // there on the next grab.
        if (physGrabObject.grabbed)
        {
            // Increment the angle based on rotation speed.
            angle += rotationSpeed * Time.fixedDeltaTime;

            // Calculate the next point in the circle.
            Vector3 newOffset = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * rotationRadius;
            // The chord between consecutive circle points points roughly along the tangent, so the
            // push goes around the circle.
            Vector3 forceDir = newOffset - centerOffset;
            // Only the direction is kept, so the push is always forceAmount regardless of
            // rotationSpeed or radius.
            Vector3 force = forceDir.normalized * forceAmount;
            // ForceMode.Acceleration ignores mass, so every body gets the same push. Vertical
            // force is dropped.
            rb.AddForce(new Vector3(force.x, 0, force.z), ForceMode.Acceleration);
            // The new point is stored so the next chord starts where this one ended.
            centerOffset = newOffset;
        }
    }
}
