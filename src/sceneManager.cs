/*
 * Persistent singleton that wraps Unity's SceneManager by build index: index 0 is the menu that
 * loadMenu opens and that other classes test GetScene against, and index 1 is the game scene that
 * startGame opens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
public class sceneManager : MonoBehaviour
{
    static sceneManager instance;
    public static sceneManager Instance {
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

    public void loadMenu() {
        SceneManager.LoadScene(0);
    }

    public void startGame() {
        SceneManager.LoadScene(1);
    }

    public int GetScene() {
        return SceneManager.GetActiveScene().buildIndex;
    }
}
