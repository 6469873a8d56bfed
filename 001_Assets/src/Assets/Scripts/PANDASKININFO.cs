// A skin of a panda: a panda of its own (its own id, level, effects) that belongs to pandaID.
public class PANDASKININFO : PANDAINFO
{
	public string pandaID;
}
