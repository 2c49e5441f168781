/*
 * Scrolls this object's credits downward in stages and then offers a button that loads the
 * "IntroGame" scene. Start builds the UI with the button hidden, puts each credit texture on the
 * plane at the same index, and starts StartCreditsMove. That coroutine and WaitToReact hand
 * control back and forth, sharing Index to pick the current stop height and pause length. After
 * the last stop, ShowBtnEnd reveals the button, and pressing it runs LoadLevel.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour 
{
	private UIText MyText;
	private UISprite BgMenu;
	private UIStateButton NextBtn;
	private UITextInstance TextNext;
	private UITextInstance LoadingText;
	public Texture2D[] CreditSource;
	public GameObject[] GetPlanes;
	public float[] WaitPos;
	public float[] TimeToWait;
	int Index;
	public float Speed = 1f;
	// Use this for initialization
	void Start () 
	{
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		MyText=new UIText("fontMain", "fontMain.png");
		BgMenu =UI.firstToolkit.addSprite("BgMenu.jpg");
		BgMenu.centerize();
		BgMenu.pixelsFromCenter(0,0);
		BgMenu.scale = new Vector3(Screen.width/16, Screen.height/16, 0);
		BgMenu.alphaTo(1.2f, 0f, Easing.Linear.easeIn);
		NextBtn = UIStateButton.create("BgBtns.png", "BgBtnsPress.png");
		NextBtn.zIndex=-5f;
		NextBtn.positionCenter();
		NextBtn.onTouchDown+=GoMainBtn;
		NextBtn.setSize(340,45);
		TextNext=MyText.addTextInstance("Next",0f,0f,.45f,0,Color.white,UITextAlignMode.Center,UITextVerticalAlignMode.Middle);
		TextNext.parentUIObject=NextBtn;
		TextNext.zIndex=-6f;
		TextNext.positionCenter();
		LoadingText= MyText.addTextInstance("Loading...",0f,0f,.4f,-3,Color.white,UITextAlignMode.Center,UITextVerticalAlignMode.Middle);
		LoadingText.positionFromBottomRight(.05f,.05f);
		LoadingText.hidden=true;
		NextBtn.hidden=true;
		TextNext.hidden=true;
		StartCoroutine(StartCreditsMove());
		if (CreditSource.Length > 0)
		{
			// GetPlanes needs at least as many entries as CreditSource, or the lookup throws.
			for (int i=0; i<CreditSource.Length;i++)
			{
				GetPlanes[i].renderer.material.SetTexture("_MainTex", CreditSource[i]);
			}
		}

	}

	IEnumerator StartCreditsMove()
	{
		yield return new WaitForSeconds(1.2f);
		while(true)
		{
			// The object moves down at Speed units per second until its y drops below
			// WaitPos[Index]. With Speed 1, it covers one unit per second.
			if (transform.position.y < WaitPos[Index])
			{
				StartCoroutine(WaitToReact());
				break;
			}
			transform.position-=Vector3.up*Time.deltaTime*Speed;
			yield return true;
		}
	}

	IEnumerator WaitToReact()
	{
		yield return new WaitForSeconds(TimeToWait[Index]);
		// TimeToWait needs an entry for every WaitPos index.
		if (Index < WaitPos.Length-1)
		{
			// The new coroutine waits 1.2 seconds before it reads Index, so the increment below
			// takes effect before the next stop is checked.
			StartCoroutine(StartCreditsMove());
			Index++;
		}else{
			StartCoroutine(ShowBtnEnd());
		}
	}

	private void GoMainBtn(UIButton sender)
	{
			StartCoroutine(LoadLevel());
	}
	
	IEnumerator LoadLevel()
	{
		LoadingText.hidden=false;
		NextBtn.hidden=true;
		TextNext.hidden=true;
		yield return new WaitForSeconds(0.2f);
		AsyncOperation async = Application.LoadLevelAsync("IntroGame");
		yield return async;
		Debug.Log ("Loading complete");
	}

	IEnumerator ShowBtnEnd()
	{
		// The background faded out in Start and is brought back to full opacity here before the
		// button and its label fade in 0.3 seconds apart.
		BgMenu.alphaTo(1.2f, 1f, Easing.Linear.easeIn);
		yield return new WaitForSeconds(0.3f);
		NextBtn.hidden=false;
		NextBtn.alphaFromTo(.3f, 0f, 1f, Easing.Linear.easeIn);
		yield return new WaitForSeconds(0.3f);
		TextNext.hidden=false;
		TextNext.alphaFromTo(.3f, 0f, 1f, Easing.Linear.easeIn);
	}

}
