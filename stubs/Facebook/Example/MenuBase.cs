// Stands in for the Facebook Unity SDK sample scenes' MenuBase: draws the menu through GetGui and keeps the last result.
namespace Facebook.Unity.Example
{
	public abstract class MenuBase : ConsoleBase
	{
		// Stand-in only: the last result handed to HandleResult.
		public IResult LastResult { get; private set; }

		protected abstract void GetGui();

		protected void HandleResult(IResult result)
		{
			LastResult = result;
			if (result == null)
				LastResponse = "Null Response";
			else if (!string.IsNullOrEmpty(result.Error))
				LastResponse = "Error Response:\n" + result.Error;
			else if (result.Cancelled)
				LastResponse = "Cancelled Response:\n" + result.RawResult;
			else
				LastResponse = "Success Response:\n" + result.RawResult;
		}

		void OnGUI()
		{
			GetGui();
		}

		// Stand-in only: draws the menu once with the button of this label clicked.
		public void PressButton(string label)
		{
			m_PressedButton = label;
			try
			{
				GetGui();
			}
			finally
			{
				m_PressedButton = null;
			}
		}
	}
}
