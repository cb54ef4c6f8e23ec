/// <summary>
/// StandardPopup asks to confirm (OK and Cancel); MessagePopup only informs (OK).
/// </summary>
public enum PopUpType
{
	StandardPopup,
	MessagePopup
}
