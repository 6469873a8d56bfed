/*
 * Keeps a pool of cable objects, one per adjacent pair of tiles in the chain. Each
 * UpdateChainCable call centers, rotates and stretches a cable between two tile positions and
 * hides every cable it doesn't need. Cables are created when first needed and never destroyed, so
 * the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 이어진 블럭 사이에 줄(케이블)을 그립니다.
/// </summary>
public class ChainCableFactory : MonoBehaviour
{
	public GameObject cablePrefab;
	
	//케이블이 블럭보다 앞에 오도록
	public float cableZ = -0.5f;
	
	private List<GameObject> cables = new List<GameObject>();
	
	/// <summary>
	/// tiles 의 이웃한 두 블럭마다 케이블을 하나씩 놓습니다. newChain 이면 새로 잇기 시작한 것.
	/// </summary>
	public void UpdateChainCable(List<Tile> tiles, bool newChain)
	{
		int needed = (tiles == null) ? 0 : Mathf.Max(0, tiles.Count - 1);
		
		if(newChain)
		{
			for(int i = 0; i < cables.Count; i++)
				SetVisible(cables[i], false);
		}
		
		while(cables.Count < needed && cablePrefab != null)
		{
			GameObject cable = Instantiate(cablePrefab) as GameObject;
			cable.transform.parent = transform;
			cables.Add(cable);
		}
		
		for(int i = 0; i < cables.Count; i++)
		{
			if(i >= needed || tiles[i] == null || tiles[i + 1] == null)
			{
				SetVisible(cables[i], false);
				continue;
			}
			
			Vector3 from = tiles[i].transform.position;
			Vector3 to = tiles[i + 1].transform.position;
			Vector3 dir = to - from;
			
			Transform t = cables[i].transform;
			t.position = new Vector3((from.x + to.x) * 0.5f, (from.y + to.y) * 0.5f, from.z + cableZ);
			t.localEulerAngles = new Vector3(0.0f, 0.0f, (float)System.Math.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
			// Length along local x is the planar distance between the tiles. For tiles at (0,0)
			// and (3,4) the cable sits at (1.5,2), turns about 53 degrees and scales to 5.
			t.localScale = new Vector3(Mathf.Sqrt(dir.x * dir.x + dir.y * dir.y), t.localScale.y, t.localScale.z);
			
			SetVisible(cables[i], true);
		}
	}
	
	void SetVisible(GameObject cable, bool visible)
	{
		if(cable != null && cable.renderer != null)
			cable.renderer.enabled = visible;
	}
}
