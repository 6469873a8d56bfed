/*
 * A button that instantiates the assigned prefab on every click.
 */
using UnityEngine;

public class PvPItem_Starter_temp : PandaUIButton
{
    [SerializeField]
    private GameObject pref;
    protected override void ButtonClicked()
    {
        Instantiate(pref);
    }
}
