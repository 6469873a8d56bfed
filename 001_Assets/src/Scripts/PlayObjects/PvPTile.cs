/*
 * Implements a board tile for PvP. SetType resolves the colour, which can be random, and the
 * special kind, which may use up cash-item counters in GameManager. It then swaps materials and
 * rebuilds the effect objects. Update runs per-frame animations from timer fields: falling,
 * selection pulse, flip, lighting sweep and depth ordering. The static OnShake flag wobbles every
 * tile at once.
 */
using UnityEngine;

public class PvPTile : Tile {
	
	public static bool OnShake;

	public void SetType(Tile.Type type1, SpecialType spType1 = SpecialType.None, bool forceChange = false, bool initializingStage = false, bool makeDark = false) {
		// The colour is replaced only when type1 is not NoChange, and an empty (None) tile stays
		// empty unless forceChange is set.
		if (type1 != Tile.Type.NoChange) {
			if (type != Tile.Type.None || forceChange) {
				type = type1;
			}
		}
		if (type == Tile.Type.NormalRandom) {
			int ran = 0;

			if (initializingStage && (GameManager.cashItemHiddenPetUsed != 0 || GameManager.cashItemSimpleColor>0)) {
				if (GameManager.cashItemHiddenPetUsed != 0) {

					// The int overload of Random.Range excludes its maximum, so this always gives
					// colour 0.
					ran = Random.Range(0, 1);
				} else {
					if (GameManager.cashItemSimpleColor == 99 || GameManager.cashItemSimpleColor==98) {
						ran = Random.Range(0, 1);
						// Either 99 or 98 yields a single colour, and the stored value is left at
						// 98.
						GameManager.cashItemSimpleColor = 98;
					} else {
						// Here the item value is the number of colours allowed; 3 gives colours
						// 0..2.
						ran = Random.Range(0, GameManager.cashItemSimpleColor);
					}
				}
			} else {
				// Integer division makes this true for play counts 0..2. Those players get
				// weighted colours: 40% each for 0 and 1, 10% for 2, and 5% each for 3 and 4.
				if (LCSocialPlatform.myUserInfo.EventCount_GamePlayCount/3 == 0) {
					int rand = Random.Range(0, 100);
					if (rand < 40) {
						ran = 0;
					} else if (rand < 80) {
						ran = 1;
					} else if (rand < 90) {
						ran = 2;
					} else if (rand < 95) {
						ran = 3;
					} else {
						ran = 4;
					}
				} else {
					ran = Random.Range(0, Tile.tileTypeNum);
				}
			}

			// The drawn number is cast straight to the enum, so colour values must run from 0
			// upward.
			type = (Type)ran;
		}
		dark = makeDark;
		
		if (type != Tile.Type.None) {
			meshObject.renderer.enabled = true;
			if (dark) {
				meshObject.renderer.material = blockMatsDark[(int)type];
			} else {
				meshObject.renderer.material = blockMats[(int)type];
			}
		} else {
			// An empty tile starts calling NoneTileUpdate every 0.1 s after a 0.1 s delay.
			InvokeRepeating("NoneTileUpdate", 0.1f, 0.1f);
		}
		
		// 스페셜 타입들
		if (spType1 != SpecialType.NoChange) {
			spType = spType1;
		}
		if (spType == SpecialType.None) {
			// 별블록 먼저 검사
			if (initializingStage && GameManager.cashItemHiddenPet >0) {
				// While the stage is set up, each call spends one hidden-pet count to turn one
				// plain tile into a star.
				spType = SpecialType.Star;
				GameManager.cashItemHiddenPet--;
			} else {
				// 타이머 상태
				if ((!TimerGage.GetInstance().TimePassed(1f, true) && GameManager.cashItemSpecialBlock>0 && !FeverGage.GetInstance().IsInFeverMode() && !FeverGage.GetInstance().ReadyForFeverMode() && !initializingStage
				     &&(Tile.lastCashItemSpecialBlockTime - TimerGage.GetInstance().time)>3)) {
					// The special block needs the saved time minus the current timer time to be
					// over 3. Storing the time here gates the next special block from this moment.
					Tile.lastCashItemSpecialBlockTime = TimerGage.GetInstance().time;
					
					cashItemSpecialBlockFirstBorn--;
					PetImageShower.GetInstance().ShowPetImage(CashItemID.SpecialBlock);
					float ran;
					if (GameManager.cashItemStarX2 < 2) {
						// Random.Range gets ints and returns 0..2, so the exact float checks below
						// are sound. Each star raises cashItemStarX2, and after two stars only
						// Pattern or TypeBomb can come out.
						ran = Random.Range(0, 3);
					} else {
						ran = Random.Range(0, 2);
					}
					if (ran == 0) {
						spType = SpecialType.Pattern;
					} else if (ran == 1) {
						spType = SpecialType.TypeBomb;
					} else {
						GameManager.cashItemStarX2++;
						spType = SpecialType.Star;
					}
					GameManager.cashItemSpecialBlock--;
				}
			}
		}
		
		if (spType == SpecialType.Star || spType == SpecialType.StarX4) {
			specialObject.renderer.enabled = true;
			specialObject.renderer.material = spMats[(int)spType];
		} else {
			specialObject.renderer.enabled = false;
		}
		// Old effect objects are destroyed first, so calling SetType again on a tile never leaves
		// stale effects stacked on it.
		if (fx != null) {
			Destroy(fx);
		}

		if (fx2 != null) {
			Destroy(fx2);
		}
		if (fx3 != null) {
			Destroy (fx3);
		}
		if (spType == SpecialType.Pattern || spType == SpecialType.PatternHalf) {
			fx = Instantiate(fxPatternPrefab) as GameObject;
			fx.transform.parent = meshObject.transform;
			fx.transform.localPosition = Vector3.zero;
		} else if (spType == SpecialType.TypeBomb || spType == SpecialType.TypeBombHalf) {
			fx = Instantiate(fxColoringPrefab) as GameObject;
			fx.transform.parent = meshObject.transform;
			fx.transform.localPosition = Vector3.zero;

			fx2 = Instantiate(fxSpecialPrefab) as GameObject;
			fx2.transform.parent = meshObject.transform;
			fx2.transform.localPosition = Vector3.zero;
		} 
		if (spType == SpecialType.None || spType == SpecialType.Star || spType == SpecialType.StarX4) {
			fx3 = Instantiate (fxCatPrefab) as GameObject;
			fx3.transform.parent = meshObject.transform;
			// The cat effect sits 1 unit along z from the tile mesh.
			fx3.transform.localPosition = new Vector3 (0, 0, -1.0f);
		}

		feverPopTileChecker = false;
	}
	
	void Update() {
		// need to update twice because tutorial is made for update-based-init.
		if (transform.position.z != Tile.TutorialTilePosZ) {
			// Tiles not at the tutorial depth are first set to z -2 here and then get their final
			// depth near the end of Update.
			transform.position = new Vector3(transform.position.x, transform.position.y, -2f);
		}
		if (falling) {
			Vector3 vec = fallingPos-transform.position;
			// The tile moves fallingSpeed units per second toward fallingPos. Once the distance
			// left is no more than one frame's step, it snaps there and stops, so it never
			// overshoots.
			if (vec.sqrMagnitude > Time.deltaTime * Tile.fallingSpeed * Time.deltaTime * Tile.fallingSpeed) {
				transform.position += vec.normalized * Time.deltaTime * Tile.fallingSpeed;
			} else {
				transform.position = fallingPos;
				falling = false;
			}
		}
		if (selectedTimer != -1f) {
			selectedTimer -= Time.deltaTime;
			if (selectedTimer > 0f) {
				// The curve is read at the fraction of the pulse left; with a 0.5 s pulse and 0.25
				// s remaining, it is read at 0.5.
				float pulseVal = selectedPulse.Evaluate(selectedTimer / Tile.selectedPulseTime); 
				transform.localScale = new Vector3(pulseVal, pulseVal, 1f);
				// Only when the pulse is back to size 1, within 0.0001, does the material follow
				// the selection state. During the pulse the selected look is shown. Types outside
				// 0..tileTypeNum-1 leave the material unchanged.
				if (pulseVal > 0.9999f && pulseVal < 1.0001f) {
					// when it was appeared on original size.
					if (!selected) { 
						if (((int)type >= 0)
						    && ((int)type <= Tile.tileTypeNum - 1)
						    && (blockMatsSelected.Length > (int)type)
						    && (blockMats[(int)type] != null)) {
							meshObject.renderer.material = blockMats[(int)type];
						}
					} else {
						if (((int)type >= 0)
						    && ((int)type <= Tile.tileTypeNum - 1)
						    && (blockMatsSelected.Length > (int)type)
						    && (blockMatsSelected[(int)type] != null)) {
							meshObject.renderer.material = blockMatsSelected[(int)type];
						}
					}
				} else {
					if (((int)type >= 0)
					    && ((int)type <= Tile.tileTypeNum - 1)
					    && (blockMatsSelected.Length > (int)type)
					    && (blockMatsSelected[(int)type] != null)) {
						meshObject.renderer.material = blockMatsSelected[(int)type];
					}
				}
			} else {
				// The pulse is over, so the scale is reset and -1 marks the timer idle.
				transform.localScale = new Vector3(1f, 1f, 1f);
				selectedTimer = -1f;
				if (!selected) {
					if (((int)type >= 0)
					    && ((int)type <= Tile.tileTypeNum - 1)
					    && (blockMatsSelected.Length > (int)type)
					    && (blockMats[(int)type] != null)) {
						meshObject.renderer.material = blockMats[(int)type];
					}
				} else {
					if (((int)type >= 0)
					    && ((int)type <= Tile.tileTypeNum - 1)
					    && (blockMatsSelected.Length > (int)type)
					    && (blockMatsSelected[(int)type] != null)) {
						meshObject.renderer.material = blockMatsSelected[(int)type];
					}
				}
			}
		}
		if (flipTimer != -1f) {
			// flipTimer falls 8 per second, and x scale is |2t-1|, so the tile is edge-on at 0.5.
			// The type swap is called on the frame it crosses 0.5. From 1, a flip takes 1/8 s.
			if (flipTimer > 0.5f && flipTimer - Time.deltaTime * 8f < 0.5f) {
				SetTypeFlipInvoke();
			}
			flipTimer -= Time.deltaTime*8f;
			if (flipTimer > 0f) {
				transform.localScale = new Vector3(Mathf.Abs(flipTimer * 2f - 1f), 1f, 1f);
			} else {
				transform.localScale = new Vector3(1f, 1f, 1f);
				flipTimer = -1f;
			}
		}
		// need to update twice because tutorial is made for update-based-init.
		if (transform.position.z != Tile.TutorialTilePosZ) {
			// Depth follows height: y = 3 gives z = -1.7.
			transform.position = new Vector3(transform.position.x, transform.position.y, -2 + 0.1f * transform.position.y);
		}
		
		if (lighting > -99f) {
			// lighting rises 5 per second. Values below 0 are a delay: -0.5 waits 0.1 s. From 0 to
			// past 1.3 the sweep scrolls for about 0.26 s, then hides, and -99 marks it idle.
			lighting += Time.deltaTime * 5f;
			if (lighting > 0f) {
				lightingObject.SetActive(true);
				lightingObject.renderer.material.SetFloat("_Scroll",lighting - 0.3f);
				if (lighting > 1.3f) {
					lighting = -99f;
					lightingObject.SetActive(false);
				}
			}
		}

		if( OnShake == false )
		{
			transform.eulerAngles = Vector3.zero;
		}
		else
		{
			// The curve is offset by the tile's position so neighbours wobble out of step. A curve
			// value of 1 gives 0° and 0 gives -15°.
			transform.eulerAngles = new Vector3(0, 0, selectedPulse.Evaluate((Time.timeSinceLevelLoad + transform.position.x + transform.position.y)*5f) * 15 - 15);
		}
	}
}
