/*
 * Decides each check whether this entity sees its target through a vision cone and a raycast.
 * Seeing the player raises the shared alert in GlobalStatics and lengthens the view range, and an
 * alert raised by any entity of the same group also alerts this one. A facing test reports whether
 * the entity stands in front of or behind the player.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EntityCheckSys : MonoBehaviour
{
    [HideInInspector] public Transform	EnemyTargetDir;
    [HideInInspector] public float		DistancePlayer;
    public float AngleVision = 80.0f;
	public int DistanceVision =	40;
    public int DistanceVisionAlert = 100;
    /// <summary>
    /// Range used by the vision raycast; it holds DistanceVision while calm and DistanceVisionAlert
    /// once the player is seen.
    /// </summary>
    private float DistanceVisionOf;
    public float playerMinAngleVision = 45;
	public float playerMaxAngleVision = 160;
    [HideInInspector] public bool SeeEnemy;
	public bool FeelEnemy = true;
	public float FeelDistance = 2.0f;
	[HideInInspector] public bool FrontEnemy;
	[HideInInspector] public bool  BackEnemy;
    [HideInInspector] public bool WaitAttack;
	
	
	private bool StartChecking;
	// Use this for initialization
	public virtual void Start()
	{
        DistanceVisionOf = DistanceVision;
	}
	
	/// <summary>
	/// Stamps LostEnemyCount, which starts the grace period in LostPlayer; a voice is picked only
	/// on a sighting made while no alert is up, and a dead player falls through to LostPlayer.
	/// </summary>
	public virtual void SeePlayerGo(EntityMove  Target)
	{
        if (!GlobalStatics.PlayerDeath)
        {
            SeeEnemy = true;
            DistanceVisionOf = DistanceVisionAlert;
            if (!GlobalStatics.Alert && Target.GUIGet.SeePlayerVoices.Length > 0)
            {
                Target.GUIGet.NumPlayEnemiesVoice = Random.Range(0, Target.GUIGet.SeePlayerVoices.Length);
                Target.GUIGet.IfSeePlayer = true;
            }
            GlobalStatics.Alert = true;
            GlobalStatics.CurrentAlertGroup = Target.Group;
            GlobalStatics.LostEnemyCount = Time.time;
        }
        else LostPlayer(Target);

	}
	
	public virtual void LostPlayer(EntityMove  Target)
	{
		// Losing sight only counts once TimeSeeEnemy seconds have passed since the last sighting;
		// seen at 10.0 with TimeSeeEnemy 3, calls before 13.0 change nothing.
		if (Time.time > GlobalStatics.LostEnemyCount + GlobalStatics.TimeSeeEnemy)
		{
			SeeEnemy = false;
            GlobalStatics.Alert = false;
			Target.PlayerFollow = false;
			DistanceVisionOf = DistanceVision;
		}
	}
    public virtual void LostNowPlayer(EntityMove  Target)
    {
            SeeEnemy = false;
            GlobalStatics.Alert = false;
            Target.PlayerFollow = false;
        DistanceVisionOf = DistanceVision;
    }
	
	
    public virtual IEnumerator CheckPlayer(EntityMove  Target)
    {
	
		// The first run only waits, so checks begin when the coroutine is started again after its
		// first 0.1 second delay.
		if(StartChecking)
		{
			DistancePlayer = Vector3.Distance(Target.EnemyTarget.position, transform.position);
			RaycastHit hit = new RaycastHit();
			var Front = transform.TransformDirection(Vector3.forward);
			var targetDir = (Target.EnemyTarget.position - transform.position).normalized;
			
			//DEFINIMOS LOS ANGULOS
			var NewAnguloVision = Vector3.Angle(targetDir, Front);
			
			//DIBUJAMOS LAS RAYA PARA EL angulo DE VISION
			Debug.DrawRay(transform.position, Front * DistanceVisionOf, Color.red);
			
			//CONDICIONES PARA REALIZAR EL angulo DE VISION
			if (NewAnguloVision < AngleVision)
			{
                //Detección de los enemigos
                if (Physics.Raycast(transform.position, targetDir, out hit, DistanceVisionOf)) 
				{
					if(hit.collider.tag == "Player")
                	{  
                        SeePlayerGo(Target);
						Debug.DrawRay(transform.position, targetDir, Color.blue);
                	}
					else LostPlayer(Target);
				
					// Another enemy in the way makes this one wait while it sees the player,
					// unless that enemy is on the floor.
					if(hit.collider.tag == "Enemy")
					{
						var EntityComp = ((EntityHealth)hit.collider.GetComponent(typeof(EntityHealth)));
                        if (SeeEnemy)
                        {
                            if (EntityComp.IOnFloor) WaitAttack = false;
                            else WaitAttack = true;
						}
					}
					else WaitAttack = false;

				}
                else LostPlayer(Target);
			}
			else LostPlayer(Target);
			
			if(FeelEnemy)
			{
				
				//DEFINIMOS LOS ANGULOS
				var EnemyFront = EnemyTargetDir.TransformDirection(Vector3.forward);
				// Angle between EnemyTargetDir's forward and the direction toward this entity:
				// under 45 sets FrontEnemy, over 160 sets BackEnemy, and between clears both.
				var EnemyDir = (transform.position - EnemyTargetDir.position).normalized;
				var EnemyAngleVision = Vector3.Angle(EnemyDir, EnemyFront);
				
				if(EnemyAngleVision < playerMinAngleVision)
				{
					Debug.DrawRay(Target.EnemyTarget.position, EnemyDir, Color.black);
					FrontEnemy = true;
				}
                else FrontEnemy = false;

                if(EnemyAngleVision > playerMaxAngleVision)
				{
					Debug.DrawRay(Target.EnemyTarget.position, EnemyDir, Color.white);
					BackEnemy = true;
				}
                else BackEnemy = false;

				// A short ray finds the player within FeelDistance even outside the vision cone.
				if(Physics.Raycast(transform.position, targetDir, out hit, FeelDistance))
				{
					if(hit.collider.tag == "Player")
                	{  
                       SeePlayerGo(Target);
                	}
				}
			}
            if (GlobalStatics.Alert)
            {
                if (GlobalStatics.CurrentAlertGroup == Target.Group)
                {
                    SeeEnemy = true;
                    DistanceVisionOf = DistanceVisionAlert;
                }
            }
		}
		yield return new WaitForSeconds (0.1F);
		StartChecking = true;
	}
}
