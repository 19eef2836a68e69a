/*
 * Turns this object about z each frame to face the mouse pointer in world space, using
 * Camera.main.
 */
using UnityEngine;

public class rotator : MonoBehaviour {
    void Update()
    {
        Vector3 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler (0f, 0f, angle);
    }
}
