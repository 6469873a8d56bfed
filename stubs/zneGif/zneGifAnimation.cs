// Stand-in for the zneGif plugin's GIF player component (zneGifAnimation): holds the picture it is given, draws nothing.
using UnityEngine;

public class zneGifAnimation : MonoBehaviour
{
	// The picture to play (a still texture when set from code).
	public Texture2D _gifInStreamingAssets;
}
