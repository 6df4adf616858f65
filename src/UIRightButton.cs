public class UIRightButton : UIArrowButton
{
	public static UIRightButton I;

	void Awake()
	{
		I = this;
	}
}
