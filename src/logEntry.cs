/*
 * When the player enters the trigger, the document is collected and added to the PDA's doc, log or
 * science list. AddLogEntry opens the PDA, builds a new entry from logEntryPrefab under the
 * matching table, fills in its localized title and body, and links its keyboard navigation to the
 * previous entry. It then records the pickup in logTracker, checks the collection counts for
 * achievements, and removes this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;

public class logEntry : MonoBehaviour
{
    GameObject player;
    GameObject masterC;
    public UnityEngine.Transform logEntryPrefab;
    Transform newLogEntry;
    GameObject docTable;
    GameObject logTable;
    GameObject sciTable;
    GameObject curTable;
	GameObject docMesh;
	public string logBody;
	string thisLogName;
	bool collected;
	public bool giveKey = false;
	/// <summary>
	/// Must be 0, 1 or 2, because curTable is assigned only for those values and is used unguarded
	/// afterwards.
	/// </summary>
	public int logType = 0; // 0=doc, 1=log, 2=sci
	
    // Start is called just before any of the Update methods is called the first time. 

    void Start()
    {
		masterC = GameObject.Find("/masterController");
		docTable = ((GameObject.Find("/masterController").GetComponent("showHidePDA") as showHidePDA).docTable).gameObject;
		logTable = ((GameObject.Find("/masterController").GetComponent("showHidePDA") as showHidePDA).logTable).gameObject;
		sciTable = ((GameObject.Find("/masterController").GetComponent("showHidePDA") as showHidePDA).sciTable).gameObject;
		player = GameObject.Find("/Player");
    }

    // Update is called once per frame 

    void Update()
    {
		 
    }
	
    public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name== "Player" && !collected){
			//generate log book
			collected = true;
			StartCoroutine(AddLogEntry());	
		}	
	}
	
	public IEnumerator AddLogEntry(){						
		// show PDA
		(masterC.GetComponent("showHidePDA") as showHidePDA).showPDA();
		// Waits for the PDA to open before picking a window.
		yield return new WaitForSeconds(.9f);
		
		if (logType == 0) {
			curTable = docTable;
			(masterC.GetComponent("showHidePDA") as showHidePDA).showDocWindow();
		}		
		if (logType == 1) {
			curTable = logTable;
			(masterC.GetComponent("showHidePDA") as showHidePDA).showLogWindow();
		}
		if (logType == 2) {
			curTable = sciTable;
			(masterC.GetComponent("showHidePDA") as showHidePDA).showSciWindow();
		}
		
		// Hides the pickup's document mesh, found by a path under /logFiles built from this
		// object's name.
		if (GameObject.Find("/logFiles/" + gameObject.name + "/russianDocument1")) {
			docMesh = GameObject.Find("/logFiles/" + gameObject.name + "/russianDocument1");
			docMesh.SetActiveRecursively(false);
		}
		
		if (logEntryPrefab) {
            
			newLogEntry = Instantiate(logEntryPrefab, curTable.transform.position, curTable.transform.rotation) as Transform;
			
			//work out name
			newLogEntry.gameObject.name = logTracker.itemNo + "log";
			
			//give the log a parent & scale			
			newLogEntry.gameObject.transform.parent = curTable.transform;
        	newLogEntry.gameObject.transform.localScale = new Vector3(1,1,1);

			// change name
			GameObject newLogTitle = GameObject.Find(curTable.name + "/" + logTracker.itemNo + "log" + "/Title"); 
			
			thisLogName = Language.Get((logBody + "_title"), "documents");
			(newLogTitle.GetComponent("UILabel") as UILabel).text = thisLogName;			
			
			GameObject newLogBody = GameObject.Find(curTable.name + "/" + logTracker.itemNo + "log" + "/Tween/Description");
			(newLogBody.GetComponent("UILabel") as UILabel).text = Language.Get(logBody, "documents");
			
		} //end if
						
		// Waits one frame before scanning the table's children.
		yield return null; 
			
		//stop previous item from jumping to log	
		int prevLog = 999;
		
		for (int i=0; i < curTable.transform.childCount; i++) {
		
			string thisNo = curTable.transform.GetChild(i).gameObject.name;
			// Removes the three characters starting at index 3, so "996log" becomes "996". Names
			// need at least six characters.
			thisNo = thisNo.Remove(3,3);

			// Keeps the smallest number above the new entry's own, which is the most recently
			// added earlier entry. With a new entry 995 and existing entries 996 and 997, prevLog
			// becomes 996.
			if (UnityBuiltins.parseInt(thisNo) > logTracker.itemNo && (UnityBuiltins.parseInt(thisNo) < prevLog) ) {				
				prevLog = UnityBuiltins.parseInt(thisNo);
			}
			
		}
		
		// Links the ExpandBtn buttons both ways: down from the new entry goes to the previous one,
		// and up from the previous one returns to the new one.
		if (prevLog < 999) {
			GameObject newLogExpandBtn = GameObject.Find(curTable.name + "/" + logTracker.itemNo + "log" + "/ExpandBtn");
			GameObject prevLogItem = GameObject.Find(curTable.name + "/" + prevLog + "log" + "/ExpandBtn");
			
			UIButtonKeys selectDown= (prevLogItem.GetComponent("UIButtonKeys") as UIButtonKeys);			
			(newLogExpandBtn.GetComponent("UIButtonKeys") as UIButtonKeys).selectOnDown= selectDown;
			
			GameObject prevLogExpandBtn = GameObject.Find(curTable.name + "/" + prevLog + "log" + "/ExpandBtn");
			UIButtonKeys prevSelectUp = (newLogExpandBtn.GetComponent("UIButtonKeys") as UIButtonKeys);			
			(prevLogExpandBtn.GetComponent("UIButtonKeys") as UIButtonKeys).selectOnUp= prevSelectUp;			
		}
		
		(curTable.transform.parent.GetComponent("UIDraggablePanel") as UIDraggablePanel).ResetPosition();
		
		//if docs are grabbed do stuff
		if (giveKey == true) inventory.hasKey = inventory.hasKey + 1;
		
		logTracker.colLogs.push(logBody);
		logTracker.colChap.push(logTracker.curChap);
		// All three lists are pushed together, so one index describes one pickup.
		logTracker.colType.push(logType);
		
		yield return null;
		
		if (logType == 2) {
			int numOfSci = 0;
			// The count includes this pickup, which was pushed above, so an achievement unlocks
			// only on the pickup that brings the count to exactly 8 or 17.
			for (int si=0; si < logTracker.colType.length; si++) {
				if (object.Equals(logTracker.colType[si], 2)) { numOfSci++; }
			}
			Debug.Log("No. of sci logs collected: " + numOfSci);

			// award ACHIEVEMENT
			if (numOfSci == 8) {
				SteamworksInterface.SetAchievementToUnlocked("rockHound");
			}
			if (numOfSci == 17) {
				SteamworksInterface.SetAchievementToUnlocked("geologist");
			}
			
		}
		
		if (logType == 0) {
			// The document achievement likewise unlocks only when this pickup brings the count to
			// exactly 23.
			int numOfDoc = 0;
			for (int di=0; di < logTracker.colType.length; di++) {
				if (object.Equals(logTracker.colType[di], 0)) { numOfDoc++; }
			}
			Debug.Log("No. of docs collected: " + numOfDoc);

			// award ACHIEVEMENT
			if (numOfDoc == 23) {
				SteamworksInterface.SetAchievementToUnlocked("planetaryHistorian");
			}
			
		}
		
		logTracker.itemNo--;
		
		yield return null;
		
		
		// Removes only this component; the game object stays in the scene.
		Destroy(this);		
	}		
		
}
