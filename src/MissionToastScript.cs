using UnityEngine;
using June.BraleLia.Missions;

/// <summary>
/// The mission toast. After a race it tells how the race moved the mission on (done, streak
/// broken, or the progress line); elsewhere it reminds the player of the mission.
/// </summary>
public class MissionToastScript : MonoBehaviour
{
	public UILabel m_Title;
	public UILabel m_Description;
	public UILabel m_Reward;
	public GameObject m_CompleteIcon;

	public void ShowMission(Mission mission, bool isRaceEnd)
	{
		if (mission == null)
		{
			gameObject.SetActive(false);
			return;
		}
		m_CompleteIcon.SetActive(mission.IsComplete);
		m_Reward.text = mission.Rewards;
		m_Title.text = ScriptLocalization.Get(mission.IsComplete ? "Mission Complete!" : "Mission");
		string description = mission.Description;
		if (isRaceEnd && !mission.IsComplete)
		{
			string progress = mission.IsStreakBroken ? mission.StreakBrokenMessage : mission.UpdateText;
			if (!string.IsNullOrEmpty(progress))
			{
				description = progress;
			}
		}
		m_Description.text = description;
	}
}
