/// <summary>
/// Static state that VehicleUI sets and reads. It survives scene loads; levelNo is 1-based.
/// </summary>
public class GameConstant
{
	public static int levelNo = 1;
	public static int moveDic;
	public static int currentObj;
	public static int finishType;
	public static bool winner;
	public static bool gameFinish;
	public static bool wl1;
	public static bool wl2;
	public static bool wl3;
	public static bool wl4;
	public static bool cl1;
	public static bool cl2;
	public static bool cl3;
	public static bool cl4;
}
