/*
 * Highlights selected tiles with one particle per grid cell. Start emits tileNumX*tileNumY hidden
 * particles and a matching list of timers. ShowBlockPanda shows the particles of the selected
 * cells at their tiles and hides and resets the rest. Update grows each shown particle along the
 * show curve.
 */
using UnityEngine;
using System.Collections.Generic;

public class atlas_BlockDance : MonoBehaviour {
	public ParticleEmitter PE;
	public ParticleRenderer pRenderer;
	
	public Texture2D[] texs;
	
	public AnimationCurve show;

	/// <summary>
	/// Timers are appended in Start, so this list should start empty for timer i to match particle
	/// i.
	/// </summary>
	public List<float> unitTimer;

	void Start () {

		for (int i = 0; i < TileFactory.GetInstance().tileNumX * TileFactory.GetInstance().tileNumY; i++) {
			// Color.clear marks a particle as hidden. Parking it far off-screen keeps it out of
			// view.
			PE.Emit (new Vector3 (-99999, -99999, -99999), Vector3.zero, 0, 1f, Color.clear);
			unitTimer.Add (0f);

			pRenderer.sortingLayerID = 1;
		}


	}
	
	void Update () {
		Particle[] particles = PE.particles;
		

		for (int i = 0; i < particles.Length; i++) {

			// Both branches give 2.3, so fever mode does not change the size here.
			float size = 1f;

			if(!FeverGage.GetInstance().IsInFeverMode())
			{
				size = 2.3f;
			}
			else{
				size = 2.3f;
			}

			if(particles[i].color != Color.clear){
				// The curve runs five times faster than real time. For example, 0.1 seconds after
				// showing, the curve is read at 0.5 and the size is 2.3 times that value.
				particles[i].size = size * show.Evaluate (unitTimer[i] * 5);
				unitTimer[i] += Time.deltaTime;
			}
			
		}
		
		PE.particles = particles;
	}

	public void ShowBlockPanda (List<Tile> selections) {
		Particle[] particles = PE.particles;
		for (int i = 0; i < particles.Length; i++) {
			// Every cell starts hidden, so only the cells in this selection end up visible.
			particles[i].color = Color.clear;
		}
		
		if (selections.Count > 0) {
			// The texture comes from the first selection only. It is set on the shared material,
			// so every renderer using that material changes. Normal mode uses slots 0–4 and fever
			// mode uses slots 5–9.
			Tile tile = selections[0];


			if(!FeverGage.GetInstance().IsInFeverMode())
			{
				if (tile.type == Tile.Type.Normal1) {
					renderer.sharedMaterial.mainTexture = texs[3];
				}
				
				if (tile.type == Tile.Type.Normal2) {
					renderer.sharedMaterial.mainTexture = texs[2];
				}
				
				if (tile.type == Tile.Type.Normal3) {
					renderer.sharedMaterial.mainTexture = texs[0];
				}
				
				if (tile.type == Tile.Type.Normal4) {
					renderer.sharedMaterial.mainTexture = texs[1];
				}
				
				if (tile.type == Tile.Type.Normal5) {
					renderer.sharedMaterial.mainTexture = texs[4];
				}
			}else{

				if (tile.type == Tile.Type.Normal1) {
					renderer.sharedMaterial.mainTexture = texs[8];
				}
				
				if (tile.type == Tile.Type.Normal2) {
					renderer.sharedMaterial.mainTexture = texs[7];
				}
				
				if (tile.type == Tile.Type.Normal3) {
					renderer.sharedMaterial.mainTexture = texs[5];
				}
				
				if (tile.type == Tile.Type.Normal4) {
					renderer.sharedMaterial.mainTexture = texs[6];
				}
				
				if (tile.type == Tile.Type.Normal5) {
					renderer.sharedMaterial.mainTexture = texs[9];
				}

			}

			List<GameObject> background = new List<GameObject>();
			background.Add(PE.gameObject);
			DiscoPandaPixelEditor.SetPixelPerfect(background);
			for (int i = 0; i < selections.Count; i ++) {
				tile = selections[i];
				
				// Row-major cell index. For example, with tileNumX 7, tile (2,3) maps to 2+3*7=23.
				int num = tile.xPos + tile.yPos * TileFactory.GetInstance().tileNumX;
				particles[num].color = new Color(1,1,1,1);

				float offset = 0.6f;
				if(!FeverGage.GetInstance().IsInFeverMode())
				{
					offset = 0.1f;
				}else{
					offset = 0.6f;
				}

				// Fever mode lifts the particle 0.6 above the tile instead of 0.1, at a fixed
				// depth of -6.
				particles[num].position = new Vector3(tile.transform.localPosition.x, tile.transform.localPosition.y + offset , -6);
				
			}
		}
		
		for (int i = 0; i < particles.Length; i ++) {
			if (particles[i].color == Color.clear) {
				// Hidden cells lose their size and timer, so they grow from the start of the curve
				// when shown again.
				particles[i].position = new Vector3(-99999, -99999, -99999);
				particles[i].size = 0;
				unitTimer[i] = 0;
			}
		}
		PE.particles = particles;     
	}


}
