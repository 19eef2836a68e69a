/*
 * Runs the round's energy countdown. gameStarted resets time and light and starts the timer
 * coroutine, which drains time each frame, sets the Light2D to time/10 and calls Die when time
 * drops below zero. Die returns to the menu through uiManager.LoadMainMenu, which calls ResetGame;
 * ResetGame stops the coroutine and restores time and the collector's count. The instance persists
 * across scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class gameManager : MonoBehaviour
{
    static gameManager instance;
    public collector battery;
    public Light2D _light;
    public float maxIntensity;
    public float minIntensity;
    public float timeRemaining = 15f;

    [System.NonSerialized]
    public float time;

    public bool dead;

    public static gameManager Instance {
        get { return instance; } 
        set { instance = value; }
    }

    void Awake() {
        MakeSingleton();
    }

    void MakeSingleton() {
        if (Instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }
    }

    public void gameStarted() {
        time = timeRemaining;
        dead = false;
        _light.intensity = minIntensity;
        // Starts the round's one timer; ResetGame stops it when the menu comes back.
        StartCoroutine(timer());
    }

    public void Die() {
        dead = true;
        AudioManager.Instance.Play("death");
        sceneManager.Instance.loadMenu();
        uiManager.Instance.LoadMainMenu();
    }

    public void ResetGame() {
        StopAllCoroutines();
        sceneManager.Instance.loadMenu();
        AudioManager.Instance.Play("theme");
        time = timeRemaining;
        battery.collectedTrash = 0;
    }

    IEnumerator timer() {
        while (!dead) {
            time -= Time.deltaTime;
            // Waits one frame; deltaTime is scaled, so the countdown halts while timeScale is 0.
            yield return null;
            // With 15 seconds left the intensity is 1.5; at 5 seconds it is 0.5.
            _light.intensity = time / 10f;
            if (time < 0f) Die();
        }
    }
}
