/*
 * Lets the player start or stop a crane palette with the Interact button while standing in the
 * switch trigger, provided controlActive is set; otherwise an alert is shown. The palette moves
 * vertically at liftSpeed and is clamped to the range minHeight to maxHeight. At each limit it
 * stops and reverses direction. A motor sound fades in while the palette moves and fades out when
 * it stops.
 */
using UnityEngine;

public class craneControl : MonoBehaviour
{
    public bool controlActive;
    bool moving;
    public bool liftUp;
    public float liftSpeed = 0.5f;
    bool soundOn;
    bool playerFacingSwitch;
    public GameObject cranePalette;
    public float minHeight;
    public float maxHeight;

    public void  Start()
    {
        if (cranePalette == null)
            cranePalette = GameObject.Find("/palette1");
        // Zero is treated as unset, so fields left at 0 get these heights, and a limit of exactly
        // 0 cannot be configured.
        if (minHeight == 0)
            minHeight = 482.5f;
        if (maxHeight == 0)
            maxHeight = 486.5f;
    }
    
    public void  Update()
    {
        if (playerFacingSwitch)
        {
            if (Input.GetButtonDown("Interact"))
            {
                if (controlActive)
                {
                    // Pressing while moving stops the palette and flips its direction, so the next
                    // press moves it the other way. Pressing while stopped starts it in the
                    // current direction.
                    if (moving)
                        liftUp = !liftUp;
                    moving = !moving;
                    if (moving == false)
                        soundOn = false;
                    else
                        soundOn = true;
                }
                else
                {
                    alertMsg.alertMessage = Language.Get("crane_switch", "alerts");
                    alertMsg.showAlert = true;
                }
            }
        }
        if (moving)
        {
            if (liftUp)
                cranePalette.transform.position = new Vector3(cranePalette.transform.position.x, cranePalette.transform.position.y + liftSpeed * Time.deltaTime, cranePalette.transform.position.z);
            else
                cranePalette.transform.position = new Vector3(cranePalette.transform.position.x, cranePalette.transform.position.y - liftSpeed * Time.deltaTime, cranePalette.transform.position.z);
            if (cranePalette.transform.position.y < minHeight)
            {
                cranePalette.transform.position = new Vector3(cranePalette.transform.position.x, minHeight, cranePalette.transform.position.z);
                // At a limit it stops and flips direction, so the next press heads back.
                moving = !moving;
                liftUp = !liftUp;
                soundOn = false;
            }
            if (cranePalette.transform.position.y > maxHeight)
            {
                cranePalette.transform.position = new Vector3(cranePalette.transform.position.x, maxHeight, cranePalette.transform.position.z);
                moving = !moving;
                liftUp = !liftUp;
                soundOn = false;
            }
        }
        if (soundOn && !audio.isPlaying)
            audio.Play();
        // Volume rises at 6 per second, so from 0 it passes 0.4 in about 0.07 s, possibly
        // overshooting slightly within one frame.
        if (soundOn && audio.volume < 0.4f)
			audio.volume += 6 * Time.deltaTime;
        // Fades out at the same rate, then stops the clip once the volume is no longer above 0.
        if (!soundOn && audio.volume > 0)
			audio.volume -= 6 * Time.deltaTime;
        else if (!soundOn)
            audio.Stop();
    }
    
	public void  OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.name == "pickUpArea")
            playerFacingSwitch = true;
    }
    
	public void  OnTriggerExit(Collider other) 
    {
        if (other.gameObject.name == "pickUpArea")
            playerFacingSwitch = false;
    }
}
