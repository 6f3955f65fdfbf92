// Stand-in for the console maker's SDK (not available here): off the console, with listeners that only a test's call fires.
using System.Collections.Generic;

public static class OuyaSDK
{
	public interface IMenuButtonUpListener
	{
		void OuyaMenuButtonUp();
	}

	public interface IMenuAppearingListener
	{
		void OuyaMenuAppearing();
	}

	public interface IPauseListener
	{
		void OuyaOnPause();
	}

	public interface IResumeListener
	{
		void OuyaOnResume();
	}

	private static readonly List<IMenuButtonUpListener> menuButtonUpListeners = new List<IMenuButtonUpListener>();
	private static readonly List<IMenuAppearingListener> menuAppearingListeners = new List<IMenuAppearingListener>();
	private static readonly List<IPauseListener> pauseListeners = new List<IPauseListener>();
	private static readonly List<IResumeListener> resumeListeners = new List<IResumeListener>();

	// This process never runs on the console.
	public static bool IsOUYA()
	{
		// Always false here, while the real SDK answers true when the game runs on the console.
		return false;
	}

	public static void registerMenuButtonUpListener(IMenuButtonUpListener listener) { Register(menuButtonUpListeners, listener); }
	public static void unregisterMenuButtonUpListener(IMenuButtonUpListener listener) { menuButtonUpListeners.Remove(listener); }
	public static void registerMenuAppearingListener(IMenuAppearingListener listener) { Register(menuAppearingListeners, listener); }
	public static void unregisterMenuAppearingListener(IMenuAppearingListener listener) { menuAppearingListeners.Remove(listener); }
	public static void registerPauseListener(IPauseListener listener) { Register(pauseListeners, listener); }
	public static void unregisterPauseListener(IPauseListener listener) { pauseListeners.Remove(listener); }
	public static void registerResumeListener(IResumeListener listener) { Register(resumeListeners, listener); }
	public static void unregisterResumeListener(IResumeListener listener) { resumeListeners.Remove(listener); }

	// Test-only: the console would raise these; here only a test's call does.
	public static void SimulateMenuButtonUpForTests()
	{
		// The list is copied first, so a listener may unregister itself while it is called; the
		// real SDK raises these events from the console, not from a test.
		foreach (IMenuButtonUpListener l in menuButtonUpListeners.ToArray()) l.OuyaMenuButtonUp();
	}

	public static void SimulateMenuAppearingForTests()
	{
		foreach (IMenuAppearingListener l in menuAppearingListeners.ToArray()) l.OuyaMenuAppearing();
	}

	public static void SimulatePauseForTests()
	{
		foreach (IPauseListener l in pauseListeners.ToArray()) l.OuyaOnPause();
	}

	public static void SimulateResumeForTests()
	{
		foreach (IResumeListener l in resumeListeners.ToArray()) l.OuyaOnResume();
	}

	private static void Register<T>(List<T> listeners, T listener)
	{
		if (!listeners.Contains(listener)) listeners.Add(listener);
	}
}
