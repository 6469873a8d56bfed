// Special block kind of a tile. A special kind is also the index of its strategy in
// SpecialPopFactory (Pattern, Star, thunder, TypeBomb, Bomb, StarX4, bomb-cross, PatternHalf,
// TypeBombHalf, in that order). None (also written none) is a plain tile; NoChange keeps the kind
// that a tile has (Tile.SetType).
public enum SpecialType
{
	Pattern = 0,
	Star = 1,
	TypeBomb = 3,
	Bomb = 4,
	StarX4 = 5,
	PatternHalf = 7,
	TypeBombHalf = 8,
	None = 9,
	none = None,
	NoChange = 10
}
