// A tile pattern of the board. The Perfect* patterns (and Square1) are indexes into TileFactory's
// pattern table, which GetRandomPattern picks as numbers:
//   0..14   normal patterns (Perfect1300One .. Perfect00113Three),
//   15..18, 19..22, 23..26, 27..31   fever patterns by level (first .. last of each range below),
//   32      the easy-fever pattern (CCCCC, shown in the tutorial),
//   33..37  the connection patterns shown at the 7th..11th fever flip.
// Square1 is the full 5x5 square (index 15). The others are not in the table: GetTileAsPattern
// handles None/All/All36/Cross/Bomb itself, and PatternC/D/I/O/S and Triangle5 are never picked.
public enum TilePattern
{
	Perfect1300One = 0,
	Perfect2200One = 1,
	Perfect0112Two = 2,
	Perfect0312Two = 3,
	Perfect10112Two = 5,
	Perfect00113Three = 14,

	Perfect1211Two = 15,
	Perfect01211Two = 18,
	Perfect11012Two = 19,
	Perfect00112Two = 22,
	Perfect3231Three = 23,
	Perfect2212Three = 26,
	Perfect0231Three = 27,
	Perfect1221Three = 31,

	Square1 = 15,
	CCCCC = 32,

	Perfect101TwoConnection = 33,
	Perfect111TwoConnection = 34,
	Perfect1101ThreeConnection = 35,
	Perfect1111ThreeConnection = 36,
	Perfect11111ThreeConnection = 37,

	None = 200,
	All,
	All36,
	Cross,
	Bomb,
	Triangle5,
	PatternD,
	PatternI,
	PatternS,
	PatternC,
	PatternO
}
