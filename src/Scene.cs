/// <summary>
/// Holds the name used for the scene root, as a static string.
/// </summary>
public class Scene
{
    //设置该模块的名称
    public static string SceneRootName = "Scene";
}
