using System;

// A message of the player's mailbox (gift, invitation, ...).
public class MessageInfo
{
	public string id;
	public string senderId;
	public string senderName;
	public string senderType;
	public string imageUrl;
	public string message;
	public ITEMTYPE itemType;
	public int itemAmount;
	public bool isMailBox;
	public DateTime time;
}
