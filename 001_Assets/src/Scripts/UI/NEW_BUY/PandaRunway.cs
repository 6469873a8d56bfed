/*
 * A plain pairing of a panda GameObject with its PANDAINFO record.
 */
using UnityEngine;

public class PandaRunway
{
	public GameObject panda;
	public PANDAINFO info;
}
