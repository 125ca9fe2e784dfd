/*
 * SetPanel compares these values to choose which way panels slide.
 */
namespace ValnoTia {
	public enum Panels {
		Login,
		Register,
		Thanks,
		Main,
		Settings,
		GameInfo
	}
}
