/// <summary>
/// Cinematics plays clip CallCinematic for Simple or IMove; Secuence runs the button prompt.
/// </summary>
[System.Serializable]
public enum TypeCinematic
{
	Simple,
	Secuence,
	IMove
}
