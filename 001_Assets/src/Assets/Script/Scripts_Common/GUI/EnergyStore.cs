/*
 * EnergyBuy holds the parts of one store slot. EnergyStore fills those slots from
 * LCPlatform.energyItemList as soon as it wakes, by calling its own RestAPICallback with null;
 * that method does not read its argument.
 */
using UnityEngine;
using System.Collections;

public class EnergyBuy : MonoBehaviour {
	public string id;
	public TextMesh price;
	public TextMesh energies;
	public PandaUIButtonBuyEnergy button;
}

public class EnergyStore : MonoBehaviour {
	public EnergyBuy[] energyBuys;
	
	void Awake() {
		RestAPICallback(null);
	}
	void Start()
	{

	}
	
	void RestAPICallback(Hashtable returnData) {
		GameManager.LoadingScreenOff();
		
        for (int i = 0; i < LCPlatform.energyItemList.Count; i++) {
            // Items past the last slot are skipped, and slots past the last item keep their
            // inspector values.
            if (energyBuys.Length > i)
            {
                energyBuys[i].id = LCPlatform.energyItemList[i].itemId;
                energyBuys[i].button.id = LCPlatform.energyItemList[i].itemId;
                energyBuys[i].button.buyingEnergyNumber = LCPlatform.energyItemList[i].num_energy;
                energyBuys[i].button.buyingEnergyPrice = LCPlatform.energyItemList[i].num_cash;

                energyBuys[i].energies.text = "X " + LCPlatform.energyItemList[i].num_energy.ToString();
                energyBuys[i].price.text = LCPlatform.energyItemList[i].num_cash.ToString();
            }
		}

		if ( LoadFrescaCam.GetInstance() ) {
			LoadFrescaCam.GetInstance().StartFresca("EnergyStore");
		}
	}
}
