/*
 * Highlights one page-indicator dot. While PetStore.pageScrolled lies within half a page of
 * -13.23*dotNum, the dot uses dotMats[0], otherwise dotMats[1], so dotNum 2 is lit between -33.075
 * and -19.845; the dot is also kept pixel-perfect each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Page_List_OnOff_PetStore : MonoBehaviour {

    public Material[] dotMats;
    public float dotNum = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {

        List<GameObject> effectGameObjects = new List<GameObject>();
        // ページが表示エリアに掛かっていない場合は表示しない
        if (PetStore.pageScrolled < -13.23f*(dotNum - 0.5f) && PetStore.pageScrolled > -13.23f*(dotNum + 0.5f))
        {
            this.renderer.material = dotMats[0];
        }
        else
        {
            this.renderer.material = dotMats[1];
        }
        effectGameObjects.Add(this.gameObject);

        //effectコンポーネントのピクセルピッタリ処理
        DiscoPandaPixelEditor.SetPixelPerfect(effectGameObjects);
	}
}
