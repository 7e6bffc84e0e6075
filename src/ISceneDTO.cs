/// <summary>
/// Configuration handed to a level when it is loaded through GeneralEventSystem.LoadLevelWithConfig.
/// </summary>
public interface ISceneDTO
{
}
