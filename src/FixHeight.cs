/*
 * Editor tools run from the component's context menu. FixRoads flattens every road marker under
 * the "Road Objects" child to the height field. The two position commands drop one object, or each
 * child of parent, onto whatever surface lies below it.
 */
using UnityEngine;
using EasyRoads3Dv3;

public class FixHeight : MonoBehaviour {
    /// <summary>
    /// parent is the group used by FixObjectsPosition; obj is the single target for
    /// FixObjectPosition.
    /// </summary>
    public Transform parent, obj;
    public Vector3 rotation;
    /// <summary>
    /// Height in world units given to every road marker by FixRoads.
    /// </summary>
    public float height = 5;

    [ContextMenu("FixRoads")]
    void FixRoads()
    {
        // This local shadows the parent field; FixRoads only uses the "Road Objects" child.
        Transform parent = transform.FindChild("Road Objects");
        for (int i = 0; i < parent.childCount; i++)
        {
            // Each child must carry an ERModularRoad component, or rd is null.
            ERModularRoad rd = parent.GetChild(i).GetComponent<ERModularRoad>();
            rd.followTerrainContours = false;
            for (int n = 0; n < rd.markers.Count; n++)
            {
                rd.markers[n].followTerrainContours = false;
                rd.markers[n].position = new Vector3(rd.markers[n].position.x, height, rd.markers[n].position.z);
            }
        }
    }
    [ContextMenu("FixObjectsPosition")]
    void FixObjectsPosition()
    {
        if (parent == null)
        {
            Debug.LogError("Choose parent");
            return;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            FixPosition(parent.GetChild(i));
        }
    }
    [ContextMenu("FixObjectPosition")]
    void FixObjectPosition()
    {
        if (obj == null)
        {
            Debug.LogError("Choose object");
            return;
        }
        FixPosition(obj);
    }
    /// <summary>
    /// Needs a Renderer on t or one of its children. If the ray hits nothing, t is left at y =
    /// 1000.
    /// </summary>
    void FixPosition(Transform t)
    {
        Renderer renderer = t.GetComponent<Renderer>();
        if (renderer == null) renderer = t.GetComponentInChildren<Renderer>();
        RaycastHit hit;
        Vector3 pos = t.position;
        // Lifts the object above the scene so the downward ray starts over any ground.
        pos.y = 1000;
        t.position = pos;
        Vector3 pos2 = pos;
        // The ray starts at the bottom of the renderer's bounds, read after the lift.
        pos2.y = renderer.bounds.center.y - renderer.bounds.size.y / 2;
        if (Physics.Raycast(pos2, new Vector3(0, -1, 0), out hit))
        {
            // For example, with the pivot at 1000, the bounds bottom at 998 and ground at 10, the
            // hit distance is 988. The pivot goes to 12 and the bottom rests at 10.
            pos.y -= hit.distance;
            t.position = pos;
        }
    }
}
