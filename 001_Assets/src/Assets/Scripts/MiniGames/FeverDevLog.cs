/*
 * Writes a debug readout of the fever gauge into a TextMesh every frame. It shows current and full
 * fever, the fill percentage, the platform's fever tuning values and the gauge's decrease
 * multiplier. The object destroys itself at start unless debug mode and its own show flag are both
 * on.
 */
using UnityEngine;

public class FeverDevLog : MonoBehaviour
{
    [SerializeField]
    private bool isShow = false;
    [SerializeField]
    private TextMesh logText = null;

    // Use this for initialization
    void Start()
    {
        if (!LCPlatform.isDebug || !LCPlatform.isDebug || !isShow)
        {
            Object.Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (logText != null)
        {
            // Argument 6, the percentage, comes after the tuning values in the list. It is 0 when
            // full fever is zero, so the text never shows infinity or NaN.
            logText.text = string.Format("Fever : {0:000.00} / {1:000.00} => {6:000.00}%\nF.Add.Nm : {2:0.00}, F.Add.Pf : {3:0.00}\nF.Dec.Spd : {4:0.00}, F.Dec.Mult : {5:0.00}",
            FeverGage.GetInstance().fevers, FeverGage.GetInstance().FullFever, DiscoPandaGamePlatform.FeverMode_GageIncreaseAmount, DiscoPandaGamePlatform.FeverMode_PerfectGageIncreaseAmount,
            DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed, FeverGage.GetInstance().GageDecreaseMult,
            FeverGage.GetInstance().FullFever != 0f? FeverGage.GetInstance().fevers / FeverGage.GetInstance().FullFever * 100f:0f);
        }
    }
}
