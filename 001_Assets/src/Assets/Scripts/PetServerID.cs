// Pets by the id that the server gives them (PETINFO.id is this number as a string).
// Hidden is the hidden pet offered as a third pet at the start of a game.
public enum PetServerID
{
	None = 0,
	Chick = 101,
	Chipmunk = 201,
	Rabbit = 301,
	Cat = 401,
	Turtle = 501,
	Pig = 601,
	Seehund = 701,
	GEL = 801,
	Panda = 901,
	Fox = 1001,
	Mouse = 1101,
	Hidden = 10
}
