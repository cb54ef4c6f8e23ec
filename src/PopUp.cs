using UnityEngine;

/// <summary>
/// A message popup that answers by method name: OK sends m_sOkFunctionName and Cancel sends
/// m_sCancelFunctionName to m_ListenerObject. The listener closes it.
/// </summary>
public class PopUp : MonoBehaviour
{
	public GameObject m_ListenerObject;
	public string m_sOkFunctionName;
	public string m_sCancelFunctionName;

	public UILabel m_Message;
	public GameObject m_OkButton;
	public UILabel m_OkButtonLabel;
	public GameObject m_CancelButton;
	public UILabel m_CancelButtonLabel;

	void Start()
	{
		UIEventListener.Get(m_OkButton).onClick += OkButtonOnTap;
		UIEventListener.Get(m_CancelButton).onClick += CancelButtonOnTap;
	}

	/// <summary>
	/// A null button text keeps the button's own label.
	/// </summary>
	public void Show(string message, PopUpType type, string okText, string cancelText)
	{
		m_Message.text = message;
		if (okText != null) m_OkButtonLabel.text = okText;
		if (cancelText != null) m_CancelButtonLabel.text = cancelText;
		m_CancelButton.SetActive(type == PopUpType.StandardPopup);
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	private void OkButtonOnTap(GameObject go)
	{
		SendToListener(m_sOkFunctionName);
	}

	private void CancelButtonOnTap(GameObject go)
	{
		SendToListener(m_sCancelFunctionName);
	}

	private void SendToListener(string functionName)
	{
		if (m_ListenerObject != null && !string.IsNullOrEmpty(functionName))
		{
			m_ListenerObject.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
