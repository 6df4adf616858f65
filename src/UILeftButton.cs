public class UILeftButton : UIArrowButton
{
	public static UILeftButton I;

	void Awake()
	{
		I = this;
	}
}
