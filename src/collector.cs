/*
 * Counts trash touched by this object's trigger: each hit plays "tvn", updates the HUD through
 * uiManager.Add and destroys the trash object.
 */
using UnityEngine;

public class collector : MonoBehaviour
{
    public int collectedTrash = 0;

    public void AddCollected() {
        collectedTrash++;
        AudioManager.Instance.Play("tvn");
        uiManager.Instance.Add(collectedTrash);
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if ( coll.gameObject.tag == "Trash") {
            AddCollected();
            Destroy(coll.gameObject);
        }
    }

    public void ResetCount() {
        collectedTrash = 0;
    }
}
