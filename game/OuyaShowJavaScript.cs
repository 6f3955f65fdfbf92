/*
 * Logs OUYA menu, pause and resume events to the Unity console. Awake registers this component
 * with OuyaSDK as a listener of four kinds and OnDestroy removes it from the same four. Each
 * callback only writes the signature of the method that was called.
 */
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
public class OuyaShowJavaScript : MonoBehaviour, OuyaSDK.IMenuButtonUpListener, OuyaSDK.IMenuAppearingListener, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener
{
	public virtual void Awake()
	{
		OuyaSDK.registerMenuButtonUpListener(this);
		OuyaSDK.registerMenuAppearingListener(this);
		OuyaSDK.registerPauseListener(this);
		OuyaSDK.registerResumeListener(this);
	}

	/// <summary>
	/// Each registration in Awake has a matching removal here, so keep both lists in step when
	/// adding a listener kind.
	/// </summary>
	public virtual void OnDestroy()
	{
		OuyaSDK.unregisterMenuButtonUpListener(this);
		OuyaSDK.unregisterMenuAppearingListener(this);
		OuyaSDK.unregisterPauseListener(this);
		OuyaSDK.unregisterResumeListener(this);
	}

	public virtual void OuyaMenuButtonUp()
	{
		Debug.Log(MethodInfo.GetCurrentMethod().ToString());
	}

	public virtual void OuyaMenuAppearing()
	{
		Debug.Log(MethodInfo.GetCurrentMethod().ToString());
	}

	public virtual void OuyaOnPause()
	{
		Debug.Log(MethodInfo.GetCurrentMethod().ToString());
	}

	public virtual void OuyaOnResume()
	{
		Debug.Log(MethodInfo.GetCurrentMethod().ToString());
	}
}
