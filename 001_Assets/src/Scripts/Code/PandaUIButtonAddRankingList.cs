/*
 * Button whose click calls AddList on the assigned RankingScroll; the click animation is turned
 * off after the base Start runs.
 */
using UnityEngine;

using ZalreLia;
using IXNEBEX;
 


public class PandaUIButtonAddRankingList : PandaUIButton {
		public		RankingScroll	m_Scroll		= null;

		
		
		// Use this for initialization
		protected override void    Start() {
			
				base.Start();
			
				clickAnimation					= false;
		
		
		}
		
		protected override void 	ButtonClicked()
		{
				m_Scroll.AddList();
		}

}
