/*
 * Before the attached camera renders, copies the main camera's IOSPostEffects render texture
 * through that component's blit material whenever its UseIOSPostEffects flag is set. Start finds
 * the component once, so OnPreRender relies on Start having run.
 */
using UnityEngine;

public class IOSPostEffectsFinalBlit : MonoBehaviour {
    IOSPostEffects iOSPostEffects;
   
    void Start () {

        //////////////////////////////////////////////////////////////
        //      Get Component IOSPostEffects                   //
        //////////////////////////////////////////////////////////////

        Camera mainCamera = Camera.main;

        // If no enabled camera is tagged MainCamera, look up an object named "Main Camera"
        // instead.
        if (mainCamera)
            iOSPostEffects = mainCamera.GetComponent<IOSPostEffects>();
        else
            iOSPostEffects = GameObject.Find("Main Camera").GetComponent<IOSPostEffects>();

    }


    /// <summary>
    /// Unity calls this on camera scripts. A null destination blits to the screen, and pass index 3
    /// selects the material shader's fourth pass.
    /// </summary>
    void OnPreRender () {
        //////////////////////////////////////////////////////////////
        //          CHECK IF IOS POST EFFECT ENABLED                //
        ////////////////////////////////////////////////////////////// 

        if (iOSPostEffects.UseIOSPostEffects)
            Graphics.Blit (iOSPostEffects.cameraRenderTexture, null, iOSPostEffects.cameraBlitMat, 3); 
    }
}
