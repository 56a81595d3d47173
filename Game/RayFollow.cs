/*
 * Acts as a ray target that also relays the ray onward. RayListener turns per-frame OnRay calls
 * into OnRayEnter and OnRayExit. Entry starts a timed chain, MakeNoise after 0.5 s and then
 * OpenDoor 1 s later, which posts openTrigger to GameGUI. Exit resets the visuals and cancels the
 * pending door, and it posts closeTrigger only if the door had already opened.
 */
using UnityEngine;

[RequireComponent(typeof(RayListener))]
public class RayFollow : MonoBehaviour
{
        public int openTrigger; 
        public int closeTrigger; 

        public GameObject light;
        public Material BlueTarget;
        public Material RedTarget;

	public float intensityFactor = 1;
	public float rangeFactor = 1;
	public AudioClip chargedSfx;

	bool bChecked=false;
	bool bOpened=false;

        void Start()
        {

                light.SetActive (false);
                GetComponent<Renderer>().material = RedTarget;
        	bChecked=false;
        }

        void OnRay(RayInfo rayInfo)
        {

                // Re-emits from the incoming ray's end point in the same direction, scaling the
                // remaining range and the intensity by this target's factors.
                RayInfo.Emit(rayInfo.to, rayInfo.direction, rayInfo.finalRange * rangeFactor, rayInfo.maxRange, rayInfo.intensity * intensityFactor, transform);

        }

        void OnRayEnter(RayInfo rayInfo)
        {
                // bChecked keeps repeated entries from restarting the timers.
                if(!bChecked){
                        bChecked=true;
                        CancelInvoke ("OpenDoor");
                        CancelInvoke ("MakeNoise");
                        Invoke ("MakeNoise", .5f);
                }

        }

        /// <summary>
        /// MakeNoise is not cancelled here, but because bChecked is now false, a late call does
        /// nothing.
        /// </summary>
        void OnRayExit(RayInfo rayInfo)
        {
                if(bChecked){
                        light.SetActive (false);
                        GetComponent<Renderer>().material = RedTarget;
                        bChecked=false;
                        CancelInvoke ("OpenDoor");
                        SendMessage("OnRayStopSent",this, SendMessageOptions.DontRequireReceiver);
                        if(bOpened)
                        {
                                GameGUI.triggerClose = closeTrigger;
                                bOpened = false;
                        }
                }

        }

        /// <summary>
        /// Turns the target blue and arms OpenDoor, but only if the ray is still on the target 0.5
        /// s after entry.
        /// </summary>
        void MakeNoise ()
        {
                if(bChecked){
                        light.SetActive (true);

			if(chargedSfx)
                        {
                                playSfx(chargedSfx);
                        }

                        GetComponent<Renderer>().material = BlueTarget;
                        CancelInvoke ("OpenDoor");
                        Invoke ("OpenDoor",1f);
                }

        }
        void OpenDoor()
        {
                
            
                // The id goes into the shared GameGUI slot, and bOpened records that a matching
                // close must be sent on exit.
                GameGUI.triggerOpen= openTrigger;
                bOpened = true;
        }

        void OnDisable ()
        {
                SendMessage("OnRayStopSent",this, SendMessageOptions.DontRequireReceiver);
        }

	/// <summary>
	/// Needs an AudioSource on this object; Play is skipped while it is already playing, so
	/// repeated calls don't restart the sound.
	/// </summary>
	private void playSfx(AudioClip sfx)
        {
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().clip = sfx;
                if (!GetComponent<AudioSource>().isPlaying)
                {
                        GetComponent<AudioSource>().Play();
                }
        }
}
