// Stands in for UnityEngine.Time: simulated time advanced by the player loop in fixed steps.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		static float s_TimeScale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// Returns the simulated unscaled time, unlike Unity, where this reads the real clock since
		/// startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
			frameCount = 0;
			s_TimeScale = 1f;
		}

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Step;
			unscaledTime += Step;
			deltaTime = Step * s_TimeScale;
			time += deltaTime;
		}
	}
}
