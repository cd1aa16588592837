// Stand-in for the third-party Android status-bar helper ApplicationChrome: keeps the state set.
public static class ApplicationChrome
{
	public enum States
	{
		Visible,
		TranslucentOverContent,
	}

	public static States statusBarState = States.Visible;
}
