/*
 * Rotates a mirror about y in 22.5-degree steps on each click, cycling through the sixteen angles
 * in the array. Start derives the step counter from the parent's y angle. Each click applies
 * angles[clickCounter] and then advances the counter, wrapping from 15 to 0.
 */
using UnityEngine;

public class ReflectionPanelChild : MonoBehaviour
{
    /// <summary>
    /// Index into angles of the rotation the next click applies, kept within 0 to 15.
    /// </summary>
    int clickCounter;
    public bool TouchEnable = true;               //This bool is required so that you can disable touch.

    //Angles to rotate to, in steps of 22.5 degrees
    float[] angles = new float[]{0f, 22.5f, 45f, 67.5f, 90f, 112.5f, 135f, 157.5f, 180f, -157.5f, -135f, -112.5f, -90f, -67.5f, -45f, -22.5f};

    // Use this for initialization
    void Start () 
    {
        float parentYAngle = transform.parent.gameObject.transform.rotation.eulerAngles.y;
        // The counter is set one band above the parent's angle, so the first click moves to the
        // next step. A parent at 30 degrees falls in the 22.5–45 band and gives counter 2, so the
        // first click sets 45. From 337.5 up the counter wraps to 0.
        if (parentYAngle >= 0 && parentYAngle < 22.5f)
            clickCounter = 1;
        else if (parentYAngle >= 22.5f && parentYAngle < 45f)
            clickCounter = 2;
        else if (parentYAngle >= 45f && parentYAngle < 67.5f)
            clickCounter = 3;
        else if (parentYAngle >= 67.5f && parentYAngle < 90f)
            clickCounter = 4;
        else if (parentYAngle >= 90f && parentYAngle < 112.5f)
            clickCounter = 5;
        else if (parentYAngle >= 112.5f && parentYAngle < 135f)
            clickCounter = 6;
        else if (parentYAngle >= 135f && parentYAngle < 157.5f)
            clickCounter = 7;
        else if (parentYAngle >= 157.5f && parentYAngle < 180)
            clickCounter = 8;
        else if (parentYAngle >= 180f && parentYAngle < 202.5f)
            clickCounter = 9;
        else if (parentYAngle >= 202.5f && parentYAngle < 225f)
            clickCounter = 10;
        else if (parentYAngle >= 225f && parentYAngle < 247.5f)
            clickCounter = 11;
        else if (parentYAngle >= 247.5f && parentYAngle < 270f)
            clickCounter = 12;
        else if (parentYAngle >= 270f && parentYAngle < 292.5f)
            clickCounter = 13;
        else if (parentYAngle >= 292.5f && parentYAngle < 315f)
            clickCounter = 14;
        else if (parentYAngle >= 315f && parentYAngle < 337.5f)
            clickCounter = 15;
        else if (parentYAngle >= 337.5f && parentYAngle < 360)
            clickCounter = 0;
    }
	
    // Update is called once per frame
    void Update () 
    {		
    }

    void OnMouseDown()
    {

        //Step clickCounter through the angles and rotate the mirror accordingly.
        
        if (TouchEnable) 
        {
            // Sets this object's world rotation, dropping any x or z tilt; negative entries match
            // their 360-based equivalents, so -90 is 270.
            transform.rotation = Quaternion.Euler(new Vector3(0, angles[clickCounter], 0));
            clickCounter++;
            if (clickCounter >= 16)
            {
                clickCounter = 0;
            }
        }
    }
}
