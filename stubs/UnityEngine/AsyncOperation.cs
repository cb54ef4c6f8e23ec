// Stand-in for the Unity engine: UnityEngine.AsyncOperation (level loads, UnloadUnusedAssets).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal readonly string m_Level;
		internal readonly bool m_Async;
		internal readonly int m_Frame;

		internal AsyncOperation(string level, bool async)
		{
			m_Level = level;
			m_Async = async;
			m_Frame = Time.frameCount;
			allowSceneActivation = true;
		}

		internal AsyncOperation()
		{
			isDone = true;
			progress = 1f;
			allowSceneActivation = true;
		}

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; }
		public int priority { get; set; }
	}
}
