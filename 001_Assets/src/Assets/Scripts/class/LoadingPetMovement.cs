/*
 * Drives a pet on the loading screen. It dances (the panda picks one of four dance clips), can run
 * back and forth, and plays a sound when clicked. Start places the pet and chooses the click sound
 * from m_Sound. OnEnable replays the animation that matches the stored status, because the field
 * keeps its value while the object is disabled. Update moves a running pet and raycasts clicks
 * against it.
 */
using UnityEngine;

public class LoadingPetMovement : MonoBehaviour {
    bool lookAtLeft;
    Status status;
    public bool m_IsPanda;
    public Vector3 petStartPos;
    public Material m_PetMaterial;
    string m_SoundString;
    public Soundlist m_Sound;

    enum Status{
    Idle,
    Run,
    Dance
	}

	void Start () {
		transform.position = new Vector3(petStartPos.x, petStartPos.y, petStartPos.z);
		// Local z is forced to -2 after the world placement, giving the pet a fixed depth under
		// its parent.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -2);

		if(!m_IsPanda)
			Dance ();
		else
			Dance_Panda ();

		// Any other value leaves m_SoundString unset, so a click on a non-panda pet passes that
		// null name to PlaySoundFile.
		switch(m_Sound){
			case Soundlist.PetItemSelect1:
				m_SoundString = "Game_PetItem_Select_Type1";
				break;
			case Soundlist.PetItemSelect2:
				m_SoundString = "Game_PetItem_Select_Type2";
				break;
			case Soundlist.PetItemSelect3:
				m_SoundString = "Game_PetItem_Select_Type3";
				break;
			case Soundlist.PetItemSelect4:
				m_SoundString = "Game_PetItem_Select_Type4";
				break;
			case Soundlist.PetItemSelect5:
				m_SoundString = "Game_PetItem_Select_Type5";
				break;
			case Soundlist.PetItemSelect6:
				m_SoundString = "Game_PetItem_Select_Type6";
				break;
			default:
				Debug.Log("No Sound File");
				break;
		}
	}
	
	void OnEnable () {
		switch(status){
		case Status.Dance:
			if(!m_IsPanda)
				Dance ();
			else
				Dance_Panda ();
			break;
		case Status.Run:
			Run ();
			break;
		}

	}
	
	// Update is called once per frame
	void Update () {

		// A running pet moves 2 units per second along local x, and lookAtLeft is flipped by the
		// world-x checks against -4 and 4.
		if(status == Status.Run){
			if(lookAtLeft){
				transform.Translate(Time.deltaTime * 2, 0, 0);
				if(transform.position.x < -4)
					lookAtLeft = false;
			}
			else{
				transform.Translate(-Time.deltaTime * 2, 0, 0);
				if(transform.position.x > 4)
					lookAtLeft = true;
			}
		}
		else if(status == Status.Dance){
			// A dancing pet has a 0.1% chance per frame of flipping lookAtLeft, so how often it
			// turns depends on frame rate.
			if(Random.value < 0.001f)
				lookAtLeft = !lookAtLeft;
		}

		if(Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			// Only colliders on the Default layer within 10000 units are tested, and only a hit on
			// this pet's own transform plays a sound.
			if(Physics.Raycast(ray, out hit, 10000, (1 << LayerMask.NameToLayer("Default") ))){
				if(hit.transform == transform){
					if(!m_IsPanda)
						AudioPlayer.GetInstance().PlaySoundFile(m_SoundString);
					else {
						// The integer Range excludes its upper bound, so values 0 to 2 pick evenly
						// among the three voice lines.
						int random = Random.Range(0,3);
						if(random == 0)
							m_SoundString = "Game_Fevervoice_1Disco";
						else if (random == 1)
							m_SoundString = "Game_Fevervoice_2Panda";
						else if (random == 2)
							m_SoundString = "Game_Fevervoice_3Panda";

						AudioPlayer.GetInstance().PlaySoundFile(m_SoundString);
					}
				}
			}
		}
	}
	
	void Idle(){
		animation.Play("Idle");	
		status = Status.Idle;
	}
	
	public void Run (){
		animation.Play("Run");
		status = Status.Run;
	}
	
	public void Dance(){
		animation.Play("Dance");
		status = Status.Dance;
	}

	public void Dance_Panda(){
		// Range(1, 5) yields 1 to 4, formatted with two digits, so 3 plays "Dance03".
		int t_RandNum = UnityEngine.Random.Range(1, 5);
		animation.Play(string.Format("Dance{0:00}", t_RandNum));
		status = Status.Dance;
	}
}
