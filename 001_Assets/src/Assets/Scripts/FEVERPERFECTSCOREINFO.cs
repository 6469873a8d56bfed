// Score of a perfect fever pattern; id is the pattern number + 1.
public class FEVERPERFECTSCOREINFO
{
	public int id;
	public int perfectScore;
}
