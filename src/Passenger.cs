/// <summary>
/// 乘客类
/// </summary>
public class Passenger
{
    public BusStationTarget busStationTarget;//目的地
}
