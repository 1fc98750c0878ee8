/// <summary>
/// 乘客的目的地
/// </summary>
public enum BusStationTarget
{
    /// <summary>
    /// There are ten members, one for each result of Random.Range(0, 10) in
    /// GameManager.StartNewGame.
    /// </summary>
    AnotherStation,
    Television,
    Supermarket,
    ClubHouse,
    Church,
    TajMahal,
    Mosque,
    Home,
    MumBai,
    FruitShop
}
