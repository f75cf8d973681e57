/// <summary>
/// Popup buttons, with NONE as -1 and Restart as zero.
/// </summary>
public enum PopupButtonType
{
	NONE = -1,
	Restart,
	City,
	Resume
}
