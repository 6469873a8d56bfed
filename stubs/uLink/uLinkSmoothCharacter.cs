// Stand-in for the uLink networking library: uLinkSmoothCharacter, the utility script of a networked character; holds its top speed.
public class uLinkSmoothCharacter : uLink.MonoBehaviour
{
	public float maxSpeed;
}
