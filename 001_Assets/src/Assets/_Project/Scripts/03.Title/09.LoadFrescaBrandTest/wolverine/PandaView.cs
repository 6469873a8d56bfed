/*
 * A developer preview that lines up a panda and its skins side by side and cycles their
 * animations. Start takes the ID from PandaChecker.GetActivePandaID and maps a skin ID back to its
 * base panda. It then spawns one dancing panda per ID in that panda's skin list and crossfades
 * them all to the first dance. Each button click advances a wrapping index over danceNames and
 * crossfades every panda to it. An OnGUI Back button loads the Setting scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class PandaView : PandaUIButton
{
    /// <summary>
    /// 판다 게임 오브젝트.
    /// </summary>
    [SerializeField]
    private List<GameObject> pandaList = null;

    /// <summary>
    /// 애니메이션 이름을 표시할 텍스트.
    /// </summary>
    [SerializeField]
    private TextMesh animationNameText = null;

    /// <summary>
    /// 스크린 너비.
    /// </summary>
    private float screenWidth = 13.333f;

    /// <summary>
    /// 스크린 높이.
    /// </summary>
    private float screenHeight = 20f;

    /// <summary>
    /// 애니메이션의 이름 리스트.
    /// </summary>
    private string[] danceNames = new string[]
    {
        "Run01_Female", "Run01","Dance01", "Dance02", "Dance04", "Dance03", "Dance05", "Dance06", "Idle", "Dance08", "Dance09",
        "Dance10", "Dance11", "Fever01", "Fever02", "Dance07", "Ceremony01", "Ceremony02", "Dance12", "Dance13", "Dance14", "Dance15",
        "Dance16", "Fever03"
    };

    /// <summary>
    /// 애니메이션 이름의 인덱스.
    /// </summary>
    private int danceIndex = 0;

    /// <summary>
    /// 시작.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        int dancingPandaId = PandaChecker.GetActivePandaID(true);

        // 스킨을 구입해서 착용했으면 구입한 스킨이 보이게 하기 위해 착용할 판다 또는 스킨의 아이디와 동일한 판다의 아이디로 바꿔준다.
        if (PandaChecker.IsSkinID(dancingPandaId))
        {
            dancingPandaId = PandaChecker.GetBasePandaIDFromSkinID(dancingPandaId);
        }

        Debug.Log("View ID : " + dancingPandaId);
        // A non-positive ID spawns nothing, and pandaList keeps its serialized value.
        if (dancingPandaId > 0)
        {
            List<int> skinPandaList = PandaChecker.GetSkinIDList(dancingPandaId, true);
            pandaList = new List<GameObject>(skinPandaList.Count);

            for (int i = 0; i < skinPandaList.Count; i++)
            {
                Debug.Log(" >>> : " + skinPandaList[i]);
                GameObject go = PandaChecker.InstantiateDancingPandaNormal(skinPandaList[i]).gameObject;
                go.GetComponent<PandaUIButtonClickSoundWithChecker>().SetDevViewMode(true);
                // Pandas are spread evenly across the 13.333-wide screen, starting from -6.666.
                // With 3 pandas the step is 13.333/4 ≈ 3.33, giving x ≈ -3.33, 0 and 3.33.
                go.transform.position = new Vector3(-6.666f + screenWidth / (skinPandaList.Count + 1) * (i + 1), -1f, -5f);
                go.animation.CrossFade(danceNames[0], 0.5f);
                animationNameText.text = danceNames[0];
                pandaList.Add(go);
            }
        }
    }

    private void OnGUI()
    {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Back", GUILayout.Width(100), GUILayout.Height(50)))
        {
            Application.LoadLevel("Setting");
        }
        GUILayout.EndHorizontal();
    }

    protected override void ButtonClicked()
    {
        danceIndex += 1;

        // After the last of the 24 names, the index wraps back to 0.
        if (danceIndex >= danceNames.Length)
        {
            danceIndex = 0;
        }

        foreach (GameObject go in pandaList)
        {
            Debug.Log(danceNames[danceIndex]);
            go.animation.CrossFade(danceNames[danceIndex], 0.5f);
            animationNameText.text = danceNames[danceIndex]; 
        }
    }
}
