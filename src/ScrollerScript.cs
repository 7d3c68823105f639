using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the main camera: keeps the tower of landed boxes, which starts with the object tagged first_box,
/// and moves the camera up as far as the tower's top rises.
/// </summary>
public class ScrollerScript : MonoBehaviour
{
    public float fallDiff;

    private List<GameObject> tower = new List<GameObject>();

    /// <summary>
    /// Both boxes of one landing report each other, so a box the tower already holds is skipped.
    /// </summary>
    public void AddBox(GameObject box) {
        float topHeight = GetTopBox().transform.position.y;
        if (tower.Contains(box)) {
            return;
        }
        tower.Add(box);
        Vector3 cameraPosition = transform.position;
        transform.position = new Vector3(cameraPosition.x, cameraPosition.y + box.transform.position.y - topHeight, cameraPosition.z);
    }

    public GameObject GetTopBox() {
        if (tower.Count == 0) {
            tower.Add(GameObject.FindWithTag("first_box"));
        }
        return tower[tower.Count - 1];
    }
}
