/*
 * Keeps one instance alive across scene loads: the first to wake becomes Instance and survives
 * loading, and any later copy destroys its GameObject.
 */
using UnityEngine;

public class constantObjects : MonoBehaviour
{
    static constantObjects instance;
    public static constantObjects Instance {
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
}
