/*
 * Rescales a GUITexture's transform when the screen's aspect ratio differs from the one chosen for
 * the editor. Awake checks that both enums are set, then scaleTheTextureWithScreen classifies the
 * screen and adjusts one axis of localScale. Nothing changes when the screen ratio is neither 1.5
 * nor 4/3, or when it matches the editor setting.
 */
using UnityEngine;

[RequireComponent (typeof (GUITexture))]
public class SetupScale : MonoBehaviour
{
        public enum AspectRatioExtended
        {
                NAN     = 0,
                iPhones = 1,
                iPad    = 2,
        }  

        public enum ScaleModeExtended
        {
                NAN         = 0,
                ScaleToFit  = 1,
                ScaleToFill = 2,
        }

        public AspectRatioExtended aspectRatioTypeInEditorMode;

        AspectRatioExtended aspectRatioTypeInCurrentDevice;

        public ScaleModeExtended scalingMode = ScaleModeExtended.ScaleToFit;

        /// <summary>
        /// Scaling runs only when both the editor aspect and the scaling mode are set; only an
        /// unset aspect logs an error.
        /// </summary>
        public void Awake()
        {

                if (aspectRatioTypeInEditorMode != AspectRatioExtended.NAN)
                {
                        if (scalingMode != ScaleModeExtended.NAN)
                        {

                                scaleTheTextureWithScreen();

                        }

                }

                else Debug.LogError("Current Aspect Ratio should be set to use scaling!");

        }


        public bool isAspectRatioSameWithEditor()
        {

                return true;
        }

        public void scaleTheTextureWithScreen()
        {

                // width/height, so 960×640 gives 1.5 and 1024×768 gives 4/3.
                float phoneAspect =  ( (float) Screen.width * 1f )  / ( (float) Screen.height); 


                //This ratio is object ratio
                float unityAspect = transform.localScale.x / transform.localScale.y; 

                float scaleAspect = -1f;

                switch (aspectRatioTypeInEditorMode)
                {

                case AspectRatioExtended.iPhones :

                        scaleAspect = 1.5f;

                        break;

                case AspectRatioExtended.iPad:

                        scaleAspect = 4f/3f;

                        break;


                default: scaleAspect = -1f; 

                        break;

                }


                // Only an exact ratio of 1.5 or 4/3 classifies the device; any other screen stays
                // NAN and disables scaling below.
                aspectRatioTypeInCurrentDevice = AspectRatioExtended.NAN;


   

                if (phoneAspect == 1.5f || phoneAspect == 1.5f)
                {
                        aspectRatioTypeInCurrentDevice = AspectRatioExtended.iPhones;
                }

                else if (phoneAspect == 4f/3f || phoneAspect == 4f/3f)
                {
                        aspectRatioTypeInCurrentDevice = AspectRatioExtended.iPad;
                }

                Debug.Log ("Aspect Ratio Type Current Device : "+ aspectRatioTypeInCurrentDevice);


                // With only two types, this path plus scaleAspect > phoneAspect means an iPhones
                // editor setting (1.5) running on an iPad screen (4/3).
                if (aspectRatioTypeInEditorMode != aspectRatioTypeInCurrentDevice && aspectRatioTypeInEditorMode != AspectRatioExtended.NAN && aspectRatioTypeInCurrentDevice != AspectRatioExtended.NAN)
                {

                        //0==========================0
                        //||                         ||     SCALE TO FIT    WITH  BLACK BARS ON LEFT AND RİGHT !!!
                        //||                         ||
                        //||       *************     ||
                        //||       *           *     ||
                        //||       *           *     ||
                        //||       *           *     ||
                        //||       *           *     ||
                        //||       *************     ||
                        //||                         ||
                        //||                         ||
                        //0==========================0
                        
                        if ( scaleAspect > phoneAspect)
                        {

                        switch (scalingMode)
                        {

                        case ScaleModeExtended.ScaleToFit :

                                // Keeps x and shrinks y; a scale of (1,1,1) gives y =
                                // 1×1.3333/(1.5×1) ≈ 0.889.
                                transform.localScale = new Vector3(transform.localScale.x,transform.localScale.x * (phoneAspect)/(scaleAspect * unityAspect),transform.localScale.z);


                                break;


                        case ScaleModeExtended.ScaleToFill:


                                // Keeps y and widens x; a scale of (1,1,1) gives x = 1×1.5/1.3333
                                // = 1.125.
                                transform.localScale = new Vector3(transform.localScale.y * (scaleAspect*unityAspect) / phoneAspect, transform.localScale.y ,transform.localScale.z);

                                break;


                        default: break;
                        }
                        }
            }


               
        }
}
