/*
 * Shows a list of splash images with their audio, fading each in and out, then loads the MainMenu
 * scene. Start fades in and calls SetMySplashScreen, which displays the entry at CurrentIndex,
 * starts WaitTo and PlaySound, and advances the index. WaitTo waits out the entry's show time,
 * fades out, pauses, fades in and calls SetMySplashScreen again, so the entries chain one after
 * another. Past the last entry, IsTheLast is set and LoadLevel fades out before loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroGame : MonoBehaviour{
    public GUITexture myGUITexture;
    public SetIntro[] Intros;
    public float TimeAfterShow;
    public float SpeedFade = 1.0f;

    private int CurrentIndex = 0;
    private bool IsTheLast = false;

    void Start(){
        // Keeps the screen from sleeping during the intro.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Both width branches pick the same result: 1280x800 when the screen is at least 800 tall,
        // otherwise 1280x720.
        if(Screen.width >1280){
            if(Screen.height >= 800){
                Screen.SetResolution(1280,800,true);
            }else{
                Screen.SetResolution(1280,720,true);
            }
        }else{
            if(Screen.height >= 800){
                Screen.SetResolution(1280,800,true);
            }else{
                Screen.SetResolution(1280,720,true);
            }
        }

        StartCoroutine(StartFade(0,1,SpeedFade));

        SetMySplashScreen();

    }

    void Update(){
        if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home) || Input.GetKeyUp(KeyCode.Menu)){
            Application.Quit();
        }
    }

    //Method to resize the images for any screen
    void Resize(){
        int H,W;
        H = Screen.height;
        W = Screen.width;
        // Clamps only when wider than 1280; for example, 1920x1080 gives W 1280 and H 800.
        if(Screen.width > 1280){
            W = 1280;
            if(Screen.height >800){
                H = 800;
            }
        }
        // Integer halves centre the rectangle, so 1280x800 gives an inset of (-640, -400, 1280,
        // 800).
        float mx = W/2, my = H/2;
        myGUITexture.pixelInset = new Rect(-mx, -my, W, H);
    }

    void NormalSize(Rect PosSize){
        myGUITexture.pixelInset = new Rect(PosSize);
    }

    IEnumerator StartFade(float Ini, float End, float Speed){
        Color MyColor = Color.gray;
        // t grows by deltaTime times Speed, so a fade lasts about 1/Speed seconds, and fade-outs
        // at SpeedFade*2 take half as long.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime * Speed )
		{
            // Once the last splash is reached, running fade-ins stop so they cannot overwrite the
            // final fade-out.
            if(IsTheLast && End > Ini){break;}
			MyColor.a = Mathf.InverseLerp(Ini, End, t);
			myGUITexture.color = MyColor;
            yield return true;
		}
    }

    void SetMySplashScreen(){
        if(CurrentIndex < Intros.Length){
            myGUITexture.texture = Intros[CurrentIndex].PageImage;
            audio.clip = Intros[CurrentIndex].PageAudio;
            StartCoroutine(WaitTo( Intros[CurrentIndex].PageTimeShow ));
            StartCoroutine(PlaySound());

            if(Intros[CurrentIndex].UseSize){
                NormalSize(Intros[CurrentIndex].MyPosSize);
            }else{
                Resize();
            }

            CurrentIndex++;
        }else{
            // An empty Intros array reaches this on the first call from Start.
            IsTheLast = true;
            StartCoroutine(LoadLevel());
        }

    }

    IEnumerator PlaySound(){
        yield return new WaitForSeconds(SpeedFade);
        audio.Play();
    }

    IEnumerator WaitTo(float TimeShow){
        yield return new WaitForSeconds(TimeShow);
        StartCoroutine(StartFade(1,0,SpeedFade*2));
        yield return new WaitForSeconds(SpeedFade+TimeAfterShow);
        StartCoroutine(StartFade(0,1,SpeedFade));
        SetMySplashScreen();

    }

    IEnumerator LoadLevel(){
        StartCoroutine(StartFade(1,0,SpeedFade*2));
        yield return new WaitForSeconds(SpeedFade*2);
        AsyncOperation async = Application.LoadLevelAsync("MainMenu");
        yield return
        async;

    }
}

[System.Serializable]
public class SetIntro{
    public string PageName;
    public Texture2D PageImage;
    public AudioClip PageAudio;
    public float PageTimeShow;
    /// <summary>
    /// When true, MyPosSize becomes the pixel inset; otherwise Resize centres a screen-sized one.
    /// </summary>
    public bool UseSize;
    public Rect MyPosSize;
}
