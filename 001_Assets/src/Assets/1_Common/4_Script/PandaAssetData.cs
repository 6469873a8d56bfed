using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The art and settings of one panda, loaded from the "PandaAssetData" asset bundle.
/// </summary>
public class PandaAssetData : UnityEngine.Object
{
	public int pandaID;
	public bool isPandaFemale;

	// pictures
	public Texture2D pandaInfoTexture;
	public Texture2D pandaFaceTexture;
	public Texture2D pandaBustTexture;
	public Texture2D trophyTexture;
	public int pandaDescriptionSettingNumber;

	// dancing panda
	public GameObject dancingPandaNormal;
	public Material dancingPandaNormalMaterial;
	public GameObject dancingPandaFever;

	// sound commands: when to play, ">>soundName", and optional LV_n_OR_MORE, LV_n_OR_LESS, LV_MAX, FORCED_ONLY
	public string[] scriptCommands = new string[0];

	// BJ (streamer) panda
	public bool isBJPanda;
	public string bjName = string.Empty;
	public string introURL = string.Empty;
	public int introURLSettingNumber;
	public bool isBJDancingFever;
	public int bjDancingFeverLevel;
	public bool isBJBlock;
	public int bjBlockLevel;
	public List<Texture2D> bjBlockTextureList = new List<Texture2D>();
	public bool isBJBackDancer;
	public int bjBackDancerLevel;
	public Texture2D bjBackDancerTexture;
	public int bjBackDancerFrame;
}
