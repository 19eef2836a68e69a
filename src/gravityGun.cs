/*
 * Pulls, holds and throws trash along this object's right axis. Each frame a ray of maxDistance is
 * cast against triggerMask, and while Fire1 is held a hit body is pushed toward this object. Trash
 * entering the trigger becomes held and follows the muzzle each frame until Fire2 launches it
 * forward. _rayColor records the frame's state for the editor gizmo.
 */
using UnityEngine;

public class gravityGun : MonoBehaviour
{
    public float maxDistance;
    public LayerMask triggerMask;
    public float attractSpeed;
    public float pushForce;
    public int max_load = 5;
    public Transform muzzle;

    public GameObject held;

    rayColor _rayColor = rayColor.unactive;
    
    Rigidbody2D rigb;

    void Update()
    {
        _rayColor = rayColor.unactive;
        RaycastHit2D triggerRay = Physics2D.Raycast(transform.position, transform.right, maxDistance, triggerMask);
        if (Input.GetButton("Fire1")) {
            _rayColor = rayColor.active;
            // Returning here also skips the held-object step below for this frame.
            if (triggerRay.collider == null) return;
            _rayColor = rayColor.hit;
            rigb = triggerRay.collider.gameObject.GetComponent<Rigidbody2D>();
            // Force scales with distance: a hit 4 units away gets 4 × attractSpeed × deltaTime.
            rigb.AddForce((transform.position - new Vector3(triggerRay.point.x, triggerRay.point.y)) * attractSpeed * Time.deltaTime);
        }
        
        if (held != null) {
            held.GetComponent<Rigidbody2D>().MovePosition(muzzle.position);
            if (Input.GetButton("Fire2")) {
                AudioManager.Instance.Play("piew");
                _rayColor = rayColor.launch;
                held.GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector3.right) * pushForce * Time.deltaTime;
                held = null;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Trash") {
            held = coll.gameObject;
            AudioManager.Instance.Play("tn");
        }
    }

    enum rayColor {
        unactive,
        active,
        hit,
        launch
    }

    void OnDrawGizmos() {
        // White when idle, blue while firing, green on a hit, red when launching.
        Gizmos.color = _rayColor == rayColor.unactive ? Color.white : _rayColor == rayColor.active ? Color.blue : _rayColor == rayColor.launch ? Color.red : Color.green;
        Vector3 direction = transform.TransformDirection(Vector3.right) * maxDistance;
        Gizmos.DrawRay(transform.position, direction);
    }
}
