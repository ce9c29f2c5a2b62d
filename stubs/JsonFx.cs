// Stand-in for the JsonFx serializer that the pathfinding library bundles: only the two type names
// that src/Pathfinding/Serialization/JsonFx/JsonFxTypes.cs refers to. Nothing calls their members.
namespace Pathfinding.Serialization.JsonFx
{
    public class JsonReader
    {
    }

    public class JsonWriter
    {
    }
}
