// Stand-in for the iCade binding (iCade arcade controller input), written for this project; not the vendor's code.

// The stick and buttons of an iCade controller.
public struct iCadeState
{
	public bool JoystickLeft;
	public bool JoystickRight;
	public bool ButtonA;
	public bool ButtonB;
	public bool ButtonC;
	public bool ButtonD;
	public bool ButtonE;
	public bool ButtonF;
	public bool ButtonG;
	public bool ButtonH;
}

// No controller is attached: the host sets `state`, and updateState keeps it as it is.
public static class iCadeBinding
{
	public static iCadeState state;
	public static bool active;

	public static void updateState()
	{
	}

	public static void setActive(bool a)
	{
		active = a;
	}
}
