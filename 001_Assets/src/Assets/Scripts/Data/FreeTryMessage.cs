/*
 * Removes this button's whole game object when it is clicked.
 */
using UnityEngine;

public class FreeTryMessage : PandaUIButton
{
    protected override void ButtonClicked()
    {
        Destroy(this.gameObject);
    }
}
