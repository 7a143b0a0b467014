namespace MMO.Common.World
{
	/// <summary>
	/// A scene object as the scene saves it.
	/// </summary>
	public interface ISceneObject
	{
		int Id { get; }
		SceneObjectSerializeWrapper ToSerialize();
	}

	public interface ISceneRules
	{
	}

	public interface IScene
	{
		string Name { get; }
		ISceneObject[] Objects { get; }
		ISceneRules Rules { get; }
	}
}
