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
   
        // Upper bound is exclusive, so any prefab of the array can be picked.
        int trashIndex = Random.Range(0, trash.Length);
        int initiatorPointX = Random.Range(-10, 86);
        int initiatorPointY = Random.Range(20, -39);

        GameObject go = Instantiate(trash[trashIndex], new Vector3(initiatorPointX, initiatorPointY, 0), Quaternion.identity);
        go.transform.SetParent(transform, true);
    }
}
