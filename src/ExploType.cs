/// <summary>
/// Three serializable explosion kinds; no shown scene sets a field of this type.
/// </summary>
[System.Serializable]
public enum ExploType
{
	OIL_BARREL,
	GRENADES,
	TRAPS
}
