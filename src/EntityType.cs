/// <summary>
/// Enemy fighter kinds; the sample level gives its EntityFightSys.IAm Normal.
/// </summary>
[System.Serializable]
public enum EntityType
{
	Normal,
	Armed,
	Fire,
	Catch,
	Boss
}
