/*
 * Shows a brief item alarm for whichever side used an item. eType indexes _items and _itemTexts
 * directly, so both arrays must follow the enum order. The coroutines are started and stopped by
 * name, so a repeat alarm for the same side cancels the running one and starts over. The user
 * alarm pops its text in with a bounce for about 0.5 s, holds 0.5 s and shrinks out for about 0.5
 * s. The enemy alarm shows its icon for 2.5 s.
 */
using UnityEngine;
using System.Collections;

public class PvPItemAlarm : MonoBehaviour
{
	[SerializeField] private Material[]	 _items;
	[SerializeField] private Material[]  _itemTexts;
	[SerializeField] private Renderer	 _userItemBG;
	[SerializeField] private Renderer    _userItem;
	[SerializeField] private Renderer    _enemyItemBG;
	[SerializeField] private Renderer    _enemyItem;
	[SerializeField] private Renderer    _itemText;

    public GameObject UserSmokePref;
    public GameObject EnemySmokePref;

	private Vector3 _itemTextInitScale;

	
	void Awake()
	{
		_userItemBG.enabled		= false;
		_userItem.enabled		= false;
		_enemyItemBG.enabled	= false;
		_enemyItem.enabled		= false;
		_itemText.enabled		= false;
		// Keeps the rest scale, since the animation scales the text to zero and back.
		_itemTextInitScale		= _itemText.transform.localScale;
	}
	
	public void ShowAlarm(EITEM_TYPE eType, bool isUser)
	{
		if(isUser)
		{	
			_userItem.material	= _items[(int)eType];
			_itemText.material	= _itemTexts[(int)eType];
			StopCoroutine("Co_UserItem");
			StartCoroutine("Co_UserItem");
		}
		else
		{
			_enemyItem.sharedMaterial=_items[(int)eType];
			StopCoroutine("Co_EnemyItem");
			StartCoroutine("Co_EnemyItem");
		}
	}
	
	private IEnumerator Co_UserItem()
	{
		_userItemBG.enabled		= true;
		_userItem.enabled		= true;
		_itemText.enabled		= true;
		Vector3 initScale		= _itemTextInitScale;
		_itemText.transform.localScale 
								= Vector3.zero;
		float time				= 0;
		while(time < 1.0f)
		{
			_itemText.transform.localScale		
								= initScale * Calculate.Inst.easeOutBounce(0, 1, time);
			// Multiplying by 2 makes each bounce phase last about half a second.
			time				+= Time.smoothDeltaTime * 2;
			yield return null;
		}
		_itemText.transform.localScale			
								= initScale;
		yield return new WaitForSeconds(0.5f);
		time					= 0;
		while(time < 1.0f)
		{
			_itemText.transform.localScale		
								= initScale * Calculate.Inst.easeOutBounce(1, 0, time);
			time				+= Time.smoothDeltaTime * 2;
			yield return null;
		}
		_itemText.transform.localScale			= Vector3.zero;
		_itemText.enabled		= false;
		// Leaves the hidden text at its rest scale.
		_itemText.transform.localScale			
								= initScale;
		_userItemBG.enabled		= false;
		_userItem.enabled		= false;						
	}

	private IEnumerator Co_EnemyItem()
	{
		_enemyItemBG.enabled	= true;
		_enemyItem.enabled		= true;
		yield return new WaitForSeconds(2.5f);
		_enemyItemBG.enabled	= false;
		_enemyItem.enabled		= false;
	}
}
