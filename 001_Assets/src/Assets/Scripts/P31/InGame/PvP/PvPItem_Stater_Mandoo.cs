/*
 * A button that alternates clicks between two PvPAttackEffect entries and calls ItemAttack. The
 * first click uses index 1.
 */
using UnityEngine;

public class PvPItem_Stater_Mandoo : PandaUIButton
{
    [SerializeField]
    private PvPAttackEffect[] temp;
    private int i = 0;

    protected override void ButtonClicked()
    {
        i++;
        temp[i%2].ItemAttack();
    }
}
