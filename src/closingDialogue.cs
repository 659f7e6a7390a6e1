using UnityEngine;

[System.Serializable]
public class closingDialogue : MonoBehaviour
{
	//Timeout for event
	public float event1Timeout = 30;
	//Time for beginning of event
	private float event1Time;
	//Is the event active
	private bool event1Active;
	//Is the event enabled
	private bool event1Enabled = true;

	/// <summary>
	/// Empty body; the event is started only from OnTriggerEnter.
	/// </summary>
	public void Start()
	{
		
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if ((other.gameObject.name)=="Player")
		{
			startEvent1();
		}
	}
	
	public void startEvent1()
	{
		event1Enabled = false;
		event1Time = Time.time;
		event1Active = true;
		audio.Play();

		showHidePDA.disablePDA = true;
		// Destroying the collider stops further trigger entries, so the event starts once.
		Destroy (collider);
	}

}
