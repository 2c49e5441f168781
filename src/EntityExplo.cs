/*
 * Runs an explosive: before it blows, a warning sign faces the camera and shows when the player is
 * close, and a grenade gets one impulse toward the player plus a Life-second timer. ExploNow swaps
 * the model for a crater and particle effect, then GetEntities damages or triggers everything
 * within radius. HitLife dropping below zero, or a chain blast passed through EntityExploHit, also
 * calls ExploNow. RestartHidde returns every part to its stored local position and deactivates the
 * object for reuse.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EntityExplo : MonoBehaviour
{
	public ExploType		MyType;
	public LayerMask 		AccepMask;
	public float			Life = 5.0f;
	public float			HitLife = 5.0f;
	public float			Power = 10.0f;
	public float			radius = 6.5f;
	public float			MaxDist = 0.01f;
	public string			AnimPlay;
	public EntityHitAnimsByGun	EnemyHitExplo;
	public P_SelfSourceSounds	Exp_Sound;
	public GameObject			Exp_MainBase;
	public GameObject[]		Exp_Bases;
	public ParticleSystem		Exp_Explosion;
	public GameObject			Exp_Crater;
	public GameObject			Exp_ShowSing;
	public bool					AffectEnemies;
	public float				ExploPosY = 8.0f;
	private Transform			PlayerGet;
	private PlayerCharacter				PlayerComp;
	[HideInInspector]public bool					IsExplo;
	[HideInInspector]public bool					IsExploByOther;
	private float				RangeA = 300,RangeB = 500;
	private Vector3			SingPos;
	private Vector3			CraterPos;
	private Vector3			MainBase;
	private Vector3[]			BasesPos;
	private bool				IfGenerateGranade;
	private bool				IfGenerateGranadeImpulse;

	public virtual void OnDrawGizmos() 
	{
    	//VISUALIZAMOS EL AREA DE AFECTACION
    	Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere (Exp_MainBase.transform.position, radius);
	}

    public virtual void Start()
    {
		if(!PlayerGet)PlayerGet = GameObject.FindWithTag("Player").transform;
		
        Restart();
		// Local positions are captured after Restart so RestartHidde can put the parts back later.
		if(Exp_MainBase)MainBase = Exp_MainBase.transform.localPosition;
		if(Exp_ShowSing)SingPos = Exp_ShowSing.transform.localPosition;
		if(Exp_Crater)CraterPos = Exp_Crater.transform.localPosition;
		if(Exp_Bases.Length > 0)BasesPos = System.Array.ConvertAll(Exp_Bases, Base => Base.transform.localPosition);
		switch(MyType)
        {
			case ExploType.GRENADES: StartCoroutine(StartGranade());break;
        }
    }
    public virtual void Restart()
    {
        Exp_ShowSing.SetActive(false);
        Exp_Crater.SetActive(false);
        // Each axis is drawn separately between 300 and 500, so every crater gets its own size and
        // shape.
        Exp_Crater.transform.localScale = new Vector3(Random.Range(RangeA, RangeB), Random.Range(RangeA, RangeB), Random.Range(RangeA, RangeB));
		if(Exp_Bases.Length > 0)
		{
			for (int i = 0; i < Exp_Bases.Length; i++)
        	{
            	Exp_Bases[i].SetActive(true);
        	}
		}
	}
	
	public virtual void RestartHidde ()
	{
		//RESTAURAMOS LAS POSICIONES
		Exp_MainBase.SetActive(true);
		Exp_MainBase.transform.localPosition = MainBase;
		
		Exp_ShowSing.SetActive(true);
		Exp_ShowSing.transform.localPosition = SingPos;
		
		Exp_Crater.transform.localPosition = CraterPos;
		Exp_Crater.transform.localScale = new Vector3(Random.Range(RangeA, RangeB), Random.Range(RangeA, RangeB), Random.Range(RangeA, RangeB));
		Exp_Crater.SetActive(false);
		
		if( Exp_Bases.Length > 0 )
		{
			for(int i = 0; i < Exp_Bases.Length; i++)
			{
				Exp_Bases[i].SetActive(true);
				Exp_Bases[i].transform.localPosition = BasesPos[i];
			}
		}
		
		//DESACTIVAMOS EL EXPLOSIVO
		this.gameObject.SetActive(false);
		// Clearing these flags lets Update give a reused grenade a fresh impulse and timer once it
		// is active again.
		IfGenerateGranade = false;
		IfGenerateGranadeImpulse = false;
		IsExplo = false;
	}
	
	public virtual IEnumerator ExploInit()
    {
        yield return new WaitForSeconds(Life);
        // ExploNow sets IsExplo before its first yield, so it is already true when StartCoroutine
        // returns and any later timer skips.
        if (IsExplo == false)
        {
			StartCoroutine( ExploNow() );
            IfGenerateGranade = true;
        }
    }
	public virtual IEnumerator StartGranade()
	{
		yield return new WaitForSeconds( 0.5f );
		this.gameObject.SetActive(false);
	}
	
	public virtual IEnumerator  ExploNow()
    {
        IsExplo = true;
        // The crater moves under the main body, where it blows, and the effect is placed from it.
        Exp_Crater.transform.position = Exp_MainBase.transform.position + new Vector3(0, 2, 0);
        Exp_Explosion.transform.position = Exp_Crater.transform.position  +  new Vector3(0, ExploPosY, 0); ;
        yield return new WaitForSeconds(0.2f);
        Exp_Crater.SetActive(true);
        Exp_Explosion.Play();	
        Exp_MainBase.SetActive(false);
		if(Exp_Bases.Length > 0)
		{
			for(var i = 0; i < Exp_Bases.Length; i++)
			{
				Exp_Bases[i].SetActive(false);
			}
		}
		Exp_ShowSing.SetActive(false);
        Exp_Sound.PlaySound();
		// Damage is dealt once, after the 0.2 second delay, from the main body's position.
		GetEntities("Explo");
    }
	

    public virtual void AddExplo()
    {
        // HitLife is lowered by EntityExploHit.AddHurt; exactly zero does not yet detonate.
        if (HitLife < 0)
        {
            StartCoroutine(ExploNow());
        }
    }
    public virtual void GetEntities(string Calculate)
    {
        Vector3 center = Exp_MainBase.transform.position;
        Collider[] colliders = Physics.OverlapSphere(center, radius, AccepMask);
        foreach (Collider hit in colliders)
        {
            // Force falls with squared distance: Power 10 and a transform 5 units from the center
            // gives 10/25 = 0.4, above the default MaxDist of 0.01.
            float distance = (hit.transform.position - center).sqrMagnitude;
            float Force1 = Power / distance;
            switch (Calculate)
            {
                // Dist mode only shows the warning sign when the player's force is above MaxDist.
                case "Dist":
                    {
                        if (hit.tag == "Player")
                        {
                            if (Force1 > MaxDist)  Exp_ShowSing.SetActive(true);
                            else Exp_ShowSing.SetActive(false);
                        }
                    }
                    break;
                case "Explo":
                    {
                        if (hit.tag == "Player")
                        {
                            var PlayerComp = ((PlayerCharacter)hit.GetComponent(typeof(PlayerCharacter)));
                            // Strong hits also set AnimPlay and IsHitMe; weaker ones only take
                            // health, and a chained blast deals the player no damage.
                            if (Force1 > MaxDist)
                            {
                                if (!IsExploByOther)
                                {
                                    PlayerComp.TempCurrentAnim = AnimPlay;
                                    PlayerComp.IsHitMe = true;
                                    PlayerComp.MyGUI.HealthValue = PlayerComp.MyGUI.HealthValue - Force1;
                                }
                            }
                            else
                            {
                                if (!IsExploByOther)
                                    PlayerComp.MyGUI.HealthValue = PlayerComp.MyGUI.HealthValue - Force1;
                            }
                        }
                        if (hit.tag == "Enemy" && AffectEnemies)
                        {
                            var Enemy = ((EntityMove)hit.GetComponent(typeof(EntityMove)));
                            if (Force1 > MaxDist)
                            {
                                if (!IsExploByOther)
                                {
                                    // Enemies take 1.3 times the force; a weak blast alerts them
                                    // even when chained, a strong one only when not.
                                    Enemy.PlayerHealth.Life = Enemy.PlayerHealth.Life - Force1 * 1.3f;
                                    Enemy.PlayerAnimate.AddHitMeByGun(EnemyHitExplo);
                                    Enemy.PlayerSearch.SeePlayerGo(Enemy);
                                }
                            }
                            else
                            {
                                if (!IsExploByOther) 
                                    Enemy.PlayerHealth.Life = Enemy.PlayerHealth.Life - Force1 * 1.3f;
                                Enemy.PlayerSearch.SeePlayerGo(Enemy);
                            }
                        }
                        // Explosives in range are set off through EntityExploHit, which marks them
                        // as chained so they skip player and enemy damage.
                        if (hit.tag == "CanExplo")
                        {
                            var EntityExploHit = ((EntityExploHit)hit.GetComponent(typeof(EntityExploHit)));
                            EntityExploHit.AddExplo();
                        }
                        if (hit.collider.tag == "LifeBox")
                        {
                            var EntityComp = ((EntityBoxLife)hit.GetComponent(typeof(EntityBoxLife)));
                            // Only boxes flagged IfHuman take scaled damage and a hit reaction;
                            // the rest are destroyed outright.
                            if (EntityComp.IfHuman)
                            {
                                EntityComp.AddHitMeByGun(EnemyHitExplo);
                                EntityComp.ApplyDamage(Force1 * 1.3f);
                            }
                            else EntityComp.ReallyDestroyMe();
                        }
                    }
                    break;
            }
        }
    }
	
	public virtual void Update()
	{
		if(!IsExplo)
		{
			GetEntities("Dist");
			
			//EL EXPLOSIVO SE QUEDA DE FRENTE A LA CAMARA
			Exp_ShowSing.transform.position = Exp_MainBase.transform.position + new Vector3(0,2, 0);
			Exp_ShowSing.transform.LookAt(Camera.main.transform.position); 
		}
		// Until a timer fires, the first frame pushes the body once toward the player, and a
		// grenade starts an ExploInit timer on this and every following frame.
		if(!IfGenerateGranade)
		{
			if( !IfGenerateGranadeImpulse )
			{
				if(Exp_MainBase.rigidbody)
				{
					var dir = PlayerGet.position - Exp_MainBase.transform.position;
		 			Exp_MainBase.rigidbody.AddForce(dir, ForceMode.Impulse);
				}
				IfGenerateGranadeImpulse = true;
			}
			switch(MyType)
        	{
				case ExploType.GRENADES: StartCoroutine(ExploInit()); break;
        	}
		}
	}
}
