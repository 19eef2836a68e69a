/*
 * Drives a Rigidbody2D like a car: SetInputVector stores steering (x) and throttle (y), and each
 * physics step pushes along the body's up axis and rotates it to an accumulated angle.
 */
using UnityEngine;

public class carController : MonoBehaviour
{
    public float accFac = 30f;
    public float turnFac;

    float accelInput;
    float steeringInput;
    Rigidbody2D _rb;
    float rotAngle;

    void Awake() {
        _rb = GetComponent<Rigidbody2D>();
    }

    void Update() {
    }

    void FixedUpdate() {
        ApplyEngineForce();
        ApplyingSteering();
    }

    void ApplyEngineForce() {
        Vector2 accelForce = transform.up * accelInput * accFac;
        _rb.AddForce(accelForce, ForceMode2D.Force);
    }
    
    void ApplyingSteering() {
        // Positive steering lowers the angle, turning clockwise.
        rotAngle -= steeringInput * turnFac;
        _rb.MoveRotation(rotAngle);
    }

    public void SetInputVector(Vector2 InputVector) {
        steeringInput = InputVector.x;
        accelInput = InputVector.y;
    }
}
