// Stand-in for the minimap asset (bl_MiniMap, bl_MiniMapItem): nothing is drawn; the map keeps
// the object it follows and each item keeps whether its icon is shown or gone.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public bool IconShown = true;
    public bool IconDestroyed;

    public void HideItem() => IconShown = false;
    public void ShowItem() => IconShown = !IconDestroyed;

    public void DestroyItem(bool inmediate)
    {
        IconDestroyed = true;
        IconShown = false;
    }
}
