/// <summary>
/// What a pickup gives; sample levels use Coins and EndLevel on EntityGetting.MyItem.
/// </summary>
[System.Serializable]
public enum ItemType
{
	LifeFull,
	LifeHalf,
	Power,
	HiperPower,
	Medal,
	Coins,
	Secret,
	Weapon,
	EndLevel
}
