// Stands in for the Pokkt Unity SDK's PokktAdViewConfig (video player options).
namespace Pokkt.Models
{
	public class PokktAdViewConfig
	{
		public bool BackButtonDisabled { get; set; }
		public int DefaultSkipTime { get; set; }
		public bool ShouldAllowMute { get; set; }
		public bool ShouldAllowSkip { get; set; }
		public bool ShouldConfirmSkip { get; set; }
		public string SkipConfirmMessage { get; set; }
		public string SkipConfirmNoLabel { get; set; }
		public string SkipConfirmYesLabel { get; set; }
		public string SkipTimerMessage { get; set; }
	}
}
