using UnityEngine;

[System.Serializable]
public class EntityBossFightSys
{
	public float Ent_ByLife;
    public int[] Ent_Secuences;
    public int Ent_CurrentSecuence;
    private int Ent_SecuenceIndex;
	
	//LOS SETEOS INDICAN LA SECUENCIA DE ATAQUES CADA VEZ Q APARECE EL BOSS
	//PUEDE HABER VALORES A 0, LOS CUALES DEBERAN HACER EN LOGICA QUE EL SISTEMA RETORNE A 0
	public virtual int Check ()
    {
       //RETORNA LA SECUENCIA CORRESPONDIENTE, LOS ENEMIGOS LA TOMAN PARA ACTUAR SEGÚN ESTE DATO
        Ent_CurrentSecuence = Ent_Secuences[Ent_SecuenceIndex];
        Ent_SecuenceIndex++;
        // Modulo keeps the index in range, as long as Ent_Secuences is not resized to fewer
        // entries between calls.
        Ent_SecuenceIndex %= Ent_Secuences.Length;
        return Ent_CurrentSecuence;
    }
}
