/// <summary>
/// Which character the player is, stored in PlayerCharacter.NameMe by the sample level.
/// </summary>
[System.Serializable]
public enum IAM
{
	SRodriguez,
	Cristina,
	JoseLuis
}
