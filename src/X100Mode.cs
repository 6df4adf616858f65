/// <summary>
/// Test switch: while active, coins and score count ten times over.
/// </summary>
public static class X100Mode
{
	public static bool active = false;
}
