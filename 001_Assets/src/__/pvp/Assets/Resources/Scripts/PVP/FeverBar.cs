/*
 * A bar that starts empty: Awake sets it to zero after base setup.
 */
using UnityEngine;

public class FeverBar : BarControll {

    protected override void Awake()
    {
        base.Awake();
        SetBarImmidiate(0);        
    }
}
