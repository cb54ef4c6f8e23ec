// Stand-in only (Prime31 Etcetera): a native alert as shown, kept until a button is pressed.
using System;

public class EtceteraAlert
{
	public readonly string Title;
	public readonly string Message;
	public readonly string[] Buttons;
	internal readonly Action<string> m_OnButton;

	internal EtceteraAlert(string title, string message, string[] buttons, Action<string> onButton)
	{
		Title = title;
		Message = message;
		Buttons = buttons;
		m_OnButton = onButton;
	}
}
