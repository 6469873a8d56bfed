// Which help PandaUIHelpWindow shows.
public enum TUTORIAL_TYPE
{
	total,
	petFirstIn,
	readyFirstIn,
	pandaFirstIn
}
