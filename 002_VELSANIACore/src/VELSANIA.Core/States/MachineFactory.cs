namespace VELSANIA.Core.States
{
	public static class MachineFactory
	{
		public static ICoreMachine GetMachine(ApplicationInfo.ApplicationModeType mode)
		{
			return new WinPhoneBackgroundCoreMachine();
		}
	}
}
