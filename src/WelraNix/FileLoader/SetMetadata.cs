/*
 * Holds three strings: an id, a type and a context.
 */
namespace WelraNix.FileLoader
{
public struct SetMetadata
{
    public string id;
    public string type;
    public string context;
}
}
