/*
 * Persistent singleton that drives the menu, HUD and pause screen. Update shows the energy
 * countdown rounded up, plays "tick" once per new whole number at 5 or below, and toggles pause on
 * Escape outside the menu scene. Pause and Resume flip Time.timeScale. StartGame loads the game
 * scene and starts gameManager's round, while LoadMainMenu returns to the menu and resets the
 * round. Add shows collector's count and grants increaseTime extra energy.
 */
using UnityEngine;
using TMPro;

public class uiManager : MonoBehaviour
{
    static uiManager instance;
    public static uiManager Instance {
        get { return instance; } 
        set { instance = value; }
    }
    private bool paused;
    public GameObject PauseScreen;
    public GameObject mainMenu;
    public GameObject hud;
    public bool stopTime;

    public TMP_Text trashCount;

    public TMP_Text timer;

    public float increaseTime = 5f;
    [Header("misc")]
    public float fadeIncrement;

    bool nbrchange = false;

    int solidnbr = 0;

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

    void Start() {
        // Scene 0 is the menu: showing it also runs Resume and gameManager.ResetGame.
        if (sceneManager.Instance.GetScene() == 0) LoadMainMenu();
        Resume();
        PauseScreen.SetActive(false);
    }

    void Update() {
        // nbrchange marks a change in the displayed whole number: time 5.3 shows 6, and falling to
        // 4.9 shows 5 and sets the flag, so one tick plays per number.
        if (solidnbr != (int)Mathf.Ceil(gameManager.Instance.time)) {
            nbrchange = true;
        }
        solidnbr = (int)Mathf.Ceil(gameManager.Instance.time);
        timer.text = "energy remaining : " + solidnbr.ToString();
        if (Mathf.Ceil(gameManager.Instance.time) <= 5f && nbrchange) {
            nbrchange = false;
            AudioManager.Instance.Play("tick");
        }
        if (Input.GetKeyDown(KeyCode.Escape) && (sceneManager.Instance.GetScene() != 0)) {
            if (!paused) {
                paused = true;
                Pause();
            } else {
                paused = false;
                Resume();
            }
        }
    }

    public void Pause() {
        stopTime = true;
        // Zero timeScale freezes physics and the energy timer's scaled time.
        Time.timeScale = 0;
        PauseScreen.SetActive(true);
        print("game paused");
    }

    public void Resume() {
        paused = false;
        Time.timeScale = 1;
        stopTime = false;
        PauseScreen.SetActive(false);
        print("game resumed");
    }

    public void StartGame() {
        Time.timeScale = 1;
        sceneManager.Instance.startGame();
        gameManager.Instance.gameStarted();
        hud.SetActive(true);
        mainMenu.SetActive(false);
        trashCount.text = "trash collected : 0";
    }

    public void Quit() {
        Application.Quit();
        print("quit game");
    }

    public void LoadMainMenu() {
        mainMenu.SetActive(true);
        hud.SetActive(false);
        Resume();
        sceneManager.Instance.loadMenu();
        gameManager.Instance.ResetGame();
    }

    public void Add(int amount) {
        trashCount.text = "trash collected : " + amount.ToString();
        // Each collected item adds increaseTime, 5 by default, to the energy timer.
        gameManager.Instance.time += increaseTime;
    }
}
