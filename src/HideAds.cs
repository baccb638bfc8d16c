/*
 * Removes the AdMob banner whenever this component is enabled.
 */
using UnityEngine;

public class HideAds : MonoBehaviour {
	
	public HideAds(){



	}
	void OnEnable () {
		AdMobAndroid.destroyBanner ();
	}

	
	
	
}
