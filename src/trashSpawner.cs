using UnityEngine;

/// <summary>
/// Spawns a random prefab at a random point every timeGap seconds after a 5-second delay.
/// </summary>
public class trashSpawner : MonoBehaviour
{
    public GameObject[] trash;
    public float timeGap = 5;

    void Start()
    {
        InvokeRepeating("spawn", 5f, timeGap);
    }

    public void spawn() {
   
        // Upper bound is exclusive, so only prefabs 0 to 3 are used; the array needs at least four
        // entries.
        int trashIndex = Random.Range(0, 4);
        int initiatorPointX = Random.Range(-10, 86);
        int initiatorPointY = Random.Range(20, -39);

        GameObject go = Instantiate<GameObject>(trash[trashIndex], new Vector3(initiatorPointX, initiatorPointY, 0), Quaternion.identity);
        go.transform.SetParent(transform, true);
    }
}
