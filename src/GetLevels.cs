/*
 * Builds a scrolling list of online levels for the current category. It posts the category and an
 * offset to a server, lays out one tab per returned level 4 units apart under a header, and adds a
 * "load more" tab when the server says more levels exist. Other code can change the static
 * category and from fields and set GoGenerate to request a rebuild on the next frame. An offset of
 * 0 starts a fresh list, and any other offset removes the previous load-more tab and continues
 * below the existing rows.
 */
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
			// Clearing the flag right after starting the coroutine keeps it to one request per
			// trigger.
			GoGenerate = false;
		
		}
	}
	

	public virtual IEnumerator GenerateList()
	{
		string[] reply = null;

		if(from == 0){
		scroll.ResetPos();
		LoadingText.active = true;
		if(list != null)
		{
			Destroy(list);
		}
		
		list = new GameObject();
		list.transform.parent = transform;
		
		// The header sits at y 14.70 and the first row 4 units below it; curTabs counts rows only,
		// not the header.
		yPos = 14.70f;
		
		
		curTabs = 0;
		
		Transform tab = null;
		
		tab = Instantiate(this.categoryTab, new Vector3(this.categoryTab.position.x,yPos,this.categoryTab.position.z),Quaternion.identity) as Transform;
		tab.transform.parent = list.transform;
		categoryTab header = (categoryTab)tab.GetComponent("categoryTab");
		header.title.text = category + ":";
		yPos-=4;
		}
		else{
		// This needs a previous page, because CurLoadMore is only set when a load-more tab was
		// created.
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
		Transform error = Instantiate(Error, new Vector3(Error.position.x,yPos,Error.position.z), Quaternion.identity) as Transform;
		error.transform.parent = list.transform;
		LoadingText.active = false;
		}
		else 
		{
		print(w.text);
		// Level rows come before the first "*" and a "true" flag after it; rows are split on "|"
		// and each row's name and rating on a tab, and rows with an empty name, such as a trailing
		// one, are skipped.
		reply = w.text.Split("*"[0]);
		string[] levels = reply[0].Split("|"[0]);
		foreach (string level in levels)
		{
			string[] fields = level.Split("\t"[0]);
			
			if(fields[0] != string.Empty){
			
			print(yPos.ToString());
			Transform row = Instantiate(customLevelTab, new Vector3(customLevelTab.position.x,yPos,customLevelTab.position.z), Quaternion.identity) as Transform;
			row.transform.parent = list.transform;
			
			// After parenting, y is set again in the list's local space, so the row sits at yPos
			// relative to the list.
			Vector3 tabPos = row.transform.localPosition;
			tabPos.y = yPos;
			row.transform.localPosition = tabPos;
			
			
			NetLevelTab netTab = (NetLevelTab)row.gameObject.GetComponent("NetLevelTab");
			netTab.title.text = fields[0];
			netTab.level = fields[0];
			netTab.rating = fields[1];
			
			
			yPos-=4;
			curTabs++;
			}
		}
		
		if(reply[1] == "true"){
		Transform loadMore = Instantiate(LoadMoreTab, new Vector3(LoadMoreTab.position.x,yPos,LoadMoreTab.position.z), Quaternion.identity) as Transform;
		loadMore.transform.parent = list.transform;
			
		Vector3 loadMorePos = loadMore.transform.localPosition;
		loadMorePos.y = yPos;
		loadMore.transform.localPosition = loadMorePos;
		CurLoadMore = loadMore;
		}
		}
		w.Dispose();
		
		scroll.Content = list.transform;
		// The scroll range grows with the row count: e.g. 12 rows give 48 + 1.6 - 32.25 = 17.35,
		// while under 10 rows minPos is 0.
		if(curTabs >= 10)scroll.minPos = (curTabs*4 )+1.6f-32.25f;
		else scroll.minPos = 0;
		
		// reply stays null on a network error, so the check guards the extra 4 units for the "load
		// more" tab.
		if(reply != null && reply[1] == "true")scroll.minPos = scroll.minPos + 4;
		
		// The loading text stays up 1.5 seconds longer before the scroll bar is refreshed.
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
