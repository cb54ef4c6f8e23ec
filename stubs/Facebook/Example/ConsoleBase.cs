// Stands in for the Facebook Unity SDK sample scenes' ConsoleBase: no drawing; a button is "clicked" when MenuBase.PressButton names it.
using UnityEngine;

namespace Facebook.Unity.Example
{
	public class ConsoleBase : MonoBehaviour
	{
		internal string m_PressedButton;

		// Stand-in only: the text of the last result handled.
		public string LastResponse { get; protected set; }

		protected bool Button(string label)
		{
			return label == m_PressedButton;
		}
	}
}
