/*
 * Saves a checkpoint when the object named Player enters this trigger. It writes chapter progress,
 * collected logs and positions as tagged entries in one ES2 save file. DoCheckPoint reads shared
 * static state from logTracker, so that state must be up to date when the trigger fires.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class checkPoint : MonoBehaviour {
	GameObject player;
	GameObject aelita;
	public int isChapterNumber;
	public Transform adjustEnvironment;

	public void Start () {
	
	}

	public void Update () {
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "Player") {
			DoCheckPoint();
		}
	}

	public virtual void DoCheckPoint() {
		player = GameObject.Find("/Player");
		if (GameObject.Find("/Aelita")) {
			aelita = GameObject.Find("/Aelita");
		}

		// Save chapter and completed levels
		if (isChapterNumber > 0) {
			// A zero or negative value keeps the current chapter, so such checkpoints still save
			// under the existing chapter.
			logTracker.curChap = isChapterNumber;
		}
		ES2.Save(logTracker.curChap, "lpSave.txt?tag=curChap");
		// The chapter number is used directly as an index, so unlockedChaps must already have an
		// entry at that position.
		logTracker.unlockedChaps[logTracker.curChap] = 1;
		ES2.Save( (logTracker.unlockedChaps.ToBuiltin(typeof(int)) as int[]) , "lpSave.txt?tag=unlockedChaps");

		// Save logs
		ES2.Save( (logTracker.colLogs.ToBuiltin(typeof(string))  as string[]), "lpSave.txt?tag=colLogs");
		ES2.Save( (logTracker.colChap.ToBuiltin(typeof(int))  as int[]), "lpSave.txt?tag=colChap");
		ES2.Save( (logTracker.colType.ToBuiltin(typeof(int))  as int[]), "lpSave.txt?tag=colType");

		ES2.Save(player.transform.position, "lpSave.txt?tag=playerPosition");
		if (aelita != null) {
			ES2.Save(aelita.transform.position, "lpSave.txt?tag=aelitaPosition"); 
		}
		else {
			// Without Aelita a zero vector is written, so the tag exists either way.
			ES2.Save(Vector3.zero     , "lpSave.txt?tag=aelitaPosition");
		}

		if (adjustEnvironment != null) {
			ES2.Save(adjustEnvironment.gameObject.name, "lpSave.txt?tag=adjustEnvironment"); 
			ES2.Save(true, "lpSave.txt?tag=doAdjustEnv");
		}
		else {
			ES2.Save(false, "lpSave.txt?tag=doAdjustEnv");	
		}

		if (adjustEnvironment != null) {
			// The environment object is moved to the player only after its name has been saved.
			adjustEnvironment.transform.position = player.transform.position;	
		}
	}
}
