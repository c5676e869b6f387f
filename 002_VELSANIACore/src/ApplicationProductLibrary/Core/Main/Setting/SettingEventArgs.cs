/*
 * Passes the sender setting object and the changed setting's name to OnSettingChanged handlers.
 */
using System;

namespace VELSANIA.Core.Main.Setting
{
public class SettingEventArgs
{
	public SettingEventArgs(object userState, string type)
	{
		UserState = userState;
		ChangedSetting = type;
	}

	public bool Cancelled { get; internal set; }

	public Exception Error { get; internal set; }

	public object UserState { get; internal set; }

	public string ChangedSetting { get; set; }
}
}
