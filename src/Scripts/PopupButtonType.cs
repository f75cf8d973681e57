public enum PopupButtonType
{
	Restart,
	City,
	Resume
}
