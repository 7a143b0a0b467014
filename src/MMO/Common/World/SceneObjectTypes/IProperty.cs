namespace MMO.Common.World.SceneObjectTypes
{
	/// <summary>
	/// A named value set without knowing its type.
	/// </summary>
	public interface IProperty
	{
		string Name { get; }
		void SetValue(object val);
	}
}
