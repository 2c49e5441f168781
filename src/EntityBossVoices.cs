/*
 * Each call to GetRandom plays a random boss voice clip with its matching subtitle once a random
 * delay has passed, 3 to 10 seconds by default, and skips the call while paused, while the BGM
 * flag is off or when there are no clips.
 */
using UnityEngine;

[System.Serializable]
public class EntityBossVoices : MonoBehaviour
{
	
	public AudioClip[] VoiceSounds;
	
	/// <summary>
	/// Read with the same index as VoiceSounds, so it needs at least as many entries.
	/// </summary>
	public string[] VoiceSubtitles;
	
	[HideInInspector]
	public P_SelfSounds	VoiceTo;
	
	public float MinFrecTime = 3.0f;
	public float MaxFrecTime = 10.0f;
	
	private float timeLastPlay;
	private float timeToPlay;
	
	public int MyIndex = 0;
	public int TempMyIndex = 0;
	
	
	
	private GuiHud GUIGet;
	
	public virtual void Start()
	{
		timeToPlay = Random.Range(MinFrecTime,MaxFrecTime);
		if(VoiceSounds.Length > 0){
			MyIndex = Random.Range(0,VoiceSounds.Length);
			TempMyIndex = MyIndex;
		}
		if(!GUIGet)
			GUIGet = GameObject.FindWithTag("HUDGUI").GetComponent(typeof(GuiHud)) as GuiHud;
		
	}
	
	//GET RANDOM VOICEOVER
	public virtual void GetRandom()
	{
		if(!GlobalStatics.OnPause && GlobalStatics.IsBGMOn && VoiceSounds.Length > 0)
		{
			if(Time.time > timeLastPlay + timeToPlay)
			{
				//Prevent Repeat
				while(TempMyIndex == MyIndex && VoiceSounds.Length > 1)
				{
					MyIndex = Random.Range(0,VoiceSounds.Length);
				}
				TempMyIndex = MyIndex;
				VoiceTo.AClip = VoiceSounds[MyIndex];
				VoiceTo.PlaySound(audio);
				StartCoroutine(GUIGet.ShowSubTitle(VoiceSubtitles[MyIndex],1.5f));
				timeToPlay = Random.Range(MinFrecTime,MaxFrecTime);
				timeLastPlay = Time.time;
			}
		}
	}
	
}
