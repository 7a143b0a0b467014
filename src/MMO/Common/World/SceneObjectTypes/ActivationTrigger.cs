/*
 * String property keys for activation triggers: activationRule, bound and objects.
 */
namespace MMO.Common.World.SceneObjectTypes {
	public static class ActivationTrigger
	{
		public static readonly string activationRule = "activationRule";
		public static readonly string bound = "bound";
		public static readonly string objects = "objects";
	}
}
