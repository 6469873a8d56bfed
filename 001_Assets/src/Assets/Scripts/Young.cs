using UnityEngine;
using System.Collections.Generic;

public class Young : MonoBehaviour {

	[SerializeField]								
	public AlphaMapping[] alphaMappings;
	
	public Color baseColor = Color.white;

	private Dictionary<string, Material> materialTable = new Dictionary<string, Material>();
	
	/// <summary>
	/// Builds the materials.
	/// 사용중인 머테리얼을 네임을 걸어서 한개의 머테리얼에 넣어 놓는다.
	/// </summary>
	protected void BuildMaterials()
	{
		Renderer[] rendererArray = gameObject.GetComponentsInChildren<Renderer>(); // 해당 findChild -> 오브젝트 이름으로 못찾음
		foreach(Renderer renderer in rendererArray) 
		{
			if (!materialTable.ContainsKey("NORMAL")) // 바뀌기 전의 머테리얼을 갖고 잇어야 함.
			{
				Material mat = new Material(Shader.Find("Transparent/Diffuse"));
				mat.mainTexture = renderer.sharedMaterial.mainTexture;
				materialTable.Add("NORMAL", mat);
			}
			
			renderer.material = materialTable["NORMAL"];
			renderer.material.SetColor("_Color", Color.white);
		}
	}
	
	/// <summary>
	/// 알파의 정도를 크기로 측정하므로 크기로 조정해줌
	/// Sets the color of the material.
	/// </summary>
	/// <param name="r">The renderer.</param>
	/// <param name="c">The color.</param>
	public void SetMaterialColor(Renderer r, Color c)
	{	
		tk2dSprite spr = r.GetComponent<tk2dSprite>();			
		if(spr != null)
		{
			spr.color = c;
		}
		else
		{			
			r.material.SetColor("_TintColor", c);			
			r.material.SetColor("_Color", c);
		}
	}		
	
	/// <summary>
	/// Updates the alpha.
	/// </summary>
	protected void UpdateAlpha()
	{
		foreach(AlphaMapping em in alphaMappings)
		{
			Color c = baseColor;
			c.a        = em.controller.localScale.x;
			if(c.a < 0.1f)
			{
				c.a = 0f;	
			}
			
			if(em.targetRenderer != null)
			{
				SetMaterialColor(em.targetRenderer, c);
			}
			
			if(em.targetRenderers != null)
			{
				foreach(Renderer r in em.targetRenderers)
				{
					SetMaterialColor(r, c);	
				}
			}
		}
	}
	
	void Awake()
	{
		transform.localRotation = Quaternion.Euler(0, 180, 0);
		BuildMaterials();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void OnDestroy()
	{
		foreach(Material mat in materialTable.Values)
		{
			DestroyImmediate(mat);	
		}
		materialTable.Clear();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateAlpha();
	}
}

[System.Serializable]
public class AlphaMapping
{
	public Transform controller;
	public Renderer targetRenderer;
	public Renderer[] targetRenderers;
}
