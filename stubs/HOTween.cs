// Stand-in for HOTween: Init only, the one call the game makes; the game starts no HOTween tweens.
namespace Holoville.HOTween {
	public static class HOTween {
		public static void Init (bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager) { }
	}
}
