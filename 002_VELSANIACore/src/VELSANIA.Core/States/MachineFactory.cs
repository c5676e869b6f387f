namespace VELSANIA.Core.States
{
	public static class MachineFactory
	{
		public static ICoreMachine GetMachine(ApplicationInfo.ApplicationModeType mode)
		{
			if (mode == ApplicationInfo.ApplicationModeType.WpService)
			{
				return new WinPhoneBackgroundCoreMachine();
			}
			return new CoreMachine();
		}
	}
}
