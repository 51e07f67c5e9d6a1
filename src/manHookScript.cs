/*
 * Forwards removeMan and switchLane messages to manP, and uses isHit so that hitMan is sent only
 * once.
 */
using UnityEngine;

[System.Serializable]
public class manHookScript : MonoBehaviour {

	[HideInInspector]
	public GameObject manP;
	public bool isHit;
	
	void  Start (){
	}
	
	void  removeMan (){
		if(!(isHit)){
			manP.SendMessage("hitMan");
			isHit=true;
		}
	}
	
	void  switchLane (){
		manP.SendMessage("switchLane");
	}
}
