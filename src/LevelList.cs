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
	
	/// <summary>
	/// The list shown on enable depends only on isBuildedList; other categories are listed only
	/// when category is changed and GoGenerate is raised.
	/// </summary>
	public virtual void OnEnable(){
		GoGenerate = false;
		print("yo");
		if(isBuildedList)
			category = "Builded";
		else
			category = "Predefined";

		GenerateList();
	}

	public virtual void Update () {
		if(GoGenerate){
			GenerateList();
			GoGenerate = false;
		}
	}

	/// <summary>
	/// Rebuilds every row under a new parent object, so the old rows are removed with one Destroy.
	/// </summary>
	public virtual void GenerateList (){
		print("generating list");
		if(list!=null)
			Destroy(list);

		list = new GameObject();
		list.transform.parent = transform;

		// Rows are placed downward from y = 14.7, 4 units apart, starting with the header.
		float stepper = 14.7f;
		int Number = 0;

		Transform IO = null;
		IO = (Transform)Instantiate(categoryTab , new Vector3(categoryTab.position.x , stepper , categoryTab.position.z) , Quaternion.identity);
		IO.transform.parent = list.transform;
		categoryTab catTab = (categoryTab)IO.GetComponent("categoryTab");
		catTab.title.text = category+" Levels:";
		stepper -=4;


		switch(category){
		case "Predefined":
			for(int i=1; i<=NumberOfPredefinedLevels; i++){				
				IO = (Transform)Instantiate(levelTab , new Vector3(levelTab.position.x , stepper , levelTab.position.z) , Quaternion.identity);
				IO.transform.parent = list.transform;
				LevelTab LT = (LevelTab)IO.GetComponent("LevelTab");
				LT.title.text = "Level "+i;
				LT.level = i.ToString();
				// A completed predefined level is marked by the presence of the key "Level*" plus
				// its number; the stored value is not read.
				if(PlayerPrefs.HasKey("Level*"+i)){
					LT.status.material.mainTexture = Completed;
				}
				else{
					LT.status.material.mainTexture = NotCompleted;
				}
				stepper -=4;
				Number++;
			}
			break;

		case "Downloaded":
			if(PlayerPrefs.HasKey("DownloadedLevels")){
				// Names are separated by '|'. If the stored string is empty, Split returns one
				// empty name, which still gets a row.
				var DownloadedLevels = PlayerPrefs.GetString("DownloadedLevels").Split(("|")[0]);
				if(DownloadedLevels.Length>0){
					foreach(var lvl in DownloadedLevels){
						IO = (Transform)Instantiate(levelTab , new Vector3(levelTab.position.x , stepper , levelTab.position.z) , Quaternion.identity);
						IO.transform.parent = list.transform;
						LevelTab LT = (LevelTab)IO.GetComponent("LevelTab");
						LT.title.text = lvl;
						LT.level = lvl;
						MenuButton MNB = (MenuButton)IO.GetComponent("MenuButton");
						// The MenuButton text differs by list: "5" for downloaded rows, "1" or "3"
						// for built rows depending on isBuildedList.
						MNB.Text = "5";
						if(PlayerPrefs.HasKey("DownloadedStats*"+lvl)){
							LT.status.material.mainTexture = Completed;
						}
						else{
							LT.status.material.mainTexture = NotCompleted;
						}
						stepper -=4;
						Number++;
					}
				}
			}

			break;

		case "Builded":
			if(PlayerPrefs.HasKey("CustomLevels")){
				var CustomLevels = PlayerPrefs.GetString("CustomLevels").Split(("|")[0]);
				if(CustomLevels.Length>0){
					foreach(var lvl in CustomLevels){
						IO = (Transform)Instantiate(levelTab , new Vector3(levelTab.position.x , stepper , levelTab.position.z) , Quaternion.identity);
						IO.transform.parent = list.transform;
						LevelTab LT = (LevelTab)IO.GetComponent("LevelTab");
						LT.title.text = lvl;
						LT.level = lvl;
						MenuButton MNB = (MenuButton)IO.GetComponent("MenuButton");
						if(isBuildedList)
							MNB.Text = "1";
						else
							MNB.Text = "3";

						if(PlayerPrefs.HasKey("CustomStats*"+lvl)){
							LT.status.material.mainTexture = Completed;
						}
						else{
							LT.status.material.mainTexture = NotCompleted;
						}
						stepper -=4;
						Number++;
					}
				}
			}
			break;
		}

		scroll.Content = list.transform;
		// Up to 9 rows stay inside the scroll area. Example: 12 rows give minPos = 48 + 1.6 - 30.8
		// = 18.8.
		if(Number>=10){
			scroll.minPos = (Number*4)+1.6f-30.8f;
		}else{
			scroll.minPos = 0;
		}
		scroll.UpdateBar();
	}

}
