using UnityEngine;
using System.Collections;

/// <summary>
/// A music trigger box: its AudioSource starts when the Player enters the trigger, or when a
/// cutscene sets playFromRemote. The music starts only once, whichever comes first.
/// </summary>
[System.Serializable]
public class playMusic : MonoBehaviour
{
	public bool playFromRemote;
	private bool played;

	public virtual void Update ()
	{
		if (playFromRemote && !played)
		{
			startMusic();
		}
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.name == "Player" && !played)
		{
			startMusic();
		}
	}

	private void startMusic ()
	{
		played = true;
		audio.Play();
	}
}
