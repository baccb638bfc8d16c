/*
 * Shows an AdMob banner whenever the component is enabled: it initializes the plugin first, then
 * picks banner size and position from the screen size.
 */
using UnityEngine;

public class CreateAd : MonoBehaviour {
	string adMobPublisherId;
	
	public CreateAd(){
		adMobPublisherId  = "YOUR_ADMOB_PUBLISHER_ID";
	
	}

	void OnEnable () {

		createBanner();
	}

	void createBanner (){


		AdMobAndroid.init (adMobPublisherId);    

		float screenDensity = AdMobAndroid.getScreenDensity ();

		if (isTablet ()) {
			// Subtracting half the banner width, scaled by density, from the screen centre centres
			// the banner; a y of 0 pins it to the top.
			AdMobAndroid.createBanner (AdMobAndroidAd.Banner_768x90, (Screen.width / 2) - (384 * screenDensity), 0);
		} else {
			AdMobAndroid.createBanner (AdMobAndroidAd.Banner_320x50, (Screen.width / 2) - (160 * screenDensity), Screen.height - 50 * screenDensity);
		}

	}
	
	
	bool isTablet(){
		
		if (Screen.width >= 1000 || Screen.height >= 1000) {
			return true;		
		} 
		
		return false;
		
		
	}
	
}
