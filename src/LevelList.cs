/*
 * Builds a scrollable list of level rows under a new child object, choosing which rows to show
 * from the static category. Predefined rows come from a fixed count; downloaded and custom rows
 * come from names stored in PlayerPrefs as '|'-separated strings. Each rebuild destroys the
 * previous list object, and other code can ask for a rebuild by setting GoGenerate, which Update
 * handles once. Rows sit 4 units apart below a header row, and each is marked completed when a
 * matching PlayerPrefs key exists. The row count then sets how far the scroll component may
 * travel.
 */
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

[System.Serializable]
public class LevelList : MonoBehaviour {

	public Transform levelTab;
	public Transform categoryTab;
	public static string category;
	public int NumberOfPredefinedLevels;

	GameObject list;
	public static bool GoGenerate;

	public scroll scroll;

	public bool isBuildedList;
	public Texture Completed;
	public Texture NotCompleted;
	
	public virtual void OnEnable(){
		GoGenerate = false;
		print("yo");
		if(isBuildedList)
			category = "Builded";
		else
			category = "Predefined";

		// The category has just been reset from isBuildedList, so a builded list always opens on
		// custom levels and any other list opens on predefined ones.
		GenerateList();
	}

	public virtual void Update () {
		if(GoGenerate){
			GenerateList();
			GoGenerate = false;
		}
	}

	public virtual void GenerateList (){
		print("generating list");
		// Destroy takes effect at the end of the frame, so the old list and the new one exist
		// together until then.
		if(list!=null)
			Destroy(list);

		list = new GameObject();
		list.transform.parent = transform;

		float yPos = 14.7f;
		int rows = 0;

		Transform row = null;
		// The header sits at y 14.7 and each later row is 4 units lower, so the first level row
		// lands at 10.7 and the third at 2.7.
		row = (Transform)Instantiate(categoryTab , new Vector3(categoryTab.position.x , yPos , categoryTab.position.z) , Quaternion.identity);
		row.transform.parent = list.transform;
		categoryTab catTab = (categoryTab)row.GetComponent("categoryTab");
		catTab.title.text = category+" Levels:";
		yPos -=4;


		switch(category){
		case "Predefined":
			for(int i=1; i<=NumberOfPredefinedLevels; i++){				
				row = (Transform)Instantiate(levelTab , new Vector3(levelTab.position.x , yPos , levelTab.position.z) , Quaternion.identity);
				row.transform.parent = list.transform;
				LevelTab tab = (LevelTab)row.GetComponent("LevelTab");
				tab.title.text = "Level "+i;
				tab.level = i.ToString();
				// Only the presence of the key 'Level*' plus the level number is checked; its
				// stored value is never read.
				if(PlayerPrefs.HasKey("Level*"+i)){
					tab.status.material.mainTexture = Completed;
				}
				else{
					tab.status.material.mainTexture = NotCompleted;
				}
				yPos -=4;
				rows++;
			}
			break;

		case "Downloaded":
			if(PlayerPrefs.HasKey("DownloadedLevels")){
				// ("|")[0] is the char '|'. An empty stored string still splits into one empty
				// name, which produces a single row with a blank title.
				var DownloadedLevels = PlayerPrefs.GetString("DownloadedLevels").Split(("|")[0]);
				if(DownloadedLevels.Length>0){
					foreach(var lvl in DownloadedLevels){
						row = (Transform)Instantiate(levelTab , new Vector3(levelTab.position.x , yPos , levelTab.position.z) , Quaternion.identity);
						row.transform.parent = list.transform;
						LevelTab tab = (LevelTab)row.GetComponent("LevelTab");
						tab.title.text = lvl;
						tab.level = lvl;
						MenuButton button = (MenuButton)row.GetComponent("MenuButton");
						// The MenuButton text differs by list: downloaded rows get 5, and custom
						// rows get 1 or 3 depending on isBuildedList.
						button.Text = "5";
						if(PlayerPrefs.HasKey("DownloadedStats*"+lvl)){
							tab.status.material.mainTexture = Completed;
						}
						else{
							tab.status.material.mainTexture = NotCompleted;
						}
						yPos -=4;
						rows++;
					}
				}
			}

			break;

		case "Builded":
			if(PlayerPrefs.HasKey("CustomLevels")){
				var CustomLevels = PlayerPrefs.GetString("CustomLevels").Split(("|")[0]);
				if(CustomLevels.Length>0){
					foreach(var lvl in CustomLevels){
						row = (Transform)Instantiate(levelTab , new Vector3(levelTab.position.x , yPos , levelTab.position.z) , Quaternion.identity);
						row.transform.parent = list.transform;
						LevelTab tab = (LevelTab)row.GetComponent("LevelTab");
						tab.title.text = lvl;
						tab.level = lvl;
						MenuButton button = (MenuButton)row.GetComponent("MenuButton");
						if(isBuildedList)
							button.Text = "1";
						else
							button.Text = "3";

						if(PlayerPrefs.HasKey("CustomStats*"+lvl)){
							tab.status.material.mainTexture = Completed;
						}
						else{
							tab.status.material.mainTexture = NotCompleted;
						}
						yPos -=4;
						rows++;
					}
				}
			}
			break;
		}

		// Content must point at the new list, because the old one is being destroyed.
		scroll.Content = list.transform;
		if(rows>=10){
			// With 10 or more rows the scroll may travel rows*4+1.6-30.8; for example, 12 rows
			// give 48+1.6-30.8 = 18.8. With fewer rows minPos stays 0.
			scroll.minPos = (rows*4)+1.6f-30.8f;
		}else{
			scroll.minPos = 0;
		}
		scroll.UpdateBar();
	}

}
