/*
 * Holds no logic; trash is recognised by its "Trash" tag.
 */
using UnityEngine;

public class trash : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
