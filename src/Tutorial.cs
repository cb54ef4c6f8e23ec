/*
 * Static access to tutorial progress and tutorial race results, all kept in LocalStorage under
 * fixed keys. Boolean flags record which one-off tutorials were shown, an integer key stores the
 * TutorialState, and IsComplete combines registration with that state. Only the RaceEnd, FirstRace
 * and NameChange flag setters call Save; the other setters write the value without calling Save.
 */
using June;

public class Tutorial
{
	public const int TUTORIAL_LEVEL_NUMBER = 11;

	public static bool RaceEndTutorialShown {
		get {
			return LocalStorage.Instance.GetBoolOrDefault("RaceEndTutorialShown");
		}
		set {
			LocalStorage.Instance.SetBool("RaceEndTutorialShown", value);
			LocalStorage.Instance.Save();
		}
	}

	public static bool FirstRaceTutorialShown {
		get {
			return LocalStorage.Instance.GetBoolOrDefault("FirstRaceTutorialShown");
		}
		set {
			LocalStorage.Instance.SetBool("FirstRaceTutorialShown", value);
			LocalStorage.Instance.Save();
		}
	}

	public static bool NameChangeTutorialShown {
		get {
			return LocalStorage.Instance.GetBoolOrDefault("NameChangeTutorialShown");
		}
		set {
			LocalStorage.Instance.SetBool("NameChangeTutorialShown", value);
			LocalStorage.Instance.Save();
		}
	}

	public static bool AddFriendTutorialShown {
		get {
			return LocalStorage.Instance.GetBoolOrDefault("AddFriendTutorialShown");
		}
		set {
			LocalStorage.Instance.SetBool("AddFriendTutorialShown", value);
		}
	}

	public static bool IsComplete {
		get {
			// A registered player counts as complete whatever the stored state is.
			if (PlayerProfile.IsRegistered) {
				return true;
			}
			// Compares the enum's integer value, so any state numbered 5 or higher counts as
			// complete.
			return ((int)State) >= 5;
		}
		set {
			// Setting true jumps to Race2Complete; setting false writes Comic1Shown rather than
			// removing the key.
			if (value) {
				State = TutorialState.Race2Complete;
			} else {
				State = TutorialState.Comic1Shown;
			}
		}
	}

	//Tutorial State Machine Stuff
	public static TutorialState State {
		get {
			return (TutorialState)LocalStorage.Instance.GetIntOrDefault("tutorial_state");
		}
		set {
			LocalStorage.Instance.SetInt("tutorial_state", (int)value);
		}
	}

	public static TutorialState NextState {
		get {
			// Plain integer addition on the enum: the result is the next numbered value, which
			// need not be a named TutorialState.
			return State + 1;
		}
	}

	//Race status

	public static int Race1Position {
		get {
			return LocalStorage.Instance.GetIntOrDefault("r1p");
		}
		set {
			LocalStorage.Instance.SetInt("r1p", value);
		}
	}

	public static int Race1XP {
		get {
			int oldXP = LocalStorage.Instance.GetIntOrDefault("r1xp");
			// The getter's result depends only on TutorialInitCount: 70 when it is above zero,
			// otherwise 10; the setter still writes r1xp.
			if(PlayerInteractionEvents.TutorialInitCount > 0){
				return 70;
			}
			else{
				return 10;
			}
		}
		set {
			LocalStorage.Instance.SetInt("r1xp", value);
		}
	}

	public static int Race2Position {
		get {
			return LocalStorage.Instance.GetIntOrDefault("r2p");
		}
		set {
			LocalStorage.Instance.SetInt("r2p", value);
		}
	}

	public static int Race2XP {
		get {
			return LocalStorage.Instance.GetIntOrDefault("r2xp");
		}
		set {
			LocalStorage.Instance.SetInt("r2xp", value);
		}
	}



}
