using System;
using UnityEngine;

// A promotion banner of the panda list.
public class PROMOTIONINFO
{
	public string pandaID;
	public string skinId;
	public bool buyable;
	public int delay;
	public int orderNumber;
	public DateTime startDate;
	public DateTime endDate;
	public string imageLink;
	public Texture image;
}
