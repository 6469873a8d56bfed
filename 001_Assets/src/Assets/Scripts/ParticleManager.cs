/*
 * Animates a pool of legacy particles, one per board tile. A clear color marks an idle particle
 * parked far off screen. EmitParticle wakes the one at a tile index, and Update drives its size,
 * alpha and optional drift from curves until it fades.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour {

	public ParticleEmitter PE;
	public ParticleRenderer pRenderer;

	public bool positionAnim = false;
	public AnimationCurve positionAC;
	public AnimationCurve scaleAC;
	public AnimationCurve alphaAC;

	private float unitTimer;

	/// <summary>
	/// One random XY unit direction per particle index, built only when positionAnim is set.
	/// </summary>
	private List<Vector3> partDir;
	
	private int activeParticle;
	// Use this for initialization
	void Start () {
		if(positionAnim)
			partDir = new List<Vector3>();
		
		for(int i = 0; i < TileFactory.GetInstance().tileNumX * TileFactory.GetInstance().tileNumY; ++i)
		{
			PE.Emit(new Vector3(-99999, -99999, -99999), Vector3.zero, 0, 1, Color.clear);
			if(positionAnim)
				partDir.Add(new Vector3(Random.value * 2 -1, Random.value * 2 - 1, 0).normalized);
		}
		activeParticle = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(activeParticle > 0)
		{
			Particle[] parts = PE.particles;
			// Active particles share this timer and EmitParticle resets it, so a new emit restarts
			// the curves of every particle still showing.
			unitTimer += Time.deltaTime;
			for(int i = 0; i < parts.Length; ++i)
			{
				if(parts[i].color != Color.clear)
				{
					parts[i].size = scaleAC.Evaluate(unitTimer);
					if(positionAnim)
						parts[i].position = parts[i].position + partDir[i] * positionAC.Evaluate(unitTimer) * Time.deltaTime;
					parts[i].color = new Color(1, 1, 1, alphaAC.Evaluate(unitTimer));
					
					// A size of at most 0.01 or an alpha below 0.01 returns the particle to the
					// idle state.
					if(parts[i].size > 0.01f && parts[i].color.a >= 0.01f)
						continue;
					
					parts[i].color = Color.clear;
					parts[i].position = new Vector3(-99999, -99999, -99999);
					--activeParticle;
				}
			}
			
			PE.particles = parts;
		}
	}
	
	public void EmitParticle(Vector3 position, int tileNum)
	{
		unitTimer = 0;
		Particle[] parts = PE.particles;
		// Only idle slots are counted, so re-emitting on a busy tile adds nothing.
		if(parts[tileNum].color == Color.clear)
		++activeParticle;
		parts[tileNum].color= new Color(1, 1, 1, 1);
		parts[tileNum].position = new Vector3(position.x, position.y, -6);
		PE.particles = parts;
	}
	
	public void RemoveParticles()
	{
		Particle[] parts = PE.particles;
		List<Particle> list = new List<Particle>();
		for(int i = 0; i  < parts.Length; ++i)
		{
			parts[i].size = 0;
			list.Add(parts[i]);
		}
		parts = list.ToArray();
		PE.particles = parts;
	}
	
	public void ResetParticles()
	{
		Particle[] parts = PE.particles;
		for(int i = 0; i  < parts.Length; ++i)
		{
			parts[i].size = 1;
		}
		PE.particles = parts;
	}
}
