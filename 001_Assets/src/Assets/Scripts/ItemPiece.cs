/*
 * When clicked, shows the name and description of one item from the pet's collection sets, picked
 * by collectionNum and itemNum. It clears the default text and applies textMat to both fields.
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemPiece : PandaUIButton
{
	public PetServerID petID;
	
	public int collectionNum;
	public int itemNum;

	
	public TextMesh title;
	public TextMesh body;
	
	public TextMesh normalText;
	
	public Material textMat;
	
	protected override void ButtonClicked()
	{
		List<PETGAMBELSETINFO> collection = DiscoPandaGamePlatform.petGambleCollectionInfo[((int)petID).ToString()];	
		
		normalText.text = string.Empty;
		title.text = collection[collectionNum].itemList[itemNum].name;
		// Literal backslash-n sequences in the stored description become real line breaks.
		body.text = collection[collectionNum].itemList[itemNum].description.Replace("\\n","\n");
	
		title.renderer.material = textMat;
		body.renderer.material = textMat;
		
	}
}
