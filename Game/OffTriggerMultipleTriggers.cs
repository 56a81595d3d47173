/*
 * Plays a queued sequence of trigger ids whenever a matching close trigger arrives. Lists are
 * parsed from '&'-separated strings, and the trigger fields on GameGUI act as shared one-slot
 * mailboxes. Update waits for GameGUI.triggerClose to equal activateTrigger, consumes it, then
 * posts the next open id into triggerOpen and the next close id into triggerClose, each only on a
 * frame where that slot is 0. A posted close id can match another instance's activateTrigger,
 * which chains sequences.
 */
using UnityEngine;

public class OffTriggerMultipleTriggers:MonoBehaviour
{
        /// <summary>
        /// Close-trigger id that starts this sequence; only positive values can match, because 0
        /// means an empty slot.
        /// </summary>
        public int activateTrigger;
        int[] openTriggers;
        int[] closeTriggers;
        bool activateTriggers;
        int openTriggerOn;
        int closeTriggerOn;


        /// <summary>
        /// An empty or whitespace string returns early, so openTriggers keeps its earlier value,
        /// which may be null. Any piece that is not an integer, such as the empty piece in
        /// "3&amp;&amp;5", makes int.Parse throw.
        /// </summary>
        public void setOpenTriggers(string strTriggers){
                if(strTriggers.Trim().Length==0){
                        return;
                }
                // Splitting "3&5" on '&' yields ["3","5"], which parses to {3,5}.
                string[] arrTriggers=strTriggers.Split("&"[0]);
                openTriggers=new int[arrTriggers.Length];
                for(int i=0;i<arrTriggers.Length;i++){
                        openTriggers[i]=int.Parse(arrTriggers[i]);
                }
        }
        public void setCloseTriggers(string strTriggers){
                if(strTriggers.Trim().Length==0){
                        return;
                }
                string[] arrTriggers=strTriggers.Split("&"[0]);
                closeTriggers=new int[arrTriggers.Length];
                for(int i=0;i<arrTriggers.Length;i++){
                        closeTriggers[i]=int.Parse(arrTriggers[i]);
                }
        }


	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
                // Resetting the slot to 0 consumes the trigger, so the close list can post its
                // first id in this same frame.
                if(GameGUI.triggerClose>0 && GameGUI.triggerClose==activateTrigger){
                        GameGUI.triggerClose=0;
                        activateTriggers=true;
                        if(openTriggers!=null && openTriggers.Length>0){
                                openTriggerOn=0;
                        }else{
                                openTriggerOn=-1;
                        }
                        if(closeTriggers!=null && closeTriggers.Length>0){
                                closeTriggerOn=0;
                        }else{
                                closeTriggerOn=-1;
                        }
                }
                if(activateTriggers){
                        // One id is posted per frame, and only once the consumer has cleared
                        // triggerOpen back to 0; with {3,5}, 3 goes out, then 5, and the index
                        // becomes -1.
                        if(openTriggerOn!=-1 && GameGUI.triggerOpen==0 && openTriggers!=null){
                                GameGUI.triggerOpen=openTriggers[openTriggerOn];
                                openTriggerOn++;
                                if(openTriggerOn>=openTriggers.Length){
                                        openTriggerOn=-1;
                                }
                        }

                        if(closeTriggerOn!=-1 && GameGUI.triggerClose==0 && closeTriggers!=null){
                                GameGUI.triggerClose=closeTriggers[closeTriggerOn];
                                closeTriggerOn++;
                                if(closeTriggerOn>=closeTriggers.Length){
                                        closeTriggerOn=-1;
                                }
                        }
                        // The sequence ends only when both lists are spent; the indexes are reset
                        // again on the next activation.
                        if(openTriggerOn==-1 && closeTriggerOn==-1){
                                activateTriggers=false;
                                openTriggerOn=0;
                                closeTriggerOn=0;
                        }
                }
	}
}
