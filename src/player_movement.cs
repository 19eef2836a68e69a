/*
 * Moves a top-down player from raw axis input. Update reads the axes and plays "break" when input
 * stops. The drive coroutine plays "vn" every 0.1 seconds while input is held, until gameManager's
 * dead flag is set. FixedUpdate sets the velocity and faces the input.
 */
using System.Collections;
using UnityEngine;

public class player_movement : MonoBehaviour
{
    Rigidbody2D _rb;

    public float speed;
    Vector2 dir;

    public Vector2 maxVelo;
    public float linearDrag;

    public float offsetAngle;

    bool running = false;

    float angle;

    void Awake() {
        _rb = GetComponent<Rigidbody2D>();
    }

    void Start() {
        StartCoroutine(drive());
    }

    void Update() {
        dir.x = Input.GetAxisRaw("Horizontal");
        dir.y = Input.GetAxisRaw("Vertical");

        if (running && dir.x == 0f && dir.y == 0f) {
            AudioManager.Instance.Play("break");
            running = false;
        }
    }

    IEnumerator drive() {
        while (!gameManager.Instance.dead) {
            if (dir.x != 0f || dir.y != 0f) {
                running = true;
                AudioManager.Instance.Play("vn");
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    void FixedUpdate() {
        _rb.velocity = (dir * speed - _rb.velocity/3f) * Time.fixedDeltaTime;
        // With no input the previous angle is kept.
        angle = dir.magnitude == 0f ? angle : Mathf.Atan2(dir.x, -dir.y) * Mathf.Rad2Deg;
        _rb.rotation = angle + offsetAngle;
    }
}
