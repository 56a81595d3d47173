/*
 * Loops a scene skunk through idle and two fidget animations by having RotateAnimation reschedule
 * itself with Invoke, starting from Start.
 */
using UnityEngine;

public class SkunkSceneAnim : MonoBehaviour
{
    int animOn;
    
    // Use this for initialization
    void Start () 
    {
        RotateAnimation();
    }
    
    // Update is called once per frame
    void Update () 
    {
    }

    public void RotateAnimation() {
        // animOn cycles 1, 2, 3, 0. Value 1 plays Fidget_001 for 3.8 s and 3 plays Fidget_002 for
        // 3.6 s, both at 0.8 speed. Values 2 and 0 play Idle_001 for a random 1.5–3.5 s, so an
        // idle always separates the fidgets.
        animOn++;
        if (animOn == 4)
            animOn = 0;

        if (animOn == 1) {
            gameObject.GetComponent<Animation>()["Fidget_001"].speed = 0.8f;
            if (!gameObject.GetComponent<Animation>().IsPlaying("Fidget_001"))
                gameObject.GetComponent<Animation>().CrossFade("Fidget_001");
            Invoke("RotateAnimation", 3.8f);
        }
        else if (animOn == 3) {
            gameObject.GetComponent<Animation>()["Fidget_002"].speed = 0.8f;
            if (!gameObject.GetComponent<Animation>().IsPlaying("Fidget_002"))
                gameObject.GetComponent<Animation>().CrossFade("Fidget_002");
            Invoke("RotateAnimation", 3.6f);
        }
        else {
            if (!gameObject.GetComponent<Animation>().IsPlaying("Idle_001"))
                gameObject.GetComponent<Animation>().CrossFade("Idle_001");
            Invoke("RotateAnimation", Random.Range(1.5f, 3.5f));
        }
    }
}
