/*
 * Animates a sprite by stepping through texture atlas cells and moving the object up and down.
 * Start builds a frame table from the atlas entries. Update then writes the current cell's UV
 * origin into the material's "_Floats" vector and advances 24 frames per second. ShowPanda and
 * HidePanda start a slide between normalPos and 2 units below it. StartFever and EndFever switch
 * which curve drives the bobbing.
 */
using UnityEngine;

public class atlas_BackDanceSprite : MonoBehaviour {
	public float spriteframe = 0.0f;
	public UFTAtlasMetadata UFTatlasData;
	public AtlasData[] atlasData;
	public AtlasData atlasReady;

	public AnimationCurve readyCurve;
	public AnimationCurve feverCurve;

	public int dancerNumber;

	[HideInInspector]public int maxFrame = 10;

	float uvXSize;
	float uvYSize;

	public bool feverMode = false;

	Vector3 normalPos;

	void Awake () {
		normalPos = transform.position;
		// showingFrame is still 0 here, so the object begins 2 units below normalPos.
		transform.position = normalPos + new Vector3 (0, (showingFrame - 1) * 2, 0);
	}

	void Start () {
		atlasData = new AtlasData[UFTatlasData.entries.Length];
		foreach (UFTAtlasEntryMetadata data in UFTatlasData.entries) {
			string s = System.Text.RegularExpressions.Regex.Match(data.name, @"\d+").Value;
			// The first run of digits in an entry name is one-based, so digits 3 fill slot 2. A
			// name without digits makes int.Parse throw.
			int num = int.Parse (s) -1;

			AtlasData ad = new AtlasData ();
			ad.uvXStart = data.uvRect.x;
			ad.uvYStart = data.uvRect.y;
			atlasData [num] = ad;
		}

		// Every cell takes the first entry's size.
		uvXSize = UFTatlasData.entries [0].uvRect.width;
		uvYSize = UFTatlasData.entries [0].uvRect.height;
        atlasReady = atlasData[0];

		floats = new Vector4 (atlasReady.uvXStart, atlasReady.uvYStart, uvXSize - 0.02f, uvYSize - 0.02f);
        renderer.material.SetVector("_Floats", floats);
	}



	Vector4 floats;
	float showingFrame = 0;
	int showing = 0; //0 - none, 1 - show, 2 - hide

	void Update () {

		if (spriteframe < 0 || spriteframe >= atlasData.Length) {
			return;
		}

		AtlasData ad = atlasData[(int)spriteframe];

		floats.x = ad.uvXStart + 0.001f;
		floats.y = ad.uvYStart + 0.001f;

        renderer.material.SetVector("_Floats", floats);

		// At 24 frames per second with maxFrame 10, the loop repeats about every 0.42 s.
		spriteframe += Time.deltaTime * 24;
		if (spriteframe >= maxFrame) {
			spriteframe = 0;
		}

		if (showing != 0) {
			if (showing == 1) {
				showingFrame += Time.deltaTime * 5;
			}else if (showing == 2 && !feverMode){
				// In fever mode, hiding stalls until EndFever.
				showingFrame -= Time.deltaTime * 3;
			}

			// Once showingFrame leaves the range 0 to 1, it is clamped to the end of the slide and
			// showing returns to none.
			if(showingFrame < 0 || showingFrame > 1){
				if(showing == 1){
					showingFrame = 1;
				}else if (showing == 2){
                    showingFrame = 0;
                }
				showing = 0;
			}

			transform.position = normalPos + new Vector3(0, (showingFrame -1) * 2, 0);
		}



		// The position is rebuilt from normalPos each frame, so the curve offset never
		// accumulates.
		transform.position = normalPos + new Vector3(0, (showingFrame -1) * 2, 0);
		if (feverMode) {
			// Each dancerNumber lags 0.2 s further along the fever curve.
			transform.position += new Vector3 (0, feverCurve.Evaluate (Time.timeSinceLevelLoad - (dancerNumber * 0.2f)), 0);
		} else {
			transform.position += new Vector3 (0, readyCurve.Evaluate (Time.timeSinceLevelLoad), 0);
		}
	}


	public void ShowPanda (){
		if (showing == 1) {
			return;
		}

		showing = 1;
	}

	public void HidePanda (){
		if (showing == 2) {
			return;
		}
		
		showing = 2;
	}

	public void StartFever()
	{
		feverMode = true;
	}

	public void EndFever()
	{
		feverMode = false;
	}
}
