/*
 * Set reads GameManager.selectedMultiItemIDs as numeric strings that start at 1. In order, it
 * gives each icon the matching material and an item type equal to the ID minus one. Icons that
 * received an item are turned on, and the remaining icons are deactivated.
 */
using UnityEngine;

public class PvPItemSetter : MonoBehaviour
{
    [SerializeField]
    private PvPItemIcon[] _items;

    [SerializeField]
    private Material[] _itemMats = new Material[5];

    public void Set()
    {
        int i = 0;
        foreach (string s in GameManager.selectedMultiItemIDs)
        {
            // ID "1" maps to material 0 and to EITEM_TYPE value 0. The number of IDs must not
            // exceed _items.Length.
            int value = System.Convert.ToInt32(s);
            _items[i].renderer.material = _itemMats[value - 1];
            _items[i].eType = (EITEM_TYPE)(value - 1);
            i++;
        }

        for (int j = 0; j < _items.Length; j++)
        {
            if (j < i)
            {
                _items[j].On();
            }
            else
            {
                _items[j].gameObject.SetActiveRecursively(false);
            }
        }
    }
}
