using UnityEngine;
using System.Collections;

[System.Serializable]
public class GetLevels : MonoBehaviour
{

	public virtual void OnEnable()
	{
		GoGenerate = false;
		category = "Best Rated";
		from = 0;
		StartCoroutine(GenerateList());
	
	}
	
	public virtual void Update()
	{
		if(GoGenerate == true)
		{	
			StartCoroutine(GenerateList());
			GoGenerate = false;
		
		}
	}
	

	public virtual IEnumerator GenerateList()
	{
		string[] kkl = null;

		// from == 0 rebuilds the list from scratch; any other value appends below the last tab and
		// replaces the "load more" tab.
		if(from == 0){
		scroll.ResetPos();
		LoadingText.active = true;
		if(list != null)
		{
			Destroy(list);
		}
		
		list = new GameObject();
		list.transform.parent = transform;
		
		yPos = 14.70f;
		
		
		curTabs = 0;
		
		Transform tab = null;
		
		tab = Instantiate(this.categoryTab, new Vector3(this.categoryTab.position.x,yPos,this.categoryTab.position.z),Quaternion.identity) as Transform;
		tab.transform.parent = list.transform;
		categoryTab script1 = (categoryTab)tab.GetComponent("categoryTab");
		script1.title.text = category + ":";
		yPos-=4;
		}
		else{
		Destroy(CurLoadMore.gameObject);
		
		// Recomputes the next row from the tab count, e.g. 5 tabs gives 14.70 - 20 - 4 = -9.30.
		yPos = 14.70f - (curTabs*4) - 4;

		}
		
		WWWForm form = new WWWForm();
		form.AddField("myform_hash", "FORM_HASH_PLACEHOLDER");
		form.AddField("myform_category", category);
		form.AddField("myform_from", from.ToString());
				
		WWW w = new WWW("http://levels.example/sokoban/levels.php", form);
		yield return w;
		if (w.error != null) 
		{
		print(w.error);
		Transform e = Instantiate(Error, new Vector3(Error.position.x,yPos,Error.position.z), Quaternion.identity) as Transform;
		e.transform.parent = list.transform;
		LoadingText.active = false;
		}
		else 
		{
		print(w.text);
		// Reply format is "name\trating|name\trating|...*more", where the part after "*" is "true"
		// when more pages exist.
		kkl = w.text.Split("*"[0]);
		string[] stats = kkl[0].Split("|"[0]);
		foreach (string stat in stats)
		{
			string[] statso = stat.Split("\t"[0]);
			
			// Split leaves an empty trailing entry after the last "|", which this skips.
			if(statso[0] != string.Empty){
			
			print(yPos.ToString());
			Transform Tab = Instantiate(customLevelTab, new Vector3(customLevelTab.position.x,yPos,customLevelTab.position.z), Quaternion.identity) as Transform;
			Tab.transform.parent = list.transform;
			
			// Instantiate placed the tab in world space; setting local y after parenting puts it
			// at yPos relative to the list.
			Vector3 tabPos = Tab.transform.localPosition;
			tabPos.y = yPos;
			Tab.transform.localPosition = tabPos;
			
			
			NetLevelTab script = (NetLevelTab)Tab.gameObject.GetComponent("NetLevelTab");
			script.title.text = statso[0];
			script.level = statso[0];
			script.rating = statso[1];
			
			
			yPos-=4;
			curTabs++;
			}
		}
		
		if(kkl[1] == "true"){
		Transform Tabt = Instantiate(LoadMoreTab, new Vector3(LoadMoreTab.position.x,yPos,LoadMoreTab.position.z), Quaternion.identity) as Transform;
		Tabt.transform.parent = list.transform;
			
		Vector3 loadMorePos = Tabt.transform.localPosition;
		loadMorePos.y = yPos;
		Tabt.transform.localPosition = loadMorePos;
		CurLoadMore = Tabt;
		}
		}
		w.Dispose();
		
		scroll.Content = list.transform;
		// Scrolling only starts past 10 tabs, e.g. 12 tabs give 48 + 1.6 - 32.25 = 17.35.
		if(curTabs >= 10)scroll.minPos = (curTabs*4 )+1.6f-32.25f;
		else scroll.minPos = 0;
		
		// kkl stays null on a network error, so the check guards the extra 4 units for the "load
		// more" tab.
		if(kkl != null && kkl[1] == "true")scroll.minPos = scroll.minPos + 4;
		
		yield return new WaitForSeconds(1.5f);	
		LoadingText.active = false;
		scroll.UpdateBar();
	}

	
	public Transform customLevelTab;
	public Transform categoryTab;
	public Transform LoadMoreTab;
	static public string category;
	static public int from;
	private GameObject list;
	static public bool GoGenerate;
	public Transform Error;
	public scroll scroll;
	public GameObject LoadingText;
	private float yPos;
	static public int curTabs;
	private Transform CurLoadMore;
	
}
