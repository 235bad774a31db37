/*
 * Drives a minimap. The component follows the player's position on x and z and the player's yaw
 * each frame. It also updates a static list of markers, one UI image per tracked transform.
 * Missions call the static AddMarker and RemoveMarker. Marker construction uses MarkerPrefab and
 * uiRoot, so this Awake must run before any marker is added. Each Marker projects its target
 * through the minimap camera into uiRoot's rectangle and clamps it near the edge when the target
 * is off-map.
 */
using UnityEngine;
using System.Collections.Generic;
public class MiniMap : MonoBehaviour {
    public static GameObject MarkerPrefab;
    public static Transform player;
    public static Camera cam;
    public static Transform camT;
    public static RectTransform uiRoot;
    private static GameObject parentGO;

    Transform _t;
    /// <summary>
    /// Static, so shared by all instances and kept across missions.
    /// </summary>
    static List<Marker> markers = new List<Marker>();

	void Awake () 
    {
        _t = GetComponent<Transform>();
        parentGO = _t.parent.gameObject;
        cam = _t.GetComponentInChildren<Camera>();
        camT = cam.transform;
        // Expects the root's second child to have a first child with a RectTransform; markers are
        // placed inside it.
        uiRoot = _t.root.GetChild(1).GetChild(0).GetComponent<RectTransform>();   
        MarkerPrefab = Resources.Load("Markers/Marker") as GameObject;
    }
	
	void Start () 
    {
        // Read in Start, after every Awake in the scene has run.
        player = Player.t;
	}
	
	void Update () 
    {
        // Keeps its own height, so the camera stays above the player.
        _t.position = new Vector3(player.position.x, _t.position.y, player.position.z);
        _t.eulerAngles = new Vector3(_t.eulerAngles.x, player.eulerAngles.y, _t.eulerAngles.z);
        for (int i = 0; i < markers.Count; i++)
        {
            markers[i].Update();
        }
	}
    public static void AddMarker(Transform transform, string iconName, Color color)
    {
        markers.Add(new Marker(transform, iconName, color));
    }
    public static void RemoveMarker(Transform t)
    {
        // Find returns the first match, so a transform added twice needs two calls. An unknown
        // transform is ignored.
        Marker marker = markers.Find(el => el.target == t);
        if (marker != null)
        {
            Destroy(marker.go);
            markers.Remove(marker);
        }
    }
    /// <summary>
    /// Each matching child of "MissionBuildings" gets an icon named after the match text, so a
    /// sprite "Markers/&lt;name&gt;" must exist.
    /// </summary>
    public static void AddMarkers(string name, Color color)
    {
        Transform parent = GameObject.Find("MissionBuildings").transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (t.name.IndexOf(name) != -1)
            {
                AddMarker(t, name, color);
            }
        }
    }
    public static void Show(bool v = true)
    {
        parentGO.SetActive(v);
    }
    class Marker
    {
        public Transform target;
        public GameObject go;

        Transform t;
        RectTransform rt;
        Vector2 vp;
        Vector2 pos;
        Vector3 cameraRelativeDir;

        public Marker(Transform transform, string iconName, Color color)
        {
            target = transform;
            go = Instantiate(MarkerPrefab) as GameObject;
            t = go.transform;
            UnityEngine.UI.Image imgMarker = t.GetComponent<UnityEngine.UI.Image>();
            rt = t.GetComponent<RectTransform>();
            imgMarker.sprite = Resources.Load<Sprite>("Markers/" + iconName);
            imgMarker.color = color;
            // Only the "Point" icon is resized, to 10 × 10; other icons keep the prefab size.
            if (iconName == "Point") rt.sizeDelta = new Vector2(10, 10);
            // With worldPositionStays false, the prefab's local layout is kept under uiRoot.
            t.SetParent(uiRoot.transform, false);
        }

        public void Update()
        {
            vp = cam.WorldToViewportPoint(target.position);
            // Turns the 0–1 viewport point into coordinates centred on uiRoot. For example, with a
            // 200 × 200 root and viewport (0.75, 0.5), pos is (50, 0).
            pos = new Vector2
            (
              vp.x * uiRoot.sizeDelta.x - uiRoot.sizeDelta.x * 0.5f,
              vp.y * uiRoot.sizeDelta.y - uiRoot.sizeDelta.y * 0.5f
            );

            // Pins off-screen targets to the edge: on that 200 × 200 root, x stays in ±100.
            pos.x = Mathf.Clamp(pos.x, -(uiRoot.sizeDelta.x * 0.5f), uiRoot.sizeDelta.x * 0.5f);
            pos.y = Mathf.Clamp(pos.y, -(uiRoot.sizeDelta.y * 0.5f), uiRoot.sizeDelta.y * 0.5f);

            // Direction from player to target in camera space, normalised then halved, so each
            // axis is at most 0.5 in size. Times 140, that gives at most 70 units from centre.
            cameraRelativeDir = camT.InverseTransformDirection(target.position - player.position).normalized / 2;
            // Only x is compared. For example, with a target far to the right, dir.x is 0.5 and
            // the limit is 70.5. A clamped pos.x of 100 exceeds it by more than 1, so the marker
            // moves to (70.5, 0.5 + dir.y × 140).
            if (Mathf.Abs(pos.x) - Mathf.Abs(0.5f + cameraRelativeDir.x * 140) > 1)
            {
                pos.x = 0.5f + cameraRelativeDir.x * 140;
                pos.y = 0.5f + cameraRelativeDir.y * 140;
            }

            rt.anchoredPosition = pos;
        }
    }
}
