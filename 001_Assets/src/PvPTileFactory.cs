/*
 * Specializes the shared tile factory for player-versus-player matches. On start it mutes pop
 * sounds. It scores fever-mode chains and sends the fever gauge to the opponent by RPC. It maps
 * the mouse to a board cell and picks each next pattern from the fever stage, item state and the
 * player's rating. It places tiles, reusing discarded ones before creating new ones. In fever mode
 * GetRandomPattern stores the chosen pattern in feverPatternNumber, and FeverPop later uses that
 * number to look up the perfect-clear score.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PvPTileFactory : TileFactory
{
	public PvPTileFactory() : base()
	{
	}

	protected override void  Start()
	{
		base.Start ();
		
		// Set after base.Start, so pop sounds stay muted in this mode; FeverPop still plays its
		// own fever sounds.
		this.isMutePopSound = true;
	}
	
	/// <summary>
	/// Acts only when FeverType is 0 and returns true only if no tile of the popped color is left;
	/// for any other FeverType the count stays 0, so it returns true without doing anything.
	/// </summary>
	protected override bool FeverPop( List<Tile> selectedTiles, bool byItem)
	{
		int leftTileCountOfSameColor = 0;
		
		if( GameManager.FeverType == 0)
		{
			feverSetCount ++;
		
			// The first selected tile decides the color, so selectedTiles must not be empty here
			// or indexing throws.
			Tile.Type tileColor = selectedTiles[0].type;
			
			foreach( Tile tile in tiles)
			{
				if( (bool)tile && tile.type == tileColor)
				{
					leftTileCountOfSameColor ++;
				}
			}
			
			// Board count minus selected count gives the leftovers, e.g. 7 on the board with 5
			// selected leaves 2.
			foreach( Tile tile in selectedTiles)
			{
				if( (bool)tile && tile.type == tileColor)
				{
					leftTileCountOfSameColor --;
				}	
			}
			
			// With 1 to 3 leftovers of the pattern's color, easy perfect may widen the selection
			// to every tile of that color, e.g. 2 left becomes 0, which turns the pop into a
			// perfect.
			if( leftTileCountOfSameColor > 0 && leftTileCountOfSameColor <= 3)
			{
				nonPerfectChainNum ++;
				
				if( TileFactory.feverPatternColor == (int)selectedTiles[0].type)
				{
					if( IsTimeToEasyPerfect())
					{
						easyPerfectChainNum ++;
						
						selectedTiles.Clear();
						
						foreach( Tile tile in tiles)
						{
							if( (bool)tile && tile.type == tileColor)
							{
								selectedTiles.Add( tile);
							}
						}
						
						leftTileCountOfSameColor = 0;
						
						PetImageShower.GetInstance().ShowPetImage( CashItemID.EasyPerfect);
					}
				}
			}
			
			// Every selected tile shows a congrat sign, flagged as perfect when nothing of the
			// color is left.
			foreach( Tile sel in selectedTiles)
			{
				if( (bool)sel)
				{
					StartCongratSign( sel.xPos, sel.yPos, true, leftTileCountOfSameColor == 0, false);
				}
			}
			
			Vector3 popPoint = selectedTiles[selectedTiles.Count-1].transform.position;
			
			// Guests get no score and send no fever value to the opponent.
			if( GameManager.guestLoggedin == false)
			{
				// A perfect on the pattern color pays the perfectScore of the entry whose id is
				// feverPatternNumber + 1; if no entry matches, the loop ends without scoring.
				if( leftTileCountOfSameColor == 0 && TileFactory.feverPatternColor == (int)selectedTiles[0].type && DiscoPandaGamePlatform.feverPerfectScoreData.Count > TileFactory.feverPatternNumber)
				{
					for( int i = 0; i < DiscoPandaGamePlatform.feverPerfectScoreData.Count; i ++)
					{
						if( DiscoPandaGamePlatform.feverPerfectScoreData[i].id == TileFactory.feverPatternNumber + 1)
						{
							ScoreBar.GetInstance().NewScoreGot( DiscoPandaGamePlatform.feverPerfectScoreData[i].perfectScore, selectedTiles[selectedTiles.Count-1].transform.position);
							break;
						}
					}
				}
				else
				{
					// Any other pop scores by chain length, and a perfect adds the bonus or
					// multiplies the score by it, depending on the operator setting.
					ScoreBar.GetInstance().NewScoreGot( DiscoPandaGamePlatform.GetChainBasicScore( selectedTiles.Count), selectedTiles[selectedTiles.Count-1].transform.position);
					
					if( leftTileCountOfSameColor == 0)
					{
						if( DiscoPandaGamePlatform.FeverMode_PerfectOperator == OPERATOR.Plus)
						{
							ScoreBar.GetInstance().AddScore( (int)DiscoPandaGamePlatform.FeverMode_PerfectScoreBonus);
						}
						else
						{
							ScoreBar.GetInstance().MultiplyScore( DiscoPandaGamePlatform.FeverMode_PerfectScoreBonus);
						}
						
					}
				}
				
				// Sends fevers divided by FullFever, as text, through SetFeverValue.
				PvPMgrOwner.Inst.SendRPCWithArg( "SetFeverValue", (FeverGage.GetInstance().fevers / FeverGage.GetInstance().FullFever).ToString());
			}
			
			if( AudioPlayer.GetInstance())
			{
				AudioPlayer.GetInstance().PlaySound( Soundlist.TabFinishFever);
			}
			
			// A perfect extends the perfect chain and updates the best combo; otherwise the chain
			// resets and the fail voice plays 0.3 seconds later.
			if( leftTileCountOfSameColor == 0)
			{
				int newPerfect = perfectSign.PerfectChained( popPoint);
				
				if( newPerfect > Statics_PerfectComboMax)
					Statics_PerfectComboMax = newPerfect;
				
				FeverPopSound( newPerfect);
			}
			else
			{
				perfectSign.ResetPerfectChain();
				
				if( AudioPlayer.GetInstance())
				{
					AudioPlayer.GetInstance().PlaySoundDelayed( 0.3f, Soundlist.GameVoiceFeverFail);
				}
			}
			
			// An empty gauge ends fever mode before FeverFlip runs.
			if( FeverGage.GetInstance().fevers <= 0)
			{
				FeverGage.GetInstance().FeverModeFinish( false, true);
			}
			
			FeverFlip();
		}
		
		return ( leftTileCountOfSameColor == 0);
	}
	
	/// <summary>
	/// Maps the mouse to a column and row on a 5 by 5 grid. Unless easySelect is set or the point
	/// lies in the outer margin, the point must also fall within half the smaller cell scale of the
	/// cell's center; otherwise null is returned.
	/// </summary>
	public override	Tile GetTileOnMouse( bool easySelect)
	{
		Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition); // 마우스 위치의 스크린 좌표를 레이로 변환
		Vector3 pos = ray.origin - ray.direction * (ray.origin.z / ray.direction.z); // 타일 평면과 레이의 교차점을 구함
		
		float addY = 0;
		
		// Points up to 0.5 beyond each edge of the boundary are still accepted.
		if( pos.x + 0.5f > TileBoundary.boundMin.x && pos.y + 0.5f > TileBoundary.boundMin.y
			&& pos.x - 0.5f < TileBoundary.boundMax.x && pos.y - 0.5f < TileBoundary.boundMax.y)
		{			
			// Normalizes into cell units, e.g. a board from 0 to 5 with tileNumX 5 and pos.x 2.7
			// gives tx 2.7, which is column 2.
			float tx = (pos.x - TileBoundary.boundMin.x) / (TileBoundary.boundMax.x - TileBoundary.boundMin.x) * tileNumX;
			float ty = (pos.y + addY - TileBoundary.boundMin.y) / (TileBoundary.boundMax.y - TileBoundary.boundMin.y) * tileNumY;
			
			bool outsideTile = false;
			
			// Points in the margin are flagged here and then clamped to the nearest edge cell.
			if( tx < 0 || tx >= 5 || ty < 0 || ty >= 5)
			{
				outsideTile = true;
			}
			
			int retX = (int)(tx);
			int retY = (int)(ty);
			
			if( retX <= -1)
			{
				retX = 0;
			}
			else if( retX >= 5)
			{
				retX = 4;
			}
			
			if( retY <= -1)
			{
				retY = 0;
			}
			else if( retY >= 5)
			{
				retY = 4;
			}
			// Tiles are stored row by row, at index x + y*tileNumX.
			if( easySelect || outsideTile)
				return tiles[retX + retY*tileNumX];
			
			Vector3 pivot = TileBoundary.GetPosition( retX, retY, tileNumX, tileNumY);
			
			Vector3 vec = pos - pivot;
			vec.z = 0;
			
			float distance = vec.magnitude;
			
			Vector3 pivScale = TileBoundary.GetScale( tileNumX, tileNumY);
			
			// With a cell scale of 1, only points within 0.5 of the center hit, so a cell's
			// corners return null.
			if( distance < Mathf.Min(pivScale.x, pivScale.y)*0.5f)
			{
				return GetTileAt( retX, retY);
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Gives a fixed pattern on the first play ever. In fever mode, flips 7 to 11 follow a fixed
	/// sequence, and then the easy-fever and user items take priority. Otherwise the roll is 70%
	/// the common range and 30% a band picked by rating.
	/// </summary>
	public override TilePattern GetRandomPattern()
	{
		int ret = 0;
		
		if( TileFactory.GetInstance().firstPlayEver)
		{
			TileFactory.GetInstance().firstPlayEver = false;
			
			ret = (int)TilePattern.Perfect1300One;
		}
		else 	if( FeverGage.GetInstance().IsInFeverMode())
		{
			if( TileFactory.feverFlipNum == 7)
			{
				ret = (int)TilePattern.Perfect101TwoConnection;
			}
			else if( TileFactory.feverFlipNum == 8)
			{
				ret = (int)TilePattern.Perfect111TwoConnection;
			}
			else if( TileFactory.feverFlipNum == 9)
			{
				ret = (int)TilePattern.Perfect1101ThreeConnection;
			}
			else if( TileFactory.feverFlipNum == 10)
			{
				ret = (int)TilePattern.Perfect1111ThreeConnection;
			}
			else if( TileFactory.feverFlipNum == 11)
			{
				ret = (int)TilePattern.Perfect11111ThreeConnection;
			}
			else if( TileFactory.easyFeverNum > 0)
			{
				PetImageShower.GetInstance().ShowPetImage( CashItemID.EasyFever);
				
				// Picks one of two fixed patterns, each with an even chance.
				if( UnityEngine.Random.value > 0.5f)
				{
					ret = 32;
				}
				else
				{
					ret = 42;	
				}
			}
			else if( TileFactory.userControlEasyFever > 0) // 유저 아이템 발동 이지 피버
			{
				// Random.Range with int bounds excludes the maximum, so this yields 0 to 5, each
				// mapped to a fixed pattern.
				ret = UnityEngine.Random.Range( 0, 6); // 0~5
				
				if( ret == 0)
				{
					ret = (int)TilePattern.Perfect1300One;
				}
				else if( ret == 1)
				{
					ret = (int)TilePattern.Perfect2200One;
				}
				else if( ret == 2)
				{
					ret = (int)TilePattern.Perfect0112Two;
				}
				else if( ret == 3)
				{
					ret = (int)TilePattern.Perfect0312Two;
				}
				else if( ret == 4)
				{
					ret = 12;
				}
				else if( ret == 5)
				{
					ret = (int)TilePattern.Perfect10112Two;
				}
				else
				{
					ret = (int)TilePattern.Perfect1211Two;
				}
			}
			else if( UnityEngine.Random.value < 0.7f)
			{
				if( UnityEngine.Random.value < 0.9f)
					ret = UnityEngine.Random.Range( (int)TilePattern.Perfect1300One, (int)TilePattern.Perfect00113Three + 1);
				else
					ret = 50;
			}	
			else if( PvPMgrOwner.User.Rating < 1500)
			{
				if( UnityEngine.Random.value < 0.8f)
					ret = UnityEngine.Random.Range( (int)TilePattern.Perfect1211Two, (int)TilePattern.Perfect01211Two + 1);
				else
					ret = 70;
			}
			else if( PvPMgrOwner.User.Rating < 1700)
			{
				if( UnityEngine.Random.value < 0.8f)
					ret = UnityEngine.Random.Range( (int)TilePattern.Perfect11012Two, (int)TilePattern.Perfect00112Two + 1);
				else
					ret = 80;
			}
			else if( PvPMgrOwner.User.Rating < 2000)
			{
				if( UnityEngine.Random.value < 0.8f)
					ret = UnityEngine.Random.Range( (int)TilePattern.Perfect3231Three, (int)TilePattern.Perfect2212Three + 1);
				else
					ret = 90;
			}
			else
			{
				if( UnityEngine.Random.value < 0.8f)
					ret = UnityEngine.Random.Range( (int)TilePattern.Perfect0231Three, (int)TilePattern.Perfect1221Three + 1);
				else
					ret = 100;
			}
		}
		else
		{
			if( UnityEngine.Random.value < 0.7f)
			{
				ret = UnityEngine.Random.Range( (int)TilePattern.Perfect1300One, (int)TilePattern.Perfect00113Three + 1);
			}	
			else if( PvPMgrOwner.User.Rating < 1500)
			{
				ret = UnityEngine.Random.Range( (int)TilePattern.Perfect1211Two, (int)TilePattern.Perfect01211Two + 1);
			}
			else if( PvPMgrOwner.User.Rating < 1700)
			{
				ret = UnityEngine.Random.Range( (int)TilePattern.Perfect11012Two, (int)TilePattern.Perfect00112Two + 1);
			}
			else if( PvPMgrOwner.User.Rating < 2000)
			{
				ret = UnityEngine.Random.Range( (int)TilePattern.Perfect3231Three, (int)TilePattern.Perfect2212Three + 1);
			}
			else
			{
				ret = UnityEngine.Random.Range( (int)TilePattern.Perfect0231Three, (int)TilePattern.Perfect1221Three + 1);
			}
		}
		
		// Stored only in fever mode, where FeverPop reads it for the perfect-score lookup.
		if( FeverGage.GetInstance().IsInFeverMode())
		{
			TileFactory.feverPatternNumber = ret;
		}
		
		return (TilePattern)ret;
	}
	
	/// <summary>
	/// Takes the most recently discarded tile, or instantiates a new one when none is left. It
	/// resets the tile either way, then places it, sets its scale, type and coordinates, and
	/// registers it in tiles.
	/// </summary>
	protected override Tile TileAdd( int x, int y, bool initializingStage, Tile.Type type, SpecialType spType)
	{
		Tile tile;
		
		if( trashTiles.Count == 0)
		{
			tile = (Instantiate( tilePrefab) as GameObject).GetComponent<Tile>();
			
			tile.Reset();
		}
		else
		{
			tile = trashTiles[trashTiles.Count-1];
			trashTiles.RemoveAt( trashTiles.Count-1);
			tile.Reset();
		}
		
		tile.transform.position = TileBoundary.GetPosition( x, y, tileNumX, tileNumY);
		
		tile.meshObject.transform.localScale = new Vector3( 2.3f, 2.3f, 1);
		
		tile.xPos = x;
		tile.yPos = y;
		
		tile.SetType( type, spType, true, initializingStage, false);
		
		tiles[ x + y*tileNumX] = tile;
		
		tile.enabled = true;
		
		return tile;
	}
}
