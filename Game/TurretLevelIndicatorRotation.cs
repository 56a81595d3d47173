/*
 * Every 0.08 seconds hides one indicator and shows the rest, moving the hidden one forward and
 * wrapping to the first, so a gap runs around the set.
 */
using UnityEngine;

public class TurretLevelIndicatorRotation : MonoBehaviour {
	
	public GameObject[]		indicators;
	int indicatorOn = 0;

	void Start () {
		InvokeRepeating("RotateIndicators", 0.08f, 0.08f); 
	}
	
	void RotateIndicators (){
    	for(int i = 0; i<indicators.Length; i++){
    		if(indicatorOn == i){
    			indicators[i].SetActive(false);
    		}
    		else{
    			indicators[i].SetActive(true);
    		}
    	}
    	indicatorOn++;

	    if(indicatorOn >= indicators.Length){
	    	indicatorOn = 0;
	    }
	}
	
}
