// Stand-in for the ad service (UnityEngine.Advertisements): no video can be shown here. After Initialize,
// Show reports ShowResult.Finished as a test-mode ad would; before it, ShowResult.Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; internal set; }
		public static void Initialize(string gameId) => isInitialized = true;
		public static void Show(ShowOptions options) => options?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
	}
}
