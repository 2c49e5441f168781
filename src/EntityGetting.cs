/*
 * Handles an object the player touches: a pickup, a weapon, a secret or a level exit, chosen by
 * MyItem. Start restores state from the saved GlobalStatics secret and level-done arrays. It dims
 * secrets that were already found, deactivates a non-full exit marker in levels not yet done, and
 * caches the HUD that the trigger callbacks then update. OnTriggerEnter applies the item's effect
 * for a living player, while OnTriggerStay and OnTriggerExit run the button-driven half exit. The
 * end-of-level coroutines show the end screen or dialogs, award the golden star, copy the working
 * secret flags into the saved ones and call GlobalStatics.SaveProgress.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityGetting : MonoBehaviour
{
    /// <summary>
    /// Selects the branch taken in Start, OnTriggerEnter, OnTriggerStay and OnTriggerExit; item
    /// types with no case there get only the generic IfItem effects.
    /// </summary>
    public ItemType MyItem;
    
    public  ParticleSystem ParticleExplo;//particle explode exit
    
    /// <summary>
    /// Amount added to a HUD counter, to the player's Force or to the score, depending on the item
    /// type; the Weapon and EndLevel branches do not read it.
    /// </summary>
    public int GetThis;
    
    public AudioClip GetSound;//sound clip
    
    /// <summary>
    /// When true, any touch also adds 50 score, plays GetSound and the particle, hides this object
    /// and deactivates it 3 seconds later; when false, only the type-specific effect runs.
    /// </summary>
    public bool IfItem = true;
    
    /// <summary>
    /// Root of the weapon model that a Weapon pickup reparents onto the player; it must carry a
    /// Rigidbody, an Animation and an EntityPlayerShoot.
    /// </summary>
    public Transform RootObj;
    
    /// <summary>
    /// Used to build the animation names registered on the player and shown as the HUD gun name,
    /// e.g. ObjName "Rifle" gives "Gun-Rifle", "Gun-Rifle-Idle", "Gun-Rifle-Run" and
    /// "Gun-Rifle-Walk".
    /// </summary>
    public string ObjName;
    
    /// <summary>
    /// Each of the three character arrays needs at least four clips, in the order base, idle, run,
    /// walk, because the Weapon branch reads indices 0 to 3.
    /// </summary>
    public AnimationClip[] PlayerAnimationSR;//animations array to switch from a player to other
    
    public AnimationClip[] PlayerAnimationJL;//animations array to switch from a player to other
    
    public AnimationClip[] PlayerAnimationCris;//animations array to switch from a player to other
    
    /// <summary>
    /// Applies only to the base gun clip; the idle, run and walk clips use fixed speeds of 0.6, 1.1
    /// and 0.5.
    /// </summary>
    public float AnimSpeed = 1f;//anim speed
    
    /// <summary>
    /// Index into the current level's secret flag array; EndGame also reuses it as the HUD dialog
    /// index.
    /// </summary>
    public int MySecretIndex;//to know what player get secret
    
    /// <summary>
    /// Looked up once in Start by the tag HUDGUI; every trigger callback and end coroutine
    /// dereferences it.
    /// </summary>
    private GuiHud GUIGet;
    
    /// <summary>
    /// If false on an EndLevel object, leaving the level needs a BtnC press while inside, and Start
    /// hides the object in levels not yet done.
    /// </summary>
    public bool EndGameFull;//to know if the person gets the full level to finish level   
    
    public bool ShowDialogsAfterEnd;//to show a dialog if it is true
    
    public GameObject[] ObjAppearAfter;//objs to display on the stage
    
    public float AppearObjsTime = 0.1f;//timer to display objects on the end of the level 
   
    /// <summary>
    /// Set once a half exit has started, so OnTriggerStay, which fires every physics step, does not
    /// start it again; OnTriggerExit clears it.
    /// </summary>
    private bool IsEndLevel;//to know if the player is near of the end
    
    /// <summary>
    /// Requires an object tagged HUDGUI with a GuiHud and a main camera with CameraMove; the level
    /// name comes from CameraMove.MyLevel, not from GlobalStatics.CurrentLevel as in
    /// OnTriggerEnter.
    /// </summary>
    public virtual void  Start()
	{
		bool alreadyFound = false;
		if (!GUIGet)
			GUIGet = (GuiHud) GameObject.FindWithTag("HUDGUI").GetComponent(typeof(GuiHud));
		switch (MyItem)
		{
			// A secret already recorded in the saved RealSecrectIDL flags is set again in the
			// working SecrectIDL flags, so the next PassEndVariables keeps it, and is dimmed
			// below; level names other than Level1 to Level9 leave it untouched.
			case ItemType.Secret:
				string secretLevel = ((CameraMove) Camera.main.GetComponent(typeof(CameraMove))).MyLevel;
				switch (secretLevel)
				{
					case "Level1":
						if (GlobalStatics.RealSecrectIDL1[MySecretIndex])
						{
							alreadyFound = true;
							GlobalStatics.SecrectIDL1[MySecretIndex] = true;
							Debug.Log("LevelMedal" + MySecretIndex + ": " + GlobalStatics.SecrectIDL1[MySecretIndex]);
						}
						break;
					case "Level2":
						if (GlobalStatics.RealSecrectIDL2[MySecretIndex])
						{
							alreadyFound = true;
							GlobalStatics.SecrectIDL2[MySecretIndex] = true;
						}
						break;
					case "Level3":
						if (GlobalStatics.RealSecrectIDL3[MySecretIndex])
						{
							alreadyFound = true;
							GlobalStatics.SecrectIDL3[MySecretIndex] = true;
						}
						break;
					case "Level4":
						if (GlobalStatics.RealSecrectIDL4[MySecretIndex])
						{
							alreadyFound = true;
							GlobalStatics.SecrectIDL4[MySecretIndex] = true;
						}
						break;
					case "Level5":
						if (GlobalStatics.RealSecrectIDL5[MySecretIndex])
						{
							alreadyFound = true;
							GlobalStatics.SecrectIDL5[MySecretIndex] = true;
						}
						break;
					case "Level6":
						if (GlobalStatics.RealSecrectIDL6[MySecretIndex])
						{
							alreadyFound = true;
							GlobalStatics.SecrectIDL6[MySecretIndex] = true;
						}
						break;
					case "Level7":
						if (GlobalStatics.RealSecrectIDL7[MySecretIndex])
						{
							alreadyFound = true;
							GlobalStatics.SecrectIDL7[MySecretIndex] = true;
						}
						break;
					case "Level8":
						if (GlobalStatics.RealSecrectIDL8[MySecretIndex])
						{
							alreadyFound = true;
							GlobalStatics.SecrectIDL8[MySecretIndex] = true;
						}
						break;
					case "Level9":
						if (GlobalStatics.RealSecrectIDL9[MySecretIndex])
						{
							alreadyFound = true;
							GlobalStatics.SecrectIDL9[MySecretIndex] = true;
						}
						break;
					default:
						break;
				}
				break;
			
			// A non-full exit stays active only if the current level is already done; e.g. in
			// Level3 it checks IsLevelDone[2] and deactivates itself when that is false.
			case ItemType.EndLevel:
				if (!EndGameFull)
				{
					string endLevel = ((CameraMove) Camera.main.GetComponent(typeof(CameraMove))).MyLevel;
					switch (endLevel)
					{
						case "Level1":
							if (!GlobalStatics.IsLevelDone[0])
								this.gameObject.SetActive(false);
							break;
						case "Level2":
							if (!GlobalStatics.IsLevelDone[1])
								this.gameObject.SetActive(false);
							break;
						case "Level3":
							if (!GlobalStatics.IsLevelDone[2])
								this.gameObject.SetActive(false);
							break;
						case "Level4":
							if (!GlobalStatics.IsLevelDone[3])
								this.gameObject.SetActive(false);
							break;
						case "Level5":
							if (!GlobalStatics.IsLevelDone[4])
								this.gameObject.SetActive(false);
							break;
						case "Level6":
							if (!GlobalStatics.IsLevelDone[5])
								this.gameObject.SetActive(false);
							break;
						case "Level7":
							if (!GlobalStatics.IsLevelDone[6])
								this.gameObject.SetActive(false);
							break;
						case "Level8":
							if (!GlobalStatics.IsLevelDone[7])
								this.gameObject.SetActive(false);
							break;
						case "Level9":
							if (!GlobalStatics.IsLevelDone[8])
								this.gameObject.SetActive(false);
							break;
						default:
							break;
					}
				}
				break;
			
			default:
				break;
		}
		
		// Disabling the collider stops further trigger callbacks, and the grey tint with alpha 0.2
		// marks the secret as already found.
		if (alreadyFound)
		{
			this.collider.enabled = false;
			this.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.2f));
		}
	}
    
    /// <summary>
    /// Activates every object in ObjAppearAfter after AppearObjsTime seconds; an empty array does
    /// nothing and a null entry throws. Each qualifying OnTriggerEnter starts it again.
    /// </summary>
    public virtual System.Collections.IEnumerator  ShowSomeElements()
    {
        yield return new WaitForSeconds(AppearObjsTime);
		if (ObjAppearAfter.Length > 0)
        {
            for (int i = 0; i < ObjAppearAfter.Length; i++)
            {
                ObjAppearAfter[i].SetActive(true);
            }
        }
        
    }
    /// <summary>
    /// Grants the pickup effect once per entry for a live player. The tag check comes first because
    /// the PlayerCharacter component is assumed to exist on anything tagged "Player".
    /// </summary>
    public virtual void  OnTriggerEnter( Collider other)
    {
        if (other.gameObject.tag == "Player")//just for the player
        {
            PlayerCharacter pl = (PlayerCharacter) other.GetComponent(typeof(PlayerCharacter));//to get the player components
            // While the player is dead the touch is ignored entirely, so the object keeps its
            // state for a later entry.
            if (GlobalStatics.PlayerDeath == false)//if is not dead to ignore it
            {
                    // Runs for every item type, including a Weapon touched by a player who already
                    // has a gun.
                    StartCoroutine(ShowSomeElements());//to show some elements
                    
                    if (IfItem == true)
                    {
                        ParticleExplo.transform.position = other.transform.position;//particle system explode on the player
                        ParticleExplo.Play(true);//play it
                        // Example: in the Bonus level both RealScore and Score rise by 50; in any
                        // other level only Score does, and PassEndVariables later copies Score
                        // into RealScore.
                        if (((CameraMove) Camera.main.GetComponent(typeof(CameraMove))).MyLevel == "Bonus")
                        {
                            GlobalStatics.RealScore += 50;
                            GlobalStatics.Score += 50;
                        }
                        else
                            GlobalStatics.Score += 50;
                    }
                    // Item types not listed here get only the IfItem effects.
                    switch (MyItem)
                    {
                        case ItemType.LifeFull:
                        {
                            GUIGet.LifeFullNum += GetThis;
                            
                            break;
                        }
                        case ItemType.LifeHalf:
                        {
                            GUIGet.LifeHalfNum += GetThis;
                            
                            break;
                        }
                        case ItemType.Power:
                        {
                            GUIGet.PowerNum += GetThis;
                            
                            break;
                        }
                        case ItemType.HiperPower:
                        {
                            // HiperPower is the only branch here that changes the player component
                            // rather than the HUD or GlobalStatics.
                            pl.Force += GetThis;
                            
                            break;
                        }
                        case ItemType.Medal:
                        {
                            GUIGet.ContNum += GetThis;
                            
                            break;
                        }
                        case ItemType.Coins:
                        {
                            // Same Bonus rule as above with GetThis in place of 50, e.g. GetThis
                            // 10 in Bonus adds 10 to both RealScore and Score.
                            if (((CameraMove) Camera.main.GetComponent(typeof(CameraMove))).MyLevel == "Bonus")
                            {
                                GlobalStatics.RealScore += GetThis;
                                GlobalStatics.Score += GetThis;
                            }
                            else
                                GlobalStatics.Score += GetThis;
                            
                            break;
                        }
                        // The level here comes from GlobalStatics.CurrentLevel; the flag goes into
                        // the working SecrectIDL array and reaches RealSecrectIDL only through
                        // PassEndVariables.
                        case ItemType.Secret:
                        {
                            GUIGet.SecretNum += GetThis;
                            GlobalStatics.SecretsValue += GetThis;
                            
                            switch (GlobalStatics.CurrentLevel)
                            {
                                case "Level1":
                                {
                                    GlobalStatics.SecrectIDL1[MySecretIndex] = true;
                                    break;
                                }
                                case "Level2":
                                {
                                    GlobalStatics.SecrectIDL2[MySecretIndex] = true;
                                    break;
                                }
                                case "Level3":
                                {
                                    GlobalStatics.SecrectIDL3[MySecretIndex] = true;
                                    break;
                                }
                                case "Level4":
                                {
                                    GlobalStatics.SecrectIDL4[MySecretIndex] = true;
                                    break;
                                }
                                case "Level5":
                                {
                                    GlobalStatics.SecrectIDL5[MySecretIndex] = true;
                                    break;
                                }
                                case "Level6":
                                {
                                    GlobalStatics.SecrectIDL6[MySecretIndex] = true;
                                    break;
                                }
                                case "Level7":
                                {
                                    GlobalStatics.SecrectIDL7[MySecretIndex] = true;
                                    break;
                                }
                                case "Level8":
                                {
                                    GlobalStatics.SecrectIDL8[MySecretIndex] = true;
                                    break;
                                }
                                case "Level9":
                                {
                                    GlobalStatics.SecrectIDL9[MySecretIndex] = true;
                                    break;
                                }
                                default:
                                {
                                    break;
                                }
                            }
                            
                            break;
                        }
                        case ItemType.Weapon:
                        {
                            // If the player already holds a gun this branch does nothing, and
                            // unless IfItem is set the pickup stays in place for a later touch.
                            if (pl.IsHaveAGun == false)
                            {
                                // Made kinematic so physics no longer moves the weapon while it is
                                // parented to the player; its Animation is disabled as well.
                                RootObj.rigidbody.isKinematic = true;
                                
                                RootObj.animation.enabled = false;
                                // Position, parent and then rotation are copied, so the weapon
                                // sits exactly on TargetEnemy and moves with it.
                                RootObj.position = pl.TargetEnemy.position;
                                RootObj.parent = pl.TargetEnemy;
                                
                                RootObj.rotation = pl.TargetEnemy.rotation;
                                
                                // ObjToSelect is hidden and IAMPlayerOwner is set, then the
                                // player's weapon references and GunNameAnim are pointed at this
                                // weapon.
                                RootObj.GetComponent<EntityPlayerShoot>().ObjToSelect.SetActive(false);
                                RootObj.GetComponent<EntityPlayerShoot>().IAMPlayerOwner = true;
                                pl.MyCurrentWeapon = RootObj.transform;
                                pl.MyCurrentWeaponComp = (EntityPlayerShoot) RootObj.GetComponent(typeof(EntityPlayerShoot));
                                pl.IsHaveAGun = true;
                                pl.GunNameAnim = "Gun-" + ObjName;
                                //for animations to play correctly
                                switch (pl.NameMe)
                                {
                                    // Registers four clips for the matching character, with only
                                    // the base clip using AnimSpeed; a NameMe with no case
                                    // registers none, although GunNameAnim is still set.
                                    case IAM.SRodriguez:
                                    {
                                        pl.NewAnimation(true, "Gun-" + ObjName, PlayerAnimationSR[0], AnimSpeed);
                                        pl.NewAnimation(true, "Gun-" + ObjName + "-Idle", PlayerAnimationSR[1], 0.6f);
                                        pl.NewAnimation(true, "Gun-" + ObjName + "-Run", PlayerAnimationSR[2], 1.1f);
                                        pl.NewAnimation(true, "Gun-" + ObjName + "-Walk", PlayerAnimationSR[3], 0.5f);
                                        break;
                                    }
                                    case IAM.JoseLuis:
                                    {
                                        pl.NewAnimation(true, "Gun-" + ObjName, PlayerAnimationJL[0], AnimSpeed);
                                        pl.NewAnimation(true, "Gun-" + ObjName + "-Idle", PlayerAnimationJL[1], 0.6f);
                                        pl.NewAnimation(true, "Gun-" + ObjName + "-Run", PlayerAnimationJL[2], 1.1f);
                                        pl.NewAnimation(true, "Gun-" + ObjName + "-Walk", PlayerAnimationJL[3], 0.5f);
                                        break;
                                    }
                                    case IAM.Cristina:
                                    {
                                        pl.NewAnimation(true, "Gun-" + ObjName, PlayerAnimationCris[0], AnimSpeed);
                                        pl.NewAnimation(true, "Gun-" + ObjName + "-Idle", PlayerAnimationCris[1], 0.6f);
                                        pl.NewAnimation(true, "Gun-" + ObjName + "-Run", PlayerAnimationCris[2], 1.1f);
                                        pl.NewAnimation(true, "Gun-" + ObjName + "-Walk", PlayerAnimationCris[3], 0.5f);
                                        break;
                                    }
                                    default:
                                    {
                                        break;
                                    }
                                }
                                
                                // Bullet counts and the gun name are copied into the HUD before
                                // ShowGun and GunReferer are called.
                                GUIGet.CurrentBullet = RootObj.GetComponent<EntityPlayerShoot>().BulletShoot;
                                GUIGet.IniBullet = RootObj.GetComponent<EntityPlayerShoot>().IniBulletShoot;
                                GUIGet.GunName = ObjName;
                                GUIGet.ShowGun(false);
                                GUIGet.GunReferer();
                                // The collider is turned off at once so a second touch cannot
                                // equip the weapon again, and the object is deactivated 3 seconds
                                // later.
                                this.collider.enabled = false;
                                if (GlobalStatics.IsBGMOn)
                                    this.audio.PlayOneShot(GetSound);
                                StartCoroutine(DisableEntity());
                            }
                            
                            break;
                        }
                        case ItemType.EndLevel:
                        {
                            // The full exit sets EndLevel, gives one extra secret, and starts
                            // RealEndGame and PassEndVariables together. PassEndVariables saves
                            // after 0.1 s, before RealEndGame decides the golden star at 0.3 s and
                            // saves again at about 1.3 s.
                            if (EndGameFull == true)//set TRUE in editor
                            {
                                GlobalStatics.EndLevel = true;//to know if player pass the level
                                GUIGet.SecretNum += 1;//give a secret to player
                                StartCoroutine(RealEndGame("Full"));//finish the level with full score
                                StartCoroutine_Auto(PassEndVariables());//to save all elements of the level as a progress
                            }
                            else
                            {
                                // The half exit only reveals the exit button here; OnTriggerStay
                                // ends the level when that button is pressed.
                                GUIGet.HideBtnC(false);//to let the user select to exit of level
                            }
                            break;
                        }
                    }
                    
                    // Hiding the renderer and disabling the collider end interaction immediately,
                    // while deactivation waits 3 seconds so the sound from this object's
                    // AudioSource is not cut off.
                    if (IfItem == true)
                    {
                        if (GlobalStatics.IsBGMOn)
                            this.audio.PlayOneShot(GetSound);//sound play
                        ParticleExplo.transform.position = other.transform.position;//particle system explode on the player
                        ParticleExplo.Play(true);//play it
                        this.renderer.enabled = false;//object will desappear
                        this.collider.enabled = false;//this will be inactive
                        StartCoroutine(DisableEntity());
                        
                    }
                
                
            }
            
            
        }
        
    }
    
    /// <summary>
    /// Called on each physics step while the player stays inside; only EndLevel reacts.
    /// </summary>
    public virtual void  OnTriggerStay( Collider other)
    {
        if (other.gameObject.tag == "Player")//just for the player
        {
            
            
            PlayerCharacter pl = (PlayerCharacter) other.GetComponent(typeof(PlayerCharacter));
            
            switch (MyItem)
            {
                case ItemType.EndLevel:
                {
                    if (IsEndLevel == false)//check if player still on finish line area
                    {
                        
                        if (EndGameFull == false)
                        {
                            // Either the BtnC input or the HUD button flag starts the half exit;
                            // the flag is cleared afterwards so it is not reused.
                            if (Input.GetButton("BtnC") || GUIGet.BtnCIsPressed == true)//and if button "c" of exit is pressed exit from level
                            {
                                
                                EndGame("Half");//finis the level with half score 
                                GUIGet.BtnCIsPressed = false;
                                IsEndLevel = true;//to avoid loop
                                StartCoroutine_Auto(PassEndVariables());//to save all elements of the level as a progress
                                
                            }
                        }
                    }
                    // While the HUD's ExitToMainMenu flag is set, each stay step starts another
                    // PassEndVariables, and each of those saves progress after 0.1 s.
                    if (GUIGet.ExitToMainMenu == true)
                        StartCoroutine_Auto(PassEndVariables());//to save all elements of the level as a progress
                    
                    
                    break;
                }
                default:
                {
                    
                    break;
                }
            }
        }
        
    }
    
    /// <summary>
    /// Drives the full exit: waits 0.3 s, shows the end through EndGame, decides the golden star,
    /// waits 1 s more, records the star and saves. In Level9 it first sets RealEndGameFull on the
    /// HUD.
    /// </summary>
    public virtual System.Collections.IEnumerator  RealEndGame( string State)
    {
        if (GlobalStatics.CurrentLevel == "Level9")
        {
            Debug.Log("Is the last level");
            GUIGet.RealEndGameFull = true;
        }
        
        yield return new WaitForSeconds(0.3f);//wait for 0.3s
        EndGame(State);
        // Example: ContUsed 2, SecretNum 5 and HighestHit 50 earn the star, while SecretNum 4 or
        // ContUsed 3 do not. The check only sets GoldStar and never clears it, so a star set
        // elsewhere still counts below.
        if (GUIGet.ContUsed <= 2 && GUIGet.SecretNum > 4 && GUIGet.HighestHit >= 50)
            GUIGet.GoldStar = true;
        yield return new WaitForSeconds(1);//wait for 1s
        if (GUIGet.GoldStar == true)
        {
            // A golden star sets secret slot 0 and LevelGoldenStar at the level number minus one,
            // e.g. Level4 sets LevelGoldenStar[3].
            switch (GlobalStatics.CurrentLevel)
            {
                case "Level1":
                {
                    GlobalStatics.SecrectIDL1[0] = true;
                    //medal golden level 1
                    GlobalStatics.LevelGoldenStar[0] = true;
                    break;
                }
                case "Level2":
                {
                    GlobalStatics.SecrectIDL2[0] = true;
                    //medal golden level 2
                    GlobalStatics.LevelGoldenStar[1] = true;
                    break;
                }
                case "Level3":
                {
                    GlobalStatics.SecrectIDL3[0] = true;
                    //medal golden level 3
                    GlobalStatics.LevelGoldenStar[2] = true;
                    break;
                }
                case "Level4":
                {
                    GlobalStatics.SecrectIDL4[0] = true;
                    //medal golden level 4
                    GlobalStatics.LevelGoldenStar[3] = true;
                    break;
                }
                case "Level5":
                {
                    GlobalStatics.SecrectIDL5[0] = true;
                    //medal golden level 5
                    GlobalStatics.LevelGoldenStar[4] = true;
                    break;
                }
                case "Level6":
                {
                    GlobalStatics.SecrectIDL6[0] = true;
                    //medal golden level 6
                    GlobalStatics.LevelGoldenStar[5] = true;
                    break;
                }
                case "Level7":
                {
                    GlobalStatics.SecrectIDL7[0] = true;
                    //medal golden level 7
                    GlobalStatics.LevelGoldenStar[6] = true;
                    break;
                }
                case "Level8":
                {
                    GlobalStatics.SecrectIDL8[0] = true;
                    //medal golden level 8
                    GlobalStatics.LevelGoldenStar[7] = true;
                    break;
                }
                case "Level9":
                {
                    GlobalStatics.SecrectIDL9[0] = true;
                    //medal golden level 9
                    GlobalStatics.LevelGoldenStar[8] = true;
                    break;
                }
                default:
                {
                    break;
                }
            }
            
        }
        // Saves whether or not the star was earned.
        GlobalStatics.SaveProgress();//save auto game
    }
    /// <summary>
    /// Shared by both exits, with State "Full" or "Half". It hides the exit button, then either
    /// opens the end dialogs at index MySecretIndex or starts the HUD's exit screen.
    /// </summary>
    public virtual void  EndGame( string State)
    {
        GUIGet.HideBtnC(true);//hide button exit
        if (ShowDialogsAfterEnd == true)
        {
            GUIGet.CurrentDialogIndex = MySecretIndex;
            GUIGet.DialogsInGame();
            GUIGet.DialogEndLevelGame = true;
        }
        else
        {
            // The coroutine runs on this component, so it stops if this GameObject is deactivated.
            StartCoroutine(GUIGet.ExitGameScreenPart(State));//call to finis the level in score hud gui
        }
        
    }
    
    /// <summary>
    /// Commits the level: copies Score into RealScore, marks the level done and its secret slot 0,
    /// makes the working secret flags the saved ones, then saves after 0.1 s. Levels outside Level1
    /// to Level9 only copy the score and save.
    /// </summary>
    public virtual System.Collections.IEnumerator  PassEndVariables()
    {
        GlobalStatics.RealScore = GlobalStatics.Score;
        //just saves the name of level as ended if the player really get it
        switch (GlobalStatics.CurrentLevel)
        {
            case "Level1":
            {
                GlobalStatics.IsLevelDone[0] = true;
                GlobalStatics.SecrectIDL1[0] = true;
                //real save all secrets on the levels
                GlobalStatics.RealSecrectIDL1 = GlobalStatics.SecrectIDL1;
                break;
            }
            case "Level2":
            {
                GlobalStatics.IsLevelDone[1] = true;
                GlobalStatics.SecrectIDL2[0] = true;
                //real save all secrets on the levels
                GlobalStatics.RealSecrectIDL2 = GlobalStatics.SecrectIDL2;
                break;
            }
            case "Level3":
            {
                GlobalStatics.IsLevelDone[2] = true;
                GlobalStatics.SecrectIDL3[0] = true;
                //real save all secrets on the levels
                GlobalStatics.RealSecrectIDL3 = GlobalStatics.SecrectIDL3;
                break;
            }
            case "Level4":
            {
                GlobalStatics.IsLevelDone[3] = true;
                GlobalStatics.SecrectIDL4[0] = true;
                //real save all secrets on the levels
                GlobalStatics.RealSecrectIDL4 = GlobalStatics.SecrectIDL4;
                break;
            }
            case "Level5":
            {
                GlobalStatics.IsLevelDone[4] = true;
                GlobalStatics.SecrectIDL5[0] = true;
                //real save all secrets on the levels
                GlobalStatics.RealSecrectIDL5 = GlobalStatics.SecrectIDL5;
                break;
            }
            case "Level6":
            {
                GlobalStatics.IsLevelDone[5] = true;
                GlobalStatics.SecrectIDL6[0] = true;
                //real save all secrets on the levels
                GlobalStatics.RealSecrectIDL6 = GlobalStatics.SecrectIDL6;
                break;
            }
            case "Level7":
            {
                GlobalStatics.IsLevelDone[6] = true;
                GlobalStatics.SecrectIDL7[0] = true;
                //real save all secrets on the levels
                GlobalStatics.RealSecrectIDL7 = GlobalStatics.SecrectIDL7;
                break;
            }
            case "Level8":
            {
                GlobalStatics.IsLevelDone[7] = true;
                GlobalStatics.SecrectIDL8[0] = true;
                //real save all secrets on the levels
                GlobalStatics.RealSecrectIDL8 = GlobalStatics.SecrectIDL8;
                break;
            }
            case "Level9":
            {
                GlobalStatics.IsLevelDone[8] = true;
                GlobalStatics.SecrectIDL9[0] = true;
                //real save all secrets on the levels
                GlobalStatics.RealSecrectIDL9 = GlobalStatics.SecrectIDL9;
                break;
            }
            default:
            {
                break;
            }
        }
        
        
        yield return new WaitForSeconds(0.1f);//wait for 0.1s
        GlobalStatics.SaveProgress();
    }    
    /// <summary>
    /// Leaving the exit area hides the button again and clears IsEndLevel, so a new entry can start
    /// the half exit again.
    /// </summary>
    public virtual void  OnTriggerExit( Collider other)
    {
        if (other.gameObject.tag == "Player")//just for the player
        {
            PlayerCharacter pl = (PlayerCharacter) other.GetComponent(typeof(PlayerCharacter));
            switch (MyItem)
            {
                case ItemType.EndLevel:
                {
                    GUIGet.HideBtnC(true);//hide button exit
                    IsEndLevel = false;
                    break;
                }
                default:
                {
                    
                    break;
                }
            }
        }
        
    }
    
    /// <summary>
    /// Deactivating the GameObject also stops this component's running coroutines, including
    /// ShowSomeElements if AppearObjsTime is longer than 3 s.
    /// </summary>
    public virtual System.Collections.IEnumerator  DisableEntity()
    {
        yield return new WaitForSeconds(3);
        this.gameObject.SetActive(false);
    }
}
