using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Marks on the minimap set by the scripts (set_mark_find, hide_mark, show_mark): an icon loaded from
// Resources at the map position of a world object, in the given drawing order.
public class MinimapMarker : MonoBehaviour
{
    public static MinimapMarker instance;

    public RectTransform marksParent;
    public Image markPrefab;
    public Vector2 worldOrigin;
    public float mapScale = 1f;

    private Dictionary<string, Image> marks = new Dictionary<string, Image>();

    void Awake()
    {
        instance = this;
    }

    public void SetMarkFind(string id, string image, string obj, string order, string found)
    {
        Vector3 position = GameObject.Find(obj).transform.position;
        Image mark = Instantiate(markPrefab, marksParent);
        mark.name = id;
        mark.sprite = Resources.Load<Sprite>(image);
        mark.rectTransform.anchoredPosition = (new Vector2(position.x, position.z) - worldOrigin) * mapScale;
        mark.transform.SetSiblingIndex(int.Parse(order));
        marks[id] = mark;
    }

    public void HideMark(string id)
    {
        marks[id].gameObject.SetActive(false);
    }

    public void ShowMark(string id)
    {
        marks[id].gameObject.SetActive(true);
    }
}
