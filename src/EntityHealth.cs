/*
 * Holds an entity's life and stamina values and lets a player drain life while filling the
 * player's HUD power meter. Both methods scale by Time.deltaTime, so they act as per-second rates
 * when called every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityHealth : MonoBehaviour
{
    public float Life = 1;
	
	[HideInInspector]
	public float LifeFull = 1;

    public float Stamina = 1;

    public float StaminaLost = 0.2f;

    [HideInInspector]
    public float timeLastStaminaUsed;

    [HideInInspector]
    public float RecoverStaminaTime = 4;

    [HideInInspector]
    public bool IRecoverStamina;

    //used for power Bullet
    [HideInInspector]
    public float RecoverTime = 0.1f;
	
	[HideInInspector]
	public bool IOnFloor;
	
	[HideInInspector]
	public bool EntityTired;

	public bool IDeath;//to know if this entity its death in "Happy Ending" MODE
	
	[HideInInspector]
	public float TempLife;
	
	[HideInInspector]
	public float TimeToRecoverOutOfCam;

    public P_OnceSelfSounds DeathSound;
    
    public virtual void  Start()
    {
        TempLife = Life;//save life as temporal
        
    }
    
   
    public virtual void  ApplyDamage( float Num,  float PB, PlayerCharacter Pl)
    {
        // Example: with Num 2, calls every frame for half a second lower Life by about 1; nothing
        // here stops Life at zero.
        Life -= Time.deltaTime * Num;
        Pl.MyGUI.PowerValue = Pl.MyGUI.PowerValue + Time.deltaTime * PB;
        
        
        
    }
	
	public virtual void  AddPower( float PB, PlayerCharacter Pl)
    {
        Pl.MyGUI.PowerValue = Pl.MyGUI.PowerValue + Time.deltaTime * PB;
        
        
        
    }
}
